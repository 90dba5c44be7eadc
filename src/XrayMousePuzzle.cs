/*
 * An x-ray scanner puzzle. Start adds one ApplyTrigger per external data node, so each listed item
 * can be dropped on the panel. A dropped item shows its zoom sprite and scanned sprite, and its
 * values are stored. It is removed from the inventory, the triggers are disabled, and an
 * AddToInventoryLogic is added that hands back a mouse with those values. Scanning animates two
 * shader clips. When the mouse is taken, the triggers are reenabled. IsComplete is always false.
 */
using UnityEngine;
using System.Collections;

public class XrayMousePuzzle : PuzzleBase 
{
	public SpriteRenderer blueRect;
	public SpriteRenderer itemForScan;
	public SpriteRenderer scanedSprite;
	public GameObject x_RayPanel;


	private float difference;
	Dict values;
	private bool itemScaned;
	private bool itemInside;

	public override bool IsComplete
	{
		get { return false; }
	}
	
	void Start () 
	{
		itemInside = false;
		itemScaned = false;
		for (int i = 0; i < showPuzzle.externalData.nodes.Count; i++) 
		{
			ApplyTrigger applyT = x_RayPanel.gameObject.AddComponent<ApplyTrigger>();
			applyT.OneTime =false;
			applyT.destroyInteractWithObject = false;
			applyT.interactWith = showPuzzle.externalData.nodes[i].value;
			applyT.OnApply += onPanelApply;
		}

		// This ratio scales the item clip against the blue rect: a rect 2 units tall over an item
		// 1 unit tall gives 2, so the item clips twice as fast.
		difference = blueRect.bounds.size.y / itemForScan.bounds.size.y;

		if(getState("itemInside"))
		{
			Dict _values = getState<Dict>("values");
			Sprite _sprite = getState<Sprite>("itemSprite");

			itemInside = true;
			values= _values;
			itemForScan.gameObject.SetActive(true);
			itemForScan.sprite = _sprite;
			scanedSprite.sprite = (Sprite)values["sprite"];

			onItemInserted();
		}

		if(getState("itemScaned"))
		{
			values= getState<Dict>("values");

			itemScaned = true;
			itemForScan.gameObject.SetActive(false);
			scanedSprite.sprite = (Sprite)values["sprite"];
			itemForScan.material.SetFloat("_Length",0);
			blueRect.material.SetFloat("_Length",0);
			onItemInserted();
		}
	}


	public override void prepareToSave ()
	{
		if(itemScaned)
		{
			saveState("itemScaned",true);
			// At most one flag is ever saved as true, so Start restores at most one branch.
			saveState("itemInside",false);
			saveState("values",values);
		}
		else if(itemInside)
		{
			saveState("itemSprite",itemForScan.sprite);
			saveState("values",values);
			saveState("itemInside",true);
			saveState("itemScaned",false);
		}
		else
		{
			saveState("itemScaned",false);
			saveState("itemInside",false);
		}
	}
	
	void onPanelApply(InteractiveObjectLogic obj)
	{
		InventoryItemValues item = Singleton<Inventory>.instance.getItemById(obj.interactWith).GetComponent<InventoryItemValues>();
		scanedSprite.sprite = (Sprite)item.values["sprite"];
		itemForScan.gameObject.SetActive(true);
		itemInside = true;
		itemForScan.sprite = item.GetComponent<InventoryItemDescriptor>().zoomSprite;
		values = item.values;

		onItemInserted();

		Singleton<Inventory>.instance.RemoveItem(obj.interactWith);
	}

	void onItemInserted()
	{
		// A new AddToInventoryLogic is added on each insertion, including each restore path in
		// Start.
		AddToInventoryLogic logic = x_RayPanel.AddComponent<AddToInventoryLogic>();
		logic.OnApply += objAdded;

		logic.objectToAdd = "mouse";
		logic.valuesToPass = values;

		applyTriggerED (false);
	}

	void objAdded(InteractiveObjectLogic obj)
	{
		itemForScan.gameObject.SetActive(false);
		itemInside = false;
		itemScaned = false;
		itemForScan.material.SetFloat("_Length",1);
		blueRect.material.SetFloat("_Length",1);
		applyTriggerED (true);
	}

	void applyTriggerED (bool enable)
	{
		ApplyTrigger[] trigers = x_RayPanel.GetComponents<ApplyTrigger> ();
		for (int i = 0; i < trigers.Length; i++)
		{
			trigers[i].enabled =enable;
		}
	}

	public void onScanBtnClicked()
	{
		if(itemForScan.gameObject.activeSelf)
		{
			StartCoroutine("clip");
			itemScaned = true;
			itemInside = false;
		}
	}
	
	IEnumerator clip()
	{
		x_RayPanel.collider2D.enabled = false;
		float blueRectValue = 1;
		float itemForScanValue = 1;
		// The step is 1/70, so the sweep takes about 70 ticks, each lasting at least 0.01 s.
		float step1 = ((blueRectValue * 0.01f) / 0.7f);
		float step2 =step1 * difference;
		while(blueRectValue>=0)
		{
			blueRectValue-=step1;
			itemForScanValue-=step2;
			itemForScan.material.SetFloat("_Length",itemForScanValue);
			blueRect.material.SetFloat("_Length",blueRectValue);
			yield return new WaitForSeconds(0.01f);
		}
		x_RayPanel.collider2D.enabled = true;
	}
}
