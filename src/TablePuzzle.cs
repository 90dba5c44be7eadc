/*
 * Snaps dragged items onto a rows × columns grid laid over the board sprite, and completes when
 * the target cells are occupied. Drag start stores every item's position. Drag end turns each
 * item's local position into a cell with getItemCell, then snaps the item to that cell's centre if
 * no other item holds the cell, or returns it to its stored position. The stored positions also
 * serve as the saved state.
 */
using UnityEngine;

[System.Serializable]
public class TableCell {
	/// <summary>
	/// r counts rows up from the bottom edge of the board, and c counts columns from the left edge.
	/// </summary>
	public int r, c;
	public TableCell(int r, int c) {
		this.r = r;
		this.c = c;

	}
}

public class TablePuzzle : PuzzleBase {
	public int rows;
	public int columns;
	public float HorizontalOffset;
	public float VerticalOffset;
	public SpriteRenderer board;
	public Transform[] draggables;
	public TableCell[] TargetPositions;

	private Vector3[] prevPositions;

	public Vector2 dimension
	{
		get {
			// Board size after scaling, less the offsets. For example, a 2×1 sprite scaled by 2
			// with no offsets gives 4×2.
			return new Vector2(board.sprite.bounds.size.x * board.transform.localScale.x - HorizontalOffset,
	                    board.sprite.bounds.size.y * board.transform.localScale.y - VerticalOffset);
		}
	}
	void Awake() {
		prevPositions = new Vector3[draggables.Length];
	}
	
	void Start () {
		for (int i = 0; i < draggables.Length; i++) 
		{
			
			TableCell cell = getItemCell(draggables[i]);
			placeItemTo(draggables[i], cell.r, cell.c);

		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void placeItemTo(Transform item, int r, int c) {
		// A cell outside the grid leaves the item where it is.
		if (r >= rows || r < 0 || c >= columns || c < 0) {
			return;
		}
		float width = dimension.x / columns;
		float height = dimension.y / rows;
		
		// Cell centres are relative to the board centre. For a 4×2 area with 4 columns and 2 rows,
		// cell (0,2) lands at (0.5, -0.5).
		Vector3 pos = new Vector3(c * width + width * 0.5f - dimension.x * 0.5f,
		                          r * height + height * 0.5f - dimension.y * 0.5f, item.localPosition.z);
		item.localPosition = pos;
		
	}
	
	TableCell getItemCell(Transform item) {
		Vector3 pos = item.localPosition;
		// Items off the board are clamped into the outer cells. A point exactly on the right or
		// top edge still yields the column or row count (x = 2 in a 4-wide, 4-column area gives c
		// = 4), which the range checks reject.
		pos.x = Mathf.Clamp(pos.x,  -dimension.x * 0.5f, dimension.x * 0.5f);
		pos.y = Mathf.Clamp(pos.y,  -dimension.y * 0.5f, dimension.y * 0.5f);

		
		// Moves the origin to the bottom-left corner. For example, x = 0.7 in a 4-wide area
		// becomes 2.7, which is column 2 when cells are 1 wide.
		pos.x = Mathf.Abs(-dimension.x * 0.5f - pos.x);
		pos.y = Mathf.Abs(-dimension.y * 0.5f - pos.y);    
		
		float width = dimension.x / columns;
		float height = dimension.y / rows;
		
		int r = (int)(pos.y / height);
		int c = (int)(pos.x / width);
		return new TableCell(r, c);    
	}
	
	bool isFree(Transform tr, int r , int c) {
		
		if (r >= rows || r < 0 || c >= columns || c < 0) {
			return false;
		}
		

		
		// Each call recomputes the cell of every other item.
		for (int i = 0; i < draggables.Length; i++) 
		{
			if (draggables[i] == tr) continue;
			TableCell c2 = getItemCell(draggables[i]);
			if (c2.r == r && c2.c == c) 
			{
				return false;
			}
		}
		
		return true;
		
	}
	
	public void OnItemDragEnd() {
		
		
		// Items are checked in index order against the others' current positions. Once an item is
		// sent back, its old cell no longer blocks later items.
		for (int i = 0; i < draggables.Length; i++) 
		{
			
			TableCell cell = getItemCell(draggables[i]);
			if (isFree(draggables[i], cell.r, cell.c)) {
				placeItemTo(draggables[i], cell.r, cell.c);
			} else {
				draggables[i].localPosition = prevPositions[i];
			}

		}
		checkComplete();
	}
	
	public void OnItemDragStarted() {
		savePositions();
	}
	
	public override void init(object data) {
		if(data == null) return;
		// The saved array becomes prevPositions, so it must not hold more entries than there are
		// draggables.
		prevPositions = (Vector3[])data;

		for (int i = 0; i < prevPositions.Length; i++) {
			draggables[i].localPosition = prevPositions[i];
		}

	}
	
	public override object getData() {
		savePositions();
		// Returns the same array that later drag starts overwrite.
		return prevPositions;
	}

	void savePositions() {

		for (int i = 0; i < draggables.Length; i++) 
		{
			prevPositions[i] = draggables[i].localPosition;
		}
	}
	
	public override bool IsComplete
	{
		get{
			int containPositions = 0;
			
			for (int i = 0; i < draggables.Length; i++) 
			{
				TableCell c1 = getItemCell(draggables[i]);
				
				for (int j = 0; j < TargetPositions.Length; j++) 
				{

					if (TargetPositions[j].r == c1.r && TargetPositions[j].c == c1.c) 
					{
						containPositions++;
					}
				}
				
			}
			// Counts item–target pairs. isFree keeps at most one item per cell, so with distinct
			// targets this equals the target count only when every target cell is occupied.
			return containPositions == TargetPositions.Length;
		}
	}
}
