/*
 * Runs a combination lock made of TouchCells whose states cycle. The target code and the cells'
 * look can come from showPuzzle.externalData: "code" is a digit string, "symbols" is text, and
 * "color_0…n" are colours. Cell states are kept in a StateLogic, which is saved through saveState
 * and restored on the next Start. A click advances the clicked cell and checks the code.
 */
using UnityEngine;
using System.Collections.Generic;
using CielaSpike;

public class SimpleLock : PuzzleBase
{
    public int[] targetCode;
    public TouchCell[] cells;   

    private StateLogic logic;

    void Start()
    {
		if(showPuzzle.externalData.HasKey("code"))
		{
			string code = showPuzzle.externalData.GetItem<string>("code");
			targetCode = new int[code.Length];
			for(int i = 0;i < code.Length;++i)
			{
				// Each character is one digit, so "2705" becomes [2,7,0,5].
				targetCode[i] = int.Parse(code[i].ToString());
			}
		}
		
		if (showPuzzle.externalData.HasKey("symbols"))
		{
			string symbols = showPuzzle.externalData.GetItem<string>("symbols");
			for (int i = 0; i < cells.Length;++i )
				{
					cells[i].setType(TouchCell.CellType.Text);
					cells[i].symbols = symbols;
				}
		}
		// This runs after the symbols block, so when both keys exist the cells end up as colour
		// cells.
		if (showPuzzle.externalData.HasKey("color_0"))
		{ 
			List<Color> colors = new List<Color>();
			int i = 0;
			// Reads consecutive keys and stops at the first missing index.
			while(showPuzzle.externalData.HasKey("color_"+i))
			{
				colors.Add(showPuzzle.externalData.GetItem<Color>("color_"+i));
				i++;
			}
			Color[] col = colors.ToArray();
			for(i = 0;i < cells.Length;++i)
			{
				cells[i].setType(TouchCell.CellType.Color);
				cells[i].colors = col;
			}
		}       

        if (hasState("logic"))
        {
            logic = getState<StateLogic>("logic");            
        }
        else
        {
            int[] initial = new int[cells.Length];
            for (int i = 0; i < cells.Length; i++)
            {
                initial[i] = cells[i].state;
            }
            logic = new StateLogic(initial);
            // The cycle length is taken from the first cell and applies to all cells.
            logic.setCyclic(cells[0].getStateCount());
        }
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].setState(logic.getState(i));
        }
    }

    public void OnClickToCell()
    {
        TouchCell cell = TouchCell.current;
        // The index is the cell name from its sixth character on. For example, a five-character
        // prefix followed by "3" gives index 3.
        int index = int.Parse(cell.name.Substring(5));
        logic.increment(index);
		cell.setState(logic.getState(index));
        checkComplete();
    }

    public override void prepareToSave()
    {
        saveState("logic", logic);
    }

	public override bool IsComplete {
		get {
			return logic.compareStates(targetCode);
			
		}
	}
}
