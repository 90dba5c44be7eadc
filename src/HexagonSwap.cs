/*
 * Lets a board tile be dragged and dropped onto another tile. OnMouseDown saves the tile's local
 * position and hands off to the drag component. OnMouseUp either snaps the tile back or calls
 * Swap. Swap finds both tiles' cells in HexagonBoard.instance.items by object and parent name,
 * moves each tile to the other's cell and exchanges the two grid entries. Both cells are then
 * passed to CheckColor, and the board is told the drag has ended.
 */
using UnityEngine;

public class HexagonSwap : MonoBehaviour
{
	Vector3 currentPos;
	GameObject targetTile;
	public Transform board;
	Vector3 size;
	int orgCol, orgRow, tarCol, tarRow;

	void Start()
	{
		currentPos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		// size is the extent of the board's "Bounds" collider, which Swap uses to center the cell
		// grid on the board.
		size = board.transform.FindChild("Bounds").collider2D.bounds.size;
	}

	public void OnMouseDown()
	{
		if(!this.enabled)
			return;
		currentPos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		gameObject.GetComponent<Drag>().Z = transform.position.z - 3;
		SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
	}

	public void OnMouseUp()
	{
		if(!this.enabled)
			return;
		Collider2D[] colliders = Physics2D.OverlapPointAll(new Vector2(transform.position.x, transform.position.y));
		// A single hit means nothing but the dragged tile lies under the drop point, so the tile
		// returns to currentPos.
		if(colliders.Length == 1)
		{
			transform.localPosition = currentPos;
		}
		else
		{
			// The second hit is taken as the drop target. A target without a Node also sends the
			// tile back.
			targetTile = colliders[1].gameObject;
			if(targetTile != null && targetTile.GetComponent<Node>() != null)
			{
				Swap(this.gameObject, targetTile);
				HexagonBoard.instance.CheckColor(orgRow, orgCol);
				HexagonBoard.instance.CheckColor(tarRow, tarCol);
			}
			else
			{
				transform.localPosition = currentPos;
			}
		}
		HexagonBoard.instance.OnItemDragEnd();
		SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
	}

	void Swap(GameObject org, GameObject tar)
	{
		// If a tile's name pair matches no cell, its row and column fields keep whatever values
		// they held before.
		for(int i = 0; i < HexagonBoard.instance.rowsCount; i++)
		{
			for(int j = 0; j < HexagonBoard.instance.columsCount; j++)
			{
				if(HexagonBoard.instance.items[i, j] != null)
				{
					if(org.gameObject.name == HexagonBoard.instance.items[i, j].objName && org.transform.parent.name == HexagonBoard.instance.items[i, j].parrentName)
					{
						orgRow = i;
						orgCol = j;
					}
					if(tar.gameObject.name == HexagonBoard.instance.items[i, j].objName && tar.transform.parent.name == HexagonBoard.instance.items[i, j].parrentName)
					{
						tarRow = i;
						tarCol = j;
					}
				}
			}
		}
		// Cell centers are 0.85 apart in x and 0.45 apart in y, offset from the board's center.
		// For example, column 2 and row 3 with size (5, 4) give x = 1.7 - 2.5 + 0.425 = -0.375 and
		// y = -1.35 + 2 - 0.45 = 0.2, at z -1. Each tile takes the other's cell position.
		org.transform.position = board.transform.position + new Vector3(0.85f * tarCol - size.x / 2 + 0.85f / 2, -0.45f * tarRow + size.y / 2 - 0.45f, -1);
		tar.transform.position = board.transform.position + new Vector3(0.85f * orgCol - size.x / 2 + 0.85f / 2, -0.45f * orgRow + size.y / 2 - 0.45f, -1);
		Node tmp = HexagonBoard.instance.items[orgRow, orgCol];
		HexagonBoard.instance.items[orgRow, orgCol] = HexagonBoard.instance.items[tarRow, tarCol];
		HexagonBoard.instance.items[tarRow, tarCol] = tmp;
	}
}
