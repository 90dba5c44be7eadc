/*
 * Turns a meter arrow to a preset angle whenever the pin reports a new target. It saves whether
 * the dirt was cleaned and whether the pin was entered. IsComplete always returns false.
 */
using UnityEngine;
using System.Collections.Generic;

public class VoltmeterPuzzle : PuzzleBase {
	
	public Pin pin;
	public Transform[] targets;
	public Transform arrow;
	public float[] arrowAngles;
	
	public GameObject dirt;
	
	private bool dirtCleaned;
	private bool pinEntered;
	
	public override bool IsComplete
	{
		get{
			return false;
		}
	}
	void Awake () {
		pin.OnPositionChanged += onPosChanged;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void onPosChanged(Pin movedPin, Transform newTarget) {
		// Targets named "1" to "4" select that entry of arrowAngles, and any other name selects
		// entry 0, so arrowAngles needs five entries. The angle is set absolutely, in world space.
		switch (newTarget.gameObject.name) {
		case "1":
			arrow.eulerAngles = new Vector3(0, 0, arrowAngles[1]);
			break;
		case "2":
			arrow.eulerAngles = new Vector3(0, 0, arrowAngles[2]);
			break;
		case "3":
			arrow.eulerAngles = new Vector3(0, 0, arrowAngles[3]);
			break;
		case "4":
			arrow.eulerAngles = new Vector3(0, 0, arrowAngles[4]);
			break;
			
		default:
			arrow.eulerAngles = new Vector3(0, 0, arrowAngles[0]);
			break;
		}
	}
	
	/// <summary>
	/// Only sets the flag; init is what hides the dirt when restoring.
	/// </summary>
	public void ondDrtCleaned() {
		dirtCleaned = true;
	}
	
	public void onPinEntered() {
		pinEntered = true;
	}
	
	public override void init(object data) {
		if(data == null) return;
		bool[] datas = (bool[])data;
		dirtCleaned = datas[0];
		pinEntered = datas[1];
		
		
		if (dirtCleaned) {
			dirt.SetActive(false);
		}
		if (pinEntered) {
			// A pin saved as entered is reactivated on restore.
			pin.gameObject.SetActive(true);
		}
	}
	
	public override object getData() {
		bool[] data = new bool[2];
		
		data[0] = dirtCleaned;
		data[1] = pinEntered;
		return data;
	}
}
