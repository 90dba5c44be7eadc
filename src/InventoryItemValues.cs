/*
 * Exposes a keyed value dictionary through a typed getValue lookup.
 */
using UnityEngine;

public class InventoryItemValues : MonoBehaviour
{
	public Dict values;
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
	
	}

	public T getValue<T>(string key)
	{
		return values.GetItem<T>(key);
	}
}
