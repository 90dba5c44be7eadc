/*
 * Toggles a puzzle from an inventory item by click. Awake detaches the child ShowPuzzle and names
 * it from id and puzzlename, so OnClick can find it again by that name. The first click applies it
 * and remembers the shown puzzle, and the next click destroys it. Dropping the item only
 * repositions the inventory.
 */
using UnityEngine;

public class ShowInventoryPuzzle : InventoryItem
{
	public int id;
	public string puzzlename;
	private GameObject showedPuzzle;
	
	public override void apply ( Vector3 uiPoint, Vector3 worldPoint )
	{
		Singleton<Inventory>.instance.reposition();
	}
	
	protected override void Awake()
	{
		base.Awake();
		ShowPuzzle puzzle = GetComponentInChildren<ShowPuzzle>();
		if(puzzle != null)
		{
			puzzle.transform.parent = null;
			// This name must match the one built in OnClick, or the later lookups find nothing.
			puzzle.gameObject.name = "showpuzzle,id="+id+" "+puzzlename;
		}
	}

	void OnClick()
	{
		if(dragging) return;
		if(showedPuzzle != null)
		{
			Destroy(showedPuzzle);
			GameObject savedPuzzle = GameObject.Find("showpuzzle,id="+id+" "+puzzlename);
			if(savedPuzzle != null)
			{
				savedPuzzle.GetComponent<ShowPuzzle>().destroyPuzzle();
			}
			return;
		}
		GameObject prefabPuzzle = GameObject.Find("showpuzzle,id="+id+" "+puzzlename);
		if(prefabPuzzle != null)
		{
			ShowPuzzle pazzle = prefabPuzzle.GetComponent<ShowPuzzle>();
			// Any existing clone of the puzzle prefab, named with the "(Clone)" suffix, is
			// destroyed before Apply.
			GameObject instPuzzle = GameObject.Find(pazzle.puzzlePrefab.gameObject.name+"(Clone)");
			Destroy(instPuzzle);
			pazzle.Apply("Player");
			showedPuzzle = pazzle.puzzle.gameObject;
		}
	}
}
