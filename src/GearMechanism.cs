/*
 * Gear train puzzle that needs every gear object to be active, with each gear's active flag as the
 * saved state. Whenever a gear becomes enabled, rotation is updated and completion is checked.
 */
using UnityEngine;

public class GearMechanism : PuzzleBase {

	public Gear[] gears;

	public override bool IsComplete {
		get {
			for (int i = 0; i < gears.Length; i++) {
				if (!gears[i].gameObject.activeSelf) {
					return false;
				}
			}
			return true;
		}
	}

	void Start () {
		for (int i = 0; i < gears.Length; i++) {
			gears[i].OnGearEnabled += GearAdded;
		}
	}
	
	public override void init(object data) {
		if (data == null) {
			return;
		}
		bool[] res = (bool[])data;
		for (int i = 0; i < res.Length; i++) {
			gears[i].gameObject.SetActive(res[i]);
		}
		checkRotation();
	}
	
	public override object getData() {
		bool[] res = new bool[gears.Length];
		for (int i = 0; i < res.Length; i++) {
			res[i] = gears[i].gameObject.activeSelf;
		}
		return res;
	}
	
	public void GearAdded(Gear gear) {
		checkRotation();
		checkComplete();
	}
	
	/// <summary>
	/// Only the unbroken run of active gears from the start of the array is set rotating, so with
	/// gears 0 and 1 active and gear 2 inactive, gear 3 stays still even if it is active. Nothing
	/// here switches rotation off.
	/// </summary>
	private void checkRotation() {
		for (int i = 0; i < gears.Length; i++) {
			if (gears[i].gameObject.activeSelf) {
				gears[i].isRotating = true;
			} else {
				return;
			}
		}
	}

}
