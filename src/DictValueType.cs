/// <summary>
/// Kind of value a DictNode holds, in the order Dict.getTypeFor tests them.
/// </summary>
public enum DictValueType
{
	Int,
	Float,
	String,
	Vector,
	Color,
	GameObject,
	Component,
	UnityObject,
	Object
}
