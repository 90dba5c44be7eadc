/*
 * A bottle grid puzzle that stores toggle states in currentPosition by row and column. The row
 * comes from the second character of the parent's name and the column from the second character of
 * the bottle's name. Start places the bottles. On first run it copies bottle states into the grid;
 * after init restored saved state, it pushes grid states to the bottles. So init must run after
 * Awake and before Start.
 */
using UnityEngine;

public class WineCupBoardController : PuzzleBase 
{
	
	public int rowCount;
	public int colCount;
	public bool[] rightPosition;
	public bool[,] currentPosition;
	public Transform Root;
	public float a = 10;
	public float b = -10;

	public bool firsttime =true;

	void Awake () 
	{ 
		currentPosition = new bool[rowCount, colCount];
	}

	public override bool IsComplete
	{
		get {
			return Check(); 
		}
	}

	public override void init(object data)
	{
		if(data == null) return;
		bool[,] state = (bool[,])data;
		// Marks the state as restored, so Start writes the grid to the bottles instead of reading
		// them.
		firsttime = false;
		for (int i = 0; i<rowCount;i++)
		{
			for(int j = 0; j< colCount;j++)
			{
				currentPosition[i,j] = state[i,j];
			}
		}
	}

	public override object getData()
	{
		bool[,] temp = new bool[rowCount, colCount];
		for (int i = 0; i<rowCount;i++)
		{
			for(int j = 0; j< colCount;j++)
			{
				temp[i,j] = currentPosition[i,j];
			}
		}
		return temp;
	}

	protected override void puzzleComplete ()
	{
		base.puzzleComplete ();
	}

	// Use this for initialization
	void Start () 
	{
		float x,y;
		foreach(Transform child1 in Root)
		{
			foreach(Transform child in child1)
			{
				WineBottleController wb;
				// y works out to -1.25 times the row digit plus half the sprite height minus 1, so
				// each row sits 1.25 lower.
				y = (-int.Parse(child.transform.parent.gameObject.name[1].ToString()) *2.25f) + int.Parse(child.transform.parent.gameObject.name[1].ToString()) + this.GetComponent<SpriteRenderer>().bounds.size.y/2-1;
				// Each column digit adds 1.6 to x, starting one unit inside the sprite's left
				// edge.
				x = int.Parse(child.gameObject.name[1].ToString()) * 0.6f +int.Parse(child.gameObject.name[1].ToString()) -this.GetComponent<SpriteRenderer>().bounds.size.x/2+1;

				child.transform.position = transform.position + new Vector3(x,y,-3);
				wb = child.GetComponent<WineBottleController>();
				if(firsttime)
				{
					ArrayInitialize(child.gameObject,wb.currentStatus);
				}
				else
				{
					wb.currentStatus = EachCurrentStatusInitialize(child.gameObject);
				}
			}
			
		}
	}



	public void OnBottleClick(GameObject bottle, bool currentStatus)
	{
		currentPosition[int.Parse(bottle.transform.parent.gameObject.name[1].ToString()),int.Parse(bottle.gameObject.name[1].ToString())] = currentStatus;
		checkComplete();
	}

	public void ArrayInitialize(GameObject bottle, bool currentStatus)
	{
		currentPosition[int.Parse(bottle.transform.parent.gameObject.name[1].ToString()),int.Parse(bottle.gameObject.name[1].ToString())] = currentStatus;
	}

	public bool EachCurrentStatusInitialize(GameObject bottle)
	{
		return (currentPosition[int.Parse(bottle.transform.parent.gameObject.name[1].ToString()),int.Parse(bottle.gameObject.name[1].ToString())]);
	}

	

	public bool Check()
	{
		int temp = 0;
		for (int i = 0; i<rowCount;i++)
		{
			for(int j = 0; j< colCount;j++)
			{
				// rightPosition is flat and row-major, so cell (i, j) is entry i*colCount+j.
				if(currentPosition[i,j] != rightPosition[temp])
					return false;
				temp++;
			}
		}
		return true;
	}
}
