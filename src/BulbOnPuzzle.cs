using UnityEngine;

public class BulbOnPuzzle : MonoBehaviour {
	public bool turnedOn;
	public PuzzleWithBulbs puzzle;
	public int i;
	public int j;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// The state flips before the puzzle is told, so onBulbClicked sees the new value.
	/// </summary>
	void OnMouseDown(){
		turnedOn = !turnedOn;
		puzzle.onBulbClicked(this);
	}
}
