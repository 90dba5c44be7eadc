/*
 * Completes once onCoinFound runs. Before checkComplete, it sets its RemoveFromInventory target to
 * "magnet". coinFound is not saved, and getData returns null.
 */
using UnityEngine;

public class MagnetCoinsPuzzle : PuzzleBase
{
	public Magnet magnet;
	public Transform rightCoin;
	private bool coinFound = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void init(object data)
	{
		if (data == null) return;
	}


	public override object getData()
	{
		return null;
	}

	public void onCoinFound() {
		GetComponent<RemoveFromInventory>().objectToRemove = "magnet";
		coinFound = true;
		checkComplete();
	}

	
	public override bool IsComplete
	{
		get {
			return coinFound;
		}
		
	}
}
