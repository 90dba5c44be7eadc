/*
 * Needle-and-holes puzzle in which holesState holds 1 for a filled hole and 0 for an empty one,
 * compared index by index against targetStates. Start remembers each needle's starting local
 * position, hooks its drag events, and restores saved hole states by moving needles into the
 * filled holes in turn. Dropping a needle on a hole fills it, snaps the needle there, saves the
 * state and checks completion; dropping it elsewhere sends it back to its start. On completion
 * every needle's collider is disabled.
 */
using UnityEngine;
using System;

public class DollPuzzle : PuzzleBase {

	public int[] holesState;
	
	public Transform[] holes;
	
	public Transform[] needles;

	public int[] targetStates;
	
	private Vector3[] startPositions;

	
	public override bool IsComplete {
		get {
			for (int i = 0; i < holesState.Length; i++) {
				if (holesState[i] != targetStates[i]) {
					return false;
				}
			}
			return true;
		}
	}
	
	void Start () {
		startPositions = new Vector3[needles.Length];
		for(int i = 0; i < needles.Length; i++) {
			startPositions[i] = needles[i].transform.localPosition;
			needles[i].GetComponent<Drag>().OnDragStart += OnDragStart;
			needles[i].GetComponent<Drag>().OnDragEnd += OnDragEnd;
		}
        if (hasState("holesState")) {
            holesState = getState<int[]>("holesState");
            // The state is kept per hole: the needles fill the filled holes in turn.
            int needle = 0;
            for (int i = 0; i < holesState.Length && needle < needles.Length; i++) {
                if (holesState[i] == 1) {
                    needles[needle++].transform.position = holes[i].position;
                }
            }
        }
	}

	private void Update () {

	}
	
	public void OnDragStart(Drag needle) {
		// Lifting a needle out of a hole marks that hole empty; only the first collider whose name
		// contains "hole" counts.
		Collider2D[] hitColliders = Physics2D.OverlapPointAll ( needle.transform.position );
		for ( int i = 0; i < hitColliders.Length; i++ ) {
			if ( hitColliders[i].name.Contains ( "hole" ) ) {
				// The hole index is read from the fifth character of the collider name, so "hole3"
				// clears holesState[3]; only single-digit indices fit this scheme.
				holesState[Int32.Parse(hitColliders[i].name[4].ToString())] = 0;
				return;
			}
		}
	}
	
	public void OnDragEnd(Drag needle) {
		Collider2D[] hitColliders = Physics2D.OverlapPointAll ( needle.transform.position );
		for ( int i = 0; i < hitColliders.Length; i++ ) {
			if ( hitColliders[i].name.Contains ( "hole" ) ) {
				holesState[Int32.Parse(hitColliders[i].name[4].ToString())] = 1;
				needle.transform.position = hitColliders[i].transform.position;
				saveState("holesState", holesState);
				checkComplete();
				return;
			}
		}
		resetPos(needle);
	}

    protected override void puzzleComplete() {
        for (int i = 0; i < needles.Length; i++) {
            needles[i].collider2D.enabled = false;
        }
        base.puzzleComplete();
    }

	private void resetPos(Drag needle) {
        // The start slot comes from the seventh character of the needle's object name, so
        // "needle2" maps to startPositions[2].
        needle.transform.localPosition = startPositions[Int32.Parse(needle.gameObject.name[6].ToString())];
	}
}
