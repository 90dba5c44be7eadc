/*
 * Keeps the layout of a sliding-block puzzle. Block local positions are stored under
 * "startPositions" on Awake and under "positions" before saving. Start restores them, and replay
 * resets to the starting layout. Completion is signalled through keyReachFinish.
 */
using UnityEngine;

public class UnblockPuzzle : PuzzleBase {
	public Transform[] blocks;
	public Key key;
	
	private bool keyReach;
	
	/// <summary>
	/// Both arrays are fixed at 12 entries, so there can be at most 12 blocks.
	/// </summary>
	private Vector3[] positions = new Vector3[12];
	private Vector3[] startPositions = new Vector3[12];


	public override bool IsComplete{
		get {
			return keyReach;
		}
	}

	void Awake () {
		for (int i = 0; i < blocks.Length; i++) 
		{
			startPositions[i] = blocks[i].localPosition;
		}
		saveState("startPositions", startPositions);
	}
	
	void Start () {
		if (hasState("positions")) {
			positions = this.getState<Vector3[]>("positions");
			for (int i = 0; i < blocks.Length; i++) 
			{
				blocks[i].localPosition = positions[i];
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void prepareToSave() {
		if (blocks != null) {

			for (int i = 0; i < blocks.Length; i++) 
			{
				positions[i] = blocks[i].localPosition;
			}
		}
		// Only positions are saved here; keyReach is not part of this state.
		saveState("positions", positions);
	}
	
	public void replay() {
		for (int i = 0; i < blocks.Length; i++) 
		{
			blocks[i].localPosition = startPositions[i];
		}
	}
	
	public void keyReachFinish() {
		// Destroys the Key component, not its GameObject.
		Destroy(key);
		keyReach = true;
		checkComplete();
	}
}
