/*
 * Groups several child puzzles into one. It counts as complete only when every child reports
 * complete, and its saved state is a list holding each child's data in array order. While enabled,
 * it re-runs its own completion check whenever any child completes.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompositePuzzle : PuzzleBase {

	public PuzzleBase[] puzzles;

    private void OnEnable() {
        for (int i = 0; i < puzzles.Length; i++) {
            puzzles[i].OnComplete += checkComplete;
        }
    }

    private void OnDisable() {
        for (int i = 0; i < puzzles.Length; i++) {
            puzzles[i].OnComplete -= checkComplete;
        }
    }

	public override void init(object data) {
		// A non-null state list is matched to puzzles by index, so it needs at least as many
		// entries as there are puzzles; a null list passes null to every child.
		List<object> states = (List<object>)data;
		for(int i = 0; i < puzzles.Length; i++) {
            puzzles[i].showPuzzle = showPuzzle;
			puzzles[i].init(states != null ? states[i] : null);
		}
	}

	public override object getData() {
		List<object> states = new List<object>();
		for(int i = 0; i < puzzles.Length; i++) {
            // Each child gets prepareToSave before its data is read.
            puzzles[i].prepareToSave();
			states.Add(puzzles[i].getData());
		}
		return states;
	}

	public override bool IsComplete {
		get {
			for (int i = 0; i < puzzles.Length; i++) {
				if (!puzzles[i].IsComplete) {
					return false;
				}
			}
			return true;
		}
	}

}
