/*
 * A flask puzzle whose water rises one step per apply event from the drag area's triggers. Each
 * step sets the water shader length and the float's height from parallel arrays. At the last step
 * the float's collider is enabled. getData and init save and restore the step, the glass count and
 * whether the float is gone.
 */
using UnityEngine;
using System.Collections;

public class WaterFlask : PuzzleBase 
{
	public  GameObject water;
	public  GameObject dragArea;
	public Transform poplavok;
	
	[Range(0,1)]
	public float waterLevel;
	public float[] levels;
	public float[] poplavokLevels;

	int glasses=0;
	int currentLevelIndex = 0;
	
	public override bool IsComplete
	{
		get {
			// A destroyed float compares equal to null in Unity, so the puzzle completes at the
			// last step once the float is removed.
			return currentLevelIndex == levels.Length-1 && poplavok==null;
		}
	}
	
	// Use this for initialization
	void  Start ()
	{
		ApplyTrigger[] triggers = dragArea.GetComponents<ApplyTrigger>();
		foreach(ApplyTrigger trigger in triggers)
		{
			trigger.OnApply += onWaterLevelChange;
		}
		updateLevel();
	}
	
	// Update is called once per frame
	void Update ()
	{
		checkComplete();
	}
	
	public override void init(object data)
	{
		if(data == null)
			return;
		Hashtable dict = (Hashtable)data;
		currentLevelIndex = (int) dict["currentLevel"];
		glasses =(int) dict["glasses"];
		
		if(currentLevelIndex == levels.Length-1)
			poplavok.collider2D.enabled = true;
		if((bool)dict["poplovokRemoved"])
			Destroy(poplavok.gameObject);
		updateLevel();
	}
	
	public override System.Object getData()
	{
		Hashtable dict = new Hashtable();
		dict.Add("currentLevel",currentLevelIndex);
		dict.Add("poplovokRemoved",poplavok==null);
		dict.Add("glasses",glasses);
		return dict;
	}
	
	void onWaterLevelChange(InteractiveObjectLogic numberObj)
	{
		// The index is incremented, then clamped, so with 4 levels extra applies keep it at 3.
		currentLevelIndex = Mathf.Clamp(currentLevelIndex+=1,0,levels.Length-1);
		updateLevel();
		if(currentLevelIndex == levels.Length-1)
			poplavok.collider2D.enabled = true;
		
		if(numberObj.interactWith=="glasswithwater")
		{
			glasses++;
			// Only the second glass of water removes the empty glass from the inventory.
			if(glasses == 2)
				Singleton<Inventory>.instance.RemoveItem("emptyglass");
		}
		checkComplete();
	}
	
	void updateLevel()
	{
		water.renderer.sharedMaterial.SetFloat("_Length",levels[currentLevelIndex]);
		Vector3 pos = poplavok.localPosition;
		pos.y = poplavokLevels[currentLevelIndex];
		poplavok.localPosition =pos;
	}
	
	protected override void puzzleComplete ()
	{
		base.puzzleComplete();
	}
}
