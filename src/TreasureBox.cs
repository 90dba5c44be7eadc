/*
 * Opens when the key is applied to dragArea: the flag is set, the sprite switches to openBox and
 * completion is rechecked. The flag is saved as a boxed bool.
 */
using UnityEngine;

public class TreasureBox : PuzzleBase {
	public Sprite openBox;
	public DestroyOnApply dragArea;
	
	public bool keyApplied;

	public override bool IsComplete
	{
		get {
			return keyApplied;
		}
	}
	
	void Start () {
		dragArea.OnApply += OnKeyDragged;
	}
	
	void OnKeyDragged(InteractiveObjectLogic obj) {
		keyApplied = true;
		GetComponent<SpriteRenderer>().sprite = openBox;
		checkComplete();
	}
	public override void init(object data) {
		if(data == null) return;
		keyApplied = (bool)data;
		// Restoring an opened box also restores its sprite.
		if (keyApplied) {
			GetComponent<SpriteRenderer>().sprite = openBox;
		}
	}
	
	public override object getData() {
		return keyApplied;
	}
}
