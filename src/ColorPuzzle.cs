using UnityEngine;

/// <summary>
/// Painting board: a click on a "palette" piece takes its colour, a click on any other piece paints it;
/// solved when every painted piece shows colors[solution[piece.index]].
/// </summary>
public class ColorPuzzle : PuzzleBase {

	public PieceOfPuzzle[] pieces;
	public Color[] colors;
	/// <summary>
	/// Colour index per board piece index.
	/// </summary>
	public int[] solution;

	private Color brush = Color.white;

	public override bool IsComplete {
		get {
			for (int k = 0; k < pieces.Length; k++)
				if (pieces[k].type != "palette" && pieces[k].color != colors[solution[pieces[k].index]])
					return false;
			return true;
		}
	}

	void Start()
	{
		// Palette pieces show colors[index]; board pieces keep their scene tint.
		for (int k = 0; k < pieces.Length; k++)
			pieces[k].color = pieces[k].type == "palette" ? colors[pieces[k].index] : pieces[k].GetComponent<SpriteRenderer>().color;
	}

	public void onPieceClicked(PieceOfPuzzle piece)
	{
		if (piece.type == "palette")
			brush = piece.color;
		else
		{
			piece.color = brush;
			checkComplete();
		}
	}
}
