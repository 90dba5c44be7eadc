/// <summary>
/// How an inventory item was used.
/// </summary>
public enum ItemUsedType
{
	None,
	Interact,
	Place,
	Combine
}
