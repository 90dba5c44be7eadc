/*
 * Runs a 3×3 number-swap puzzle. Nine buttons fill the board row by row, and each carries its
 * "row", "col" and "value" in a Data component. Clicking two different buttons swaps them. Each
 * row and column summing to 15 then turns its light to state 2, and any other sum turns it to
 * state 1. The puzzle is complete when no light is in state 1. Values are saved as an int[,] and
 * restored into the button texts and their "value" entries.
 */
using UnityEngine;

public class Lucky15 : PuzzleBase, PuzzleButtonListener
{
	public PuzzleButton2[] buttons;
	public SpriteSwitcher[] rowLights;
	public SpriteSwitcher[] columnLights;

	private Data[,] board;
	private Data selectedBtn;
	
	public void Start()
	{
		board = new Data[3,3];
		
		for (int i = 0; i < buttons.Length; ++i) {
			// Button i goes to row i/3 and column i%3; for example, button 5 goes to row 1, column
			// 2.
			board[i / 3, i % 3] = buttons[i].GetComponent<Data>();
			board[i / 3, i % 3].Add("row", i / 3);
			board[i / 3, i % 3].Add("col", i % 3);
		}
		
		if (hasState("board")) {
			// Restores only the values: button positions and row/col tags start from the scene
			// layout.
			int[,] saveBoard = getState<int[,]>("board");
			
			for (int i = 0; i < 3; ++i) {
				for (int j = 0; j < 3; ++j) {
					board[i, j].GetComponentInChildren<TextMesh>().text = saveBoard[i, j].ToString();
					board[i, j].Set("value", saveBoard[i, j]);
				}
			}
		}
		
		updateBoard();
	}

	public void OnButtonClick(PuzzleButton2 btn)
	{
		// The first click selects a button and plays its tween forward. The second click plays it
		// back. Clicking the same button twice just deselects it.
		if (selectedBtn == null) {
			selectedBtn = btn.GetComponent<Data>();
			selectedBtn.GetComponent<CBaseTweener>().playForward();
		}
		else {
			var scBtn = btn.GetComponent<Data>();
			selectedBtn.GetComponent<CBaseTweener>().playReverse();
			if (scBtn != selectedBtn) {
				switchBtn(scBtn, selectedBtn);
				updateBoard();
				checkComplete();
			}
			
			selectedBtn = null;
		}
	}

	private void updateBoard()
	{
		int sum = 0;
		
		for (int i = 0; i < 3; ++i)
		{
			sum = 0;
			for (int j = 0; j < 3; ++j)
				sum += board[i, j].GetItem<int>("value");
			if (sum == 15)
				rowLights[i].state = 2;
			else
				rowLights[i].state = 1;
		}
		
		for (int i = 0; i < 3; ++i)
		{
			sum = 0;
			for (int j = 0; j < 3; ++j)
				sum += board[j, i].GetItem<int>("value");
			if (sum == 15)
				columnLights[i].state = 2;
			else
				columnLights[i].state = 1;
		}
	}
	
	/// <summary>
	/// Swaps the two buttons' world positions and row/col tags. The coordinates read beforehand are
	/// used to write both board cells.
	/// </summary>
	private void switchBtn(Data first, Data second)
	{
		Vector3 tempPos = first.transform.position;
		int tempRow = first.GetItem<int>("row");
		int tempCol = first.GetItem<int>("col");
		
		Vector3 secondpos = second.transform.position;
		int secondRow = second.GetItem<int>("row");
		int secondCol = second.GetItem<int>("col");
		
		first.transform.position = secondpos;
		first.Set("row", secondRow);
		first.Set("col", secondCol);
		
		second.transform.position = tempPos;
		second.Set("row", tempRow);
		second.Set("col", tempCol);
		
		board[tempRow, tempCol] = second;
		board[secondRow, secondCol] = first;
	}

	public override void prepareToSave()
	{
		int[,] saveBoard = new int[3,3];
		for (int i = 0; i < 3; ++i)
			for (int j = 0; j < 3; ++j)
				saveBoard[i,j] = board[i,j].GetItem<int>("value");
				
		saveState("board", saveBoard);
	}

    public override bool IsComplete
    {
        get
        {
            // A light left in state 1 means its row or column does not sum to 15.
            for (int i = 0; i < rowLights.Length; ++i)
                if (rowLights[i].state == 1)
                    return false;
            for (int i = 0; i < columnLights.Length; ++i)
                if (columnLights[i].state == 1)
                    return false;

            return true;
        }
		
	}
}
