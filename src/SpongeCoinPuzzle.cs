/*
 * Runs a tilting-plank puzzle driven by apply events from the interactives: "candle", "pastavka"
 * (applied up to twice) and "fullGlass". Each event sets entries of applied, and some combinations
 * start the rotate coroutine. That coroutine tips the plank down 10 degrees and then empties the
 * glass in onRotateEnd. The puzzle completes on the second "pastavka" apply. Flags 0 to 3 are
 * saved by getData and restored by init.
 */
using UnityEngine;
using System.Collections;

public class SpongeCoinPuzzle : PuzzleBase {
	
	
	public InteractiveObjectLogic[] interactives;
	public Transform plank;
	public Transform candle;
	public Transform fullGlass;
	public Transform table;
	
	public Sprite fullGlassSprt;
	public Sprite candleSprt;
	public Sprite burningCandle;
	public Sprite emptyGlass;


	private bool[] applied = new bool[5];
	public float minAngle = 0;

	
	public InteractiveObjectLogic coin;

	

	void Awake () {
	
		for (int i = 0; i < interactives.Length; i++) 
		{
			interactives[i].OnApply += onInterApplied;
		}
	
	}
	void onCoinApplied(InteractiveObjectLogic obj)
	{
		coin = null;
		checkComplete ();
	}
	void onInterApplied(InteractiveObjectLogic obj)
	{
		if (obj.name == "candle") applied[0] = true;
		else if (obj.name == "pastavka") {

			// The first "pastavka" apply sets flag 1, and a second one sets flag 3, which is the
			// completion flag.
			if (applied[1])
			{
				applied[3] = true;
			} else 
			{
				applied[1] = true;
			}
		}
		else if (obj.name == "fullGlass")
		{
			applied[2] = true;
			// Applying the glass before the candle undoes the first "pastavka" apply.
			if (!applied[0]) applied[1] = false;
		}

		if (applied[0] && applied[1] && applied[3]) {
			StartCoroutine("rotate");
		} else if (applied[0] && applied[1]) {
			// Unity reports eulerAngles.z in the range 0 to 360, so a plank already tipped below
			// zero reads near 360 and tilts again. A plank under 10 degrees only tilts while the
			// glass flag is clear.
			if (plank.transform.eulerAngles.z < 10f) {
				if (!applied[2])
				{
					StartCoroutine("rotate");
				}
			} else {
				StartCoroutine("rotate");
			}
		}
	}
	void Update () 
	{
	
	}
	public override bool IsComplete
	{
		get {
			return applied[3];
		} 
	}
	
	public override void init(object data) {
		if(data == null) return;
		bool[] state = (bool[])data;
		applied[0] = state[0];
		applied[1] = state[1];
		applied[2] = state[2];
		applied[3] = state[3];
		if (state[0] && state[1]) {
			candle.GetComponent<SpriteRenderer>().sprite = burningCandle;

			// Only z is restored here; x and y are copied from this object's own rotation.
			plank.transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 1);
			if (!state[2]) {
				fullGlass.gameObject.SetActive(true);
				// Puts the glass in its emptied state and rechecks completion during restore.
				onRotateEnd();
			}else {
				fullGlass.gameObject.SetActive(false);
			}
		} else if (state[0]) {
			candle.GetComponent<SpriteRenderer>().sprite = burningCandle;
			applied[0] = true;
		} else if (state[1]) {
			fullGlass.gameObject.SetActive(true);
			fullGlass.GetComponent<SpriteRenderer>().sprite = fullGlassSprt;
			applied[1] = true;
		}
		if (applied[0] && applied[1]) {
			plank.transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 1);
		}
	}
	
	public override object getData() {
		bool[] data = new bool[4];
		data[0] = applied[0];
		data[1] = applied[1];
		data[2] = applied[2];
		data[3] = applied[3];
		return data;
	}
	
	IEnumerator rotate() 
	{
		float value = plank.eulerAngles.z;
		
		// Both colliders stay off for the whole tilt, and onRotateEnd turns them back on.
		fullGlass.collider2D.enabled = false;
		collider2D.enabled = false;
		// The tilt runs from the current angle down 10 degrees in steps of 0.05, which is 200
		// steps of at least 0.01 s each. For example, z = 1 ends at -9.
		minAngle = plank.eulerAngles.z - 10f;

		while (value > minAngle) 
		{
			value -= 0.05f;
			plank.transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, value);
			yield return new WaitForSeconds(0.01f);
		}
		onRotateEnd();
	}
	void onRotateEnd()
	{
	
		collider2D.enabled = true;
		fullGlass.GetComponent<SpriteRenderer>().sprite = emptyGlass;
		fullGlass.GetComponent<AddToInventoryLogic>().objectToAdd = "emptyglass";
		// The glass stays unclickable once the puzzle is complete. Clearing flag 2 lets a later
		// tilt pass the glass check.
		if (!applied[3])fullGlass.collider2D.enabled = true;
		applied[2] = false;
		checkComplete();
	}

}
