/*
 * Checks whether every statue shows its target sprite. Each statue's current sprite index is the
 * saved state.
 */
using UnityEngine;

public class StatuePuzzle : PuzzleBase {
	public Statue[] statues;
	public int[] indexForComlete;

	public int[] curIndex;
	private bool[] isCorrect = new bool[4];

	public override bool IsComplete
	{
		get {
			// Targets are matched by array position, so indexForComlete needs one entry per
			// statue, in the same order.
			for (int i = 0; i < statues.Length; i++) {
				if (statues[i].spriteIndex != indexForComlete[i]) {
					return false;
				}
			}
			return true;
		}
	}

	// Use this for initialization
	void Awake () {
		// getData overwrites these values before returning them.
		for (int i = 0; i < curIndex.Length; i++) {
			curIndex[i] = 1;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public override void init(object data) {
		if(data == null) return;
		int[] ind = (int[])data;
		for (int i = 0; i < statues.Length; i++) {
			statues[i].setStatue(ind[i]);
		}
	}
	
	public override object getData() {
		for (int i = 0; i < statues.Length; i++) {
			curIndex[i] = statues[i].spriteIndex;
		}
		// Returns the curIndex array itself; init reads one entry per statue.
		return curIndex;
	}
	public void onStatueClick(Statue statue)
	{
		int i = statue.index;
		// Only ever sets entries to true, keyed by the statue's own index, which must be below
		// four. IsComplete does not read isCorrect.
		if (statue.spriteIndex == indexForComlete[i]) {
			isCorrect[i] = true;
		}
	}
	public void checkForComplete()
	{
		checkComplete();
	}
}
