/*
 * Handles the zoomed view in the same way: it acts only while an object is zoomed and considers
 * only interactive objects flagged zoomed. The first accepting object gets InteractWith.
 * Otherwise, the last zoomed object that refused supplies the message shown in the HUD dialog.
 */
using UnityEngine;

public class InteractWithZoomed : InventoryItem
{
	public override void apply ( Vector3 uiPoint,Vector3 worldPoint )
	{
		if(Singleton <ZoomObjectContainer>.instance.zoomedObject == null)
		{
			Singleton <Inventory>.instance.repositionInNextFrame();
			return;
		}

		int interMask = 1 << LayerMask.NameToLayer("Interactive");
		Collider2D[] colliders = Physics2D.OverlapCircleAll(worldPoint,0.1f,interMask);
		// Holds the last zoomed object that refused the item. Objects not flagged zoomed never set
		// it, so dropping only on them shows no message.
		InteractiveObject invalidObject = null;
		for(int i = 0;i<colliders.Length;i++)
		{
			if(colliders[i].tag == "Interactive")
			{
				var intObj = colliders[i].GetComponent<InteractiveObject>();
				if(intObj.zoomed)
				{
					if(intObj.CanInteractWith(itemName))
					{
						GA.API.Design.NewEvent("ItemUsed:Success:"+itemName+":InteractWithZoomed:"+intObj.name);
						intObj.InteractWith(itemName);
						Singleton <AudioManager>.instance.playSound("action");
						// A success returns without asking the inventory to reposition.
						return;
					}
					else
					{
						invalidObject = intObj;
					}
				}
			}
		}
		if(invalidObject != null)
		{
			GA.API.Design.NewEvent("ItemUsed:Fail:"+itemName+":InteractWithZoomed:"+invalidObject.name);
			Singleton <HudDialog>.instance.showText(invalidObject.getDefaultMessage(Localization.Get("CantDoThat")),Philosopher.MessageFontSize);
		}
		Singleton <Inventory>.instance.repositionInNextFrame();
	}
}
