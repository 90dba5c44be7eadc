/*
 * A clickable statue that steps through its sprites on each click and reports to its StatuePuzzle,
 * which compares spriteIndex against a target.
 */
using UnityEngine;


public class Statue : MonoBehaviour {
	public int index;
	public Sprite[] statueSprites;
	public StatuePuzzle puzzle;
	public int spriteIndex;

	void Awake() {
		spriteIndex = 0;
		GetComponent<SpriteRenderer>().sprite = statueSprites[spriteIndex];
	}

	void Update()
	{
	
	}
	/// <summary>
	/// Used when restoring. i is not wrapped, so it must be a valid sprite index.
	/// </summary>
	public void setStatue(int i)
	{
		spriteIndex = i;
		Debug.Log(spriteIndex);
		GetComponent<SpriteRenderer>().sprite = statueSprites[i];
	}
	void OnMouseDown() {
		// Wraps around: with three sprites, index 2 goes to 0.
		spriteIndex = (spriteIndex + 1) % statueSprites.Length;
		GetComponent<SpriteRenderer>().sprite = statueSprites[spriteIndex];
		puzzle.onStatueClick(this);
	}
}
