/*
 * At Start, a node reads its column from the second character of its own name. It reads its row
 * from the two characters after the first in its parent's name; for example, "n3" under "r05"
 * gives column 3, row 5. On the board's first run it registers at items[row, col]. Otherwise it
 * searches numberData for an entry with the same object and parent names and registers at that
 * entry's indices.
 */
using UnityEngine;

[System.Serializable]
public class Node : MonoBehaviour
{
	public int[] edges; 
	private int col;
	private int row;
	public string objName;
	public string parrentName;
	public Transform obj;

	void Start() {
		objName = gameObject.name;
		parrentName = transform.parent.gameObject.name;
		// Both parsed characters must be digits, or int.Parse throws.
		col = int.Parse(gameObject.name[1].ToString());
		row = int.Parse(transform.parent.gameObject.name.Substring(1,2).ToString());

		if (HexagonBoard.instance.firstTime) {
			HexagonBoard.instance.items[row, col] = this;
		} else {
			for(int i = 0; i < HexagonBoard.instance.rowsCount;++i) {
				for(int j = 0; j < HexagonBoard.instance.columsCount;++j) {
					if(HexagonBoard.instance.numberData[i,j] != null && HexagonBoard.instance.numberData[i,j].parrentName == transform.parent.gameObject.name && HexagonBoard.instance.numberData[i,j].objName == gameObject.name) {
						HexagonBoard.instance.items[i,j] = this;
					}
				}
			}
		}
	}
}

/// <summary>
/// Holds a node's object and parent names, together with six colour flags and six edge values.
/// </summary>
[System.Serializable]
public class NodeInfo
{
	public string objName;
	public string parrentName;
	public bool[] isColorOn = new bool[6];
	public int[] edges = new int[6];
}
