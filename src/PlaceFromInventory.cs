/*
 * Places the dropped item in the scene. This works only when nothing is zoomed and the drop point
 * is free. If the point hits a FloorTouch collider, the resultObject prefab from "Interactive/" is
 * spawned there and the item is marked used. Otherwise the inventory repositions.
 */
using UnityEngine;

public class PlaceFromInventory : InventoryItem
{
	public string resultObject;
	
	public override void apply ( Vector3 uiPoint,Vector3 worldPoint )
	{
		if(Singleton <ZoomObjectContainer>.instance.zoomedObject != null)
		{
			Singleton <Inventory>.instance.reposition();
			return;
		}
		if(!TouchCollider.inFreePoint(Camera.main.WorldToScreenPoint(worldPoint),new Collider[]{collider}))
		{
			return;
		}
		int renderMask = 1  << LayerMask.NameToLayer("Ground");
		int floorRenderMask = 1 << LayerMask.NameToLayer("FloorTouch");
		int mask = floorRenderMask | renderMask;
		Collider2D floorCollider = Physics2D.OverlapPoint(worldPoint,mask);
		// Both layers are in the mask, but placement needs the returned collider to be on
		// FloorTouch; a Ground hit sends the item back.
		if(floorCollider != null && LayerMask.LayerToName(floorCollider.gameObject.layer) == "FloorTouch")
		{
			Transform itemToSpawn = Resources.Load<Transform>("Interactive/"+resultObject);
			Transform hidItem = Instantiate(itemToSpawn) as Transform;
			// The spawned object keeps the prefab's z depth.
			worldPoint.z = itemToSpawn.position.z;
			hidItem.transform.position = worldPoint;
			Singleton <Inventory>.instance.ItemUsed(itemName,ItemUsedType.Place);
		}
		else
		{
			Singleton <Inventory>.instance.reposition();
		}
		// Reached after either branch, but not after the two early returns.
		Physics2D.IgnoreLayerCollision(
			LayerMask.NameToLayer("Ignore Raycast"),
			LayerMask.NameToLayer("Interactive"),true
			);
	}
}
