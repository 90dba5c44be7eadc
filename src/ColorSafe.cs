/*
 * Combination lock that records the values of pressed buttons and completes when the most recent
 * presses, joined in order, equal the target string. Start subscribes to every button's down and
 * up events, and each press updates a sliding window of values and then calls checkComplete.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorSafe : PuzzleBase {

    public ColorSafeButton[] buttons;

    public string target;

    private List<string> touchedButtons = new List<string>(7);

    public override bool IsComplete {

        get {
            string val = string.Empty;
            for (int i = 0; i < touchedButtons.Count; i++) {
                val += touchedButtons[i];
            }
            return val == target;
        }
    }
    

    void Start() {
        for (int i = 0; i < buttons.Length; i++) {
            buttons[i].OnButtonDown += onButtonDown;
            buttons[i].OnButtonUp += onButtonUp;
        }
    }
	
	public override void init(object data) {
        if (data == null) {
            return;
        }
    }

    public override object getData() {
        return null;
    }

    private void onButtonDown(ColorSafeButton btn) {
        // The list holds at most target.Length entries, oldest dropped first: with target "RGB"
        // and presses R, R, G, B it ends as R, G, B and matches.
        if (touchedButtons.Count >= target.Length) {
            touchedButtons.RemoveAt(0);
        }
        touchedButtons.Add(btn.value);
        checkComplete();
    }

    private void onButtonUp(ColorSafeButton btn) {
        
    }

}
