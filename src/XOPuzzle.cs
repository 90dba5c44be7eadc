/*
 * A toggle grid puzzle. Awake places grilles into a row-by-column array in row-major order, and
 * each grille learns its indices. Clicking a cell flips every cell in its row and column, flipping
 * the clicked cell only once. The puzzle completes when no cell has state 0.
 */
using UnityEngine;

public class XOPuzzle : PuzzleBase 
{
	public Grille[] grilles;

	Grille[,] grilleArray = new Grille[3,3];
	public Sprite[] sprt;

	public int row;
	public int column;

	public override bool IsComplete {
		get {
			for(int i=0; i< row; i++ )
			{
				for(int j=0;j<column;j++)
				{
					if(grilleArray[i,j].state==0)
					return false;
				}
			}
			return true;
		}
	}

	// Use this for initialization
	void  Awake () 
	{
		grilleArray = new Grille [this.row,this.column];
		int row= 0;
		int column = 0;
		for(int i = 0; i < grilles.Length ; i++)
		{
			// With 3 columns, grille 5 goes to row 1, column 2.
			row = i/this.column;
			column = i%this.column;
			grilleArray[row,column] = grilles[i];
			grilleArray[row,column].i = row;
			grilleArray[row,column].j = column;
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public override void init(object data)
	{
		if(data == null)
			return;
	}
	
	public override System.Object getData()
	{
		return null;
	}

	public void onGrilleClicked(Grille item)
	{
		int temp_i = item.i;
		int temp_j = item.j;
		int res;

		for(int i=0; i<row;i++)
		{
			// States alternate between 0 and 1, and each state picks the matching sprite in sprt.
			res = (grilleArray[i,temp_j].state+1)%2;
			grilleArray[i,temp_j].GetComponent<SpriteRenderer>().sprite = sprt[res];
			grilleArray[i,temp_j].state = res;
		}

		for(int j=0; j< column; j++)
		{
			if(j!=temp_j)
			{
				res = (grilleArray[temp_i,j].state+1)%2;
			}
			else 
			{
				// The column loop already flipped the clicked cell, so it is kept here rather than
				// flipped back.
				res = grilleArray[temp_i,j].state;
			}

			grilleArray[temp_i,j].GetComponent<SpriteRenderer>().sprite = sprt[res];
			grilleArray[temp_i,j].state = res;
		}

		checkComplete();
	}
}
