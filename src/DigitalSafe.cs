/*
 * Code lock built from TouchNumber dials that completes when the dial values, concatenated in
 * array order, equal target. Each dial change triggers a completion check. init can replace target
 * and every dial's allowed symbols from showPuzzle.externalData, then restores saved dial indices;
 * getData saves those indices as an int array.
 */
using UnityEngine;

public class DigitalSafe : PuzzleBase {

    public TouchNumber[] numbers;

    public string target;

    public override bool IsComplete {
        get {
            string val = string.Empty;
            for (int i = 0; i < numbers.Length; i++) {
                val += numbers[i].value;
            }
            return val == target;
        }
    }

    void Start() {
        for (int i = 0; i < numbers.Length; i++) {
            numbers[i].OnNumberChange += onNumberChange;
        }
    }

    public override void init(object data) {
        // externalData is read before the null check on data, so these overrides apply on a fresh
        // start as well as on a restore.
        if (showPuzzle.externalData.HasKey("target")) {
            target = (string)showPuzzle.externalData["target"];
        }
        if (showPuzzle.externalData.HasKey("symbols")) {
            for (int i = 0; i < numbers.Length; i++) {
                numbers[i].allowedValues = (string)showPuzzle.externalData["symbols"];
            }
        }
        if (data == null) {
            return;
        }
        // Saved entries map to dials by position, so the array must not be longer than numbers.
        int[] val = (int[])data;
        for (int i = 0; i < val.Length; i++) {
            numbers[i].setIndex(val[i], true);
        }
    }

    public override object getData() {
        int[] state = new int[numbers.Length];
        for (int i = 0; i < numbers.Length; i++) {
            state[i] = numbers[i].index;
        }
        return state;
    }


    private void onNumberChange(TouchNumber numberObj) {
        checkComplete();
    }

    protected override void puzzleComplete() {
        base.puzzleComplete();
    }

}
