/*
 * Runs a 4×4 lights-out puzzle. Circles fill the board row by row, and each gets its orthogonal
 * neighbours. A click flips the clicked circle and its neighbours between sprites[0] and
 * sprites[1]. The puzzle is complete when all sixteen show sprites[1]. Lit cells are saved as two
 * parallel lists of row and column indices.
 */
using UnityEngine;
using System.Collections.Generic;

public class NeighbourChangePuzzle : PuzzleBase
{
	public Sprite[] sprites;
	public CircleOfPuzzle[] circles;

	private CircleOfPuzzle[,] board = new CircleOfPuzzle[4, 4];
	private List<int> changedI = new List<int>();
	private List<int> changedJ = new List<int>();

    public override bool IsComplete
    {
        get
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (board[i, j].GetComponent<SpriteRenderer>().sprite != sprites[1])
                        return false;
                }
            }

			return true;
        }
    }

    private void Start()
    {
		setBoard();
		if (getState("reopened"))
		{
			// Both lists must have equal length. Each pair (changedI[k], changedJ[k]) is one lit
			// cell, and other cells keep their scene sprite.
			changedI = getState<List<int>>("changedI");
			changedJ = getState<List<int>>("changedJ");

			for (int i = 0; i < 4; ++i)
			{
				for (int j = 0; j < 4; ++j)
				{
					for (int k = 0; k < changedI.Count; ++k )
					if (i == changedI[k] && j == changedJ[k]) 
						board[i, j].GetComponent<SpriteRenderer>().sprite = sprites[1];
				}
			}
		}
    }
	
	private void Update()
    {
    }

    public void onCircleClicked(int[] indices)
    {
        // The indices are [row, column], as setBoard assigned them.
        int i = indices[0];
        int j = indices[1];

        changeSprite(board[i, j]);
        // Edge and corner circles have fewer than four neighbours, so empty slots are skipped.
        for (int k = 0; k < board[i, j].neighbours.Length; k++)
            if (board[i, j].neighbours[k] != null)
                changeSprite(board[i, j].neighbours[k]);

        checkComplete();
    }

	public override void prepareToSave()
	{
		saveState("reopened", true);
		// Only the cells lit now are saved; cells switched off since the last save must not come back.
		changedI.Clear();
		changedJ.Clear();
		for (int i = 0; i < 4; ++i)
		{
			for (int j = 0; j < 4; ++j)
			if (board[i, j].GetComponent<SpriteRenderer>().sprite == sprites[1])
			{
				changedI.Add(i);
				changedJ.Add(j);
			}
		}
		saveState("changedI", changedI);
		saveState("changedJ", changedJ);
	}

    private void changeSprite(CircleOfPuzzle circle)
    {
        // Any sprite other than sprites[0] turns into sprites[0].
        if (circle.GetComponent<SpriteRenderer>().sprite == sprites[0])
            circle.GetComponent<SpriteRenderer>().sprite = sprites[1];
        else
            circle.GetComponent<SpriteRenderer>().sprite = sprites[0];
    }

    private void setBoard()
    {
        int i = 0;
        int j = 0;
        for (int k = 0; k < circles.Length; k++)
        {
            // For example, k = 6 gives row 1, column 2.
            i = k / 4;
            j = k % 4;

            board[i, j] = circles[k];
            board[i, j].puzzle = this.gameObject;
            board[i, j].i = i;
            board[i, j].j = j;
        }

        for (int l = 0; l < 4; l++)
            for (int m = 0; m < 4; m++)
                setNeighbours(l, m);
    }

    /// <summary>
    /// Fills neighbour slots in the order up, right, down, left, skipping cells off the board. The
    /// corner (0,0) gets right in slot 0 and down in slot 1, and later slots are left untouched.
    /// </summary>
    private void setNeighbours(int i, int j)
    {
        CircleOfPuzzle circle = board[i, j];
        int count = 0;

        if (i - 1 >= 0)
        {
            circle.neighbours[count] = board[i - 1, j];
            count++;
        }

        if (j + 1 <= 3)
        {
            circle.neighbours[count] = board[i, j + 1];
            count++;
        }

        if (i + 1 <= 3)
        {
            circle.neighbours[count] = board[i + 1, j];
            count++;
        }

        if (j - 1 >= 0)
        {
            circle.neighbours[count] = board[i, j - 1];
            count++;
        }
    }
}
