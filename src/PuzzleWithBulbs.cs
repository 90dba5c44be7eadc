using UnityEngine;

/// <summary>
/// Lights-out board: a clicked bulb flips itself and the bulbs next to it in its row and column; solved when all are on.
/// </summary>
public class PuzzleWithBulbs : PuzzleBase {

	public BulbOnPuzzle[] bulbs;

	/// <summary>
	/// 0 is the off sprite and 1 the on sprite.
	/// </summary>
	public Sprite[] sprites;

	public override bool IsComplete {
		get {
			for (int k = 0; k < bulbs.Length; k++)
				if (!bulbs[k].turnedOn)
					return false;
			return true;
		}
	}

	void Start()
	{
		for (int k = 0; k < bulbs.Length; k++)
			show(bulbs[k]);
	}

	/// <summary>
	/// The clicked bulb has already flipped itself; its neighbours are flipped here.
	/// </summary>
	public void onBulbClicked(BulbOnPuzzle bulb)
	{
		for (int k = 0; k < bulbs.Length; k++)
		{
			if (Mathf.Abs(bulbs[k].i - bulb.i) + Mathf.Abs(bulbs[k].j - bulb.j) == 1)
				bulbs[k].turnedOn = !bulbs[k].turnedOn;
			show(bulbs[k]);
		}
		checkComplete();
	}

	private void show(BulbOnPuzzle bulb)
	{
		bulb.GetComponent<SpriteRenderer>().sprite = sprites[bulb.turnedOn ? 1 : 0];
	}
}
