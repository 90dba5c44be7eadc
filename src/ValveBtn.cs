using UnityEngine;

public class ValveBtn : MonoBehaviour {
	public PipePuzzle puzzle;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Forwards the tap to the pipe puzzle.
	/// </summary>
	void OnMouseDown() {
		puzzle.OnValveBtnClicked();
	}
}
