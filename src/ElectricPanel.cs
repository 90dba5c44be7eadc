/*
 * Wiring panel in which each pin sits either at its start or on one of the pin targets.
 * currentState maps each pin index to a target index, with -1 meaning the start. The puzzle is
 * complete when every pin sits on the target with its own index. Start places the pins according
 * to the map that init filled, and each later pin move updates the map and checks completion.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ElectricPanel : PuzzleBase {

	public List<Pin> pins;

	public List<Transform> pinTargets;

	private Dictionary<int, int> currentState = new Dictionary<int, int> ();

	public override bool IsComplete {
		get {
			foreach(var key in currentState.Keys) {
				// Pin 2 on target 2 passes, while pin 2 on target 0 or at its start (-1) fails; an
				// empty map counts as complete.
				if (key != currentState[key]) {
					return false;
				}
			}
			return true;
		}
	}

	void Start () {
		if (pins.Count != pinTargets.Count) {
			Debug.LogError("Pins count must be the same as pin targets count");
		}
		for (int i = 0; i < pins.Count; i++) {
			pins[i].OnPositionChanged += onPinPositionChanged;
		}
		foreach(var key in currentState.Keys) {
			if (currentState[key] == -1) {
				pins[key].setToPosition(pins[key].pinStart, false);
			} else {
				pins[key].setToPosition(pinTargets[currentState[key]], false);
			}
		}
	}

	private void onPinPositionChanged(Pin pin, Transform newTarget) {
		int pinIdx = pins.IndexOf(pin);
		int newTargetIdx = pinTargets.IndexOf(newTarget);
		currentState[pinIdx] = newTargetIdx;
		checkComplete();
	}

	public override void init(object data) {
		if (data == null) {
			for (int i = 0; i < pins.Count; i++) {
				currentState.Add(i, -1);
			}
			return;
		}
		// The saved dictionary is adopted as it is, and getData returns this same instance.
		currentState = data as Dictionary<int, int>;
	}

	public override object getData() {
		return currentState;
	}
	
	protected override void puzzleComplete() {
        Singleton<AudioManager>.instance.playSound("electricity", 1f);
		base.puzzleComplete();
	}
}
