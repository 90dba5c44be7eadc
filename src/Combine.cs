/*
 * Combines a dropped inventory item with another item. On release it first tries the currently
 * zoomed object, then any inventory item under the drop point. On the first name match in
 * combines, it passes both names to ItemUsed, adds the result object to the inventory and returns.
 * A drop onto a non-matching item only sends a failure event, and every path ends by asking the
 * inventory to reposition.
 */
using UnityEngine;
using System.Collections.Generic;

public class Combine : InventoryItem
{
	public bool combineWithZoomed = true;
	public List<CombineInfo> combines = new List<CombineInfo>();
	
	public override void apply ( Vector3 uiPoint, Vector3 worldPoint )
	{
		// The zoomed object is checked first, so a match there wins over an item that also lies
		// under the drop point.
		if(Singleton <ZoomObjectContainer>.instance.zoomedObject != null && combineWithZoomed)
		{
			var zoom = Singleton<ZoomObjectContainer>.instance.zoomedObject.GetComponent<ZoomedObject>();
			if(zoom != null)
			{
				foreach(CombineInfo combine in combines)
				{
					if(combine.interactsWith == zoom.objName)
					{
						GA.API.Design.NewEvent("ItemUsed:Success:"+itemName+":Combine:"+zoom.objName);
						Singleton<Inventory>.instance.ItemUsed(zoom.objName,ItemUsedType.Combine);
						Singleton<Inventory>.instance.ItemUsed(itemName,ItemUsedType.Combine);

						Singleton <Inventory>.instance.addToInventory(combine.resultObject, null, true);
						// The zoomed view is cleared after its item has been passed to ItemUsed.
						Singleton <ZoomObjectContainer>.instance.DestroyContainedObject();
						Singleton <Inventory>.instance.repositionInNextFrame();
						return;
					}
				}
			}
		}
		// A sphere of radius 0.1 at the UI-space point collects the item colliders near where this
		// item was released.
		Collider[] colliders = Physics.OverlapSphere(uiPoint,0.1f);
		InventoryItem inventItem = null;
		for(int i = 0;i<colliders.Length;i++)
		{
			if(colliders[i].tag == "InventoryItem" )
			{
				// The dragged item overlaps its own drop point, so it is skipped. inventItem keeps
				// the last other item found and is used only for the failure event.
				if(colliders[i].GetComponent<InventoryItem>().gameObject != gameObject)
				{
					 inventItem = colliders[i].GetComponent<InventoryItem>();
				}
				var combine = colliders[i].GetComponent<Combine>();
				// Only Combine items whose drag trigger is enabled count as partners.
				if(combine != null && combine.GetComponent<UIDragDropEventTrigger>().enabled)
				{
					foreach(CombineInfo cmbi in combines)
					{
						if(cmbi.interactsWith==combine.itemName)
						{
							GA.API.Design.NewEvent("ItemUsed:Success:"+itemName+":Combine:"+combine.itemName);
							Singleton<Inventory>.instance.ItemUsed(combine.itemName,ItemUsedType.Combine);
							Singleton<Inventory>.instance.ItemUsed(itemName, ItemUsedType.Combine);
							Singleton <Inventory>.instance.addToInventory(cmbi.resultObject, null, true);
							Singleton<Inventory>.instance.repositionInNextFrame();
							return;
						}
					}
				}
			}
		}
		if(inventItem != null)
		{
			GA.API.Design.NewEvent("ItemUsed:Fail:"+itemName+":Combine:"+inventItem.itemName);
		}

		Singleton <Inventory>.instance.repositionInNextFrame();
	}
}
