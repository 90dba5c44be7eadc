/*
 * Hides a key inside one of several fish. Applying an x-ray to the drag area greys the tank and
 * swaps every fish to its x-ray sprite. Only after that can the fishing net catch the fish with
 * the key. Both steps are saved as flags and replayed in Start. The puzzle counts as complete once
 * fishWithKey is null.
 */
using UnityEngine;
using System.Collections.Generic;
using lf;

public class Aquarium : PuzzleBase {
	public ApplyTrigger fishWithKey;
	public List<ApplyTrigger> fishes;
	public DestroyOnApply dragArea;
	
	public override bool IsComplete {
		get {
			return fishWithKey == null;
		}
	}
	
	// Use this for initialization
	void Start () {
		dragArea.OnApply += OnXrayAdded;
		
		foreach(ApplyTrigger fish in  fishes){
			fish.OnApply += OnFishingNetApplied;
		}
		
		// Replays the saved x-ray look so it matches what OnXrayAdded produced before the reload.
		if(getState("xray")){
			transform.FindChild("Sprite").GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
			for(int i = 0; i < fishes.Count; i++){
				fishes[i].GetComponent<ChangeSprite>().Apply("xray");
			}
		}
		// A caught key fish is removed and destroyed, so a reloaded tank no longer offers it.
		if(getState("fish")){
			fishes.Remove(fishWithKey);
			Destroy(fishWithKey.gameObject);
			fishWithKey = null;
		}
	}
	
	private void OnXrayAdded(InteractiveObjectLogic obj){
		saveState("xray", true);
		transform.FindChild("Sprite").GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
		for(int i = 0; i < fishes.Count; i++){
			fishes[i].GetComponent<ChangeSprite>().Apply("xray");
		}
	}
	
	private void OnFishingNetApplied(InteractiveObjectLogic obj){
		// The checks run in order: no x-ray yet, key already taken, wrong fish. Each one only
		// shows a message and leaves all state unchanged.
		if(!getState("xray")){
			HudDialog.instance.showText("Can't do it, maybe it is a real fish");
			return;
		}
		
		if(fishWithKey == null){
			HudDialog.instance.showText("I already have the key");
			return;
		}
		
		if(obj != fishWithKey){
			HudDialog.instance.showText("This is not the right fish");
			return;
		}
		
		fishes.Remove(fishWithKey);
		fishWithKey = null;
		saveState("fish", true);
		checkComplete();
	}
}
