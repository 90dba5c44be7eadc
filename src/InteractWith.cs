/*
 * Uses the item on an interactive scene object under the drop point, but only while nothing is
 * zoomed. For the first object that accepts the item name, the character moves there with the
 * item, the collider is removed and fixPosition pins the icon to the world point. If nothing
 * accepts it, a rejection sound plays and the first hit object's default message is shown.
 */
using UnityEngine;

public class InteractWith : InventoryItem
{
	public override void apply ( Vector3 uiPoint, Vector3 worldPoint )
	{
		if(Singleton <ZoomObjectContainer>.instance.zoomedObject != null)
		{
			Singleton <Inventory>.instance.repositionInNextFrame();
			return;
		}
		// The mask has one bit for the "Interactive" layer; layer 9, for example, gives 512.
		int interMask = 1 << LayerMask.NameToLayer("Interactive");
		Collider2D[] colliders = Physics2D.OverlapCircleAll(worldPoint,0.1f,interMask);
		for(int i = 0;i<colliders.Length;i++)
		{
			if(colliders[i].tag == "Interactive")
			{
				var intObj = colliders[i].GetComponent<InteractiveObject>();
				if(intObj.CanInteractWith(itemName))
				{
					GA.API.Design.NewEvent("ItemUsed:Success:"+itemName+":InteractWith:"+intObj.name);
					FindObjectOfType<CharacterController>().MoveTo(worldPoint,intObj.gameObject,itemName);
					Singleton <AudioManager>.instance.playSound("action");
					Destroy(collider);
					// With fixPosition set, InventoryItem.Update keeps the icon over worldPoint on
					// every frame.
					fixPosition = true;
					Singleton <Inventory>.instance.ItemInteract(this,transform.position);
					return;
				}
			}
		}
		if(colliders.Length > 0)
		{
			GA.API.Design.NewEvent("ItemUsed:Fail:"+itemName+":InteractWith:"+colliders[0].name);
			Singleton <AudioManager>.instance.playSound("reject",0.6f);
			FindObjectOfType<CharacterController>().messageBubble.showTextNow(colliders[0].GetComponent<InteractiveObject>().getDefaultMessage(Localization.Get("CantDoThat")),2);
		}
		Singleton <Inventory>.instance.repositionInNextFrame();
	}
}
