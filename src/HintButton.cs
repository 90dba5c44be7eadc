/*
 * Keeps a hint button in step with the level's hint data. Start loads a LevelHintsData asset named
 * after the loaded scene and subscribes to item and zoom events. Each of those events recounts the
 * hints, then shows or hides the button and puts the count on its label. A click opens the puzzle
 * hint popup while a puzzle is zoomed and otherwise toggles the item hint popup. Dropping an
 * inventory item on the button opens the item popup preset to that item, and every drag plays the
 * button's tween, which is reset on drop.
 */
using UnityEngine;

public class HintButton : MonoBehaviour {
	public TweenPosition tweenPosition;
	public GameObject hintPopup;
	public GameObject puzzleHintPopup;
	public GameObject hintsCount;
	private LevelHintsData data;
	private int itemHintCount;
	private int puzzleHintCount;

	public event System.Action onClick;

	// Use this for initialization
	void Start () {
		// data is null when no asset exists for the scene. In that case both counts stay 0 and a
		// click opens no popup.
		data = Resources.Load<LevelHintsData>("Data/" + Application.loadedLevelName);
		GameEvents.onItemCollected += OnItemCollected;
		GameEvents.onItemUsed += OnItemUsed;
		ZoomObjectContainer.instance.OnObjectZoomed += OnObjectZoomed;
		ZoomObjectContainer.instance.OnObjectDestroyed += OnZoomedObjectDestroyed;
	}

	void OnDestroy() {
		GameEvents.onItemCollected -= OnItemCollected;
		GameEvents.onItemUsed -= OnItemUsed;
		// The zoom container may already be gone during teardown, so its events are unhooked only
		// while an instance exists.
		if (ZoomObjectContainer.HasInstance) {
			ZoomObjectContainer.instance.OnObjectZoomed -= OnObjectZoomed;
			ZoomObjectContainer.instance.OnObjectDestroyed -= OnZoomedObjectDestroyed;
		}
	}

	void OnZoomedObjectDestroyed (GameObject obj)
	{
				checkCount ();
				// The zoomed object is gone, so only the item hint count decides visibility. An
				// empty inventory then hides the button regardless of the count.
				setCountOnDestroy ();
				if (Inventory.instance.inventory.Count == 0) {
						gameObject.SetActive (false);
				}
	}

	void OnObjectZoomed (GameObject obj)
	{
		checkCount ();
		setCount ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnItemCollected(string itemId) {
		if (!gameObject.activeSelf) {
			// The button is reactivated first so the recount below decides visibility. For
			// example, if no held item has hint data, setCount hides it again.
			gameObject.SetActive(true);
		}
		checkCount ();
		setCount ();
		// The drag trigger of each collected item is hooked here, so drag starts and drops of that
		// item reach this button.
		var itemDragDrop = Inventory.instance.getItemById(itemId).GetComponent<UIDragDropEventTrigger>();
		itemDragDrop.DragDropRelease += InventoryItemDropped;
		itemDragDrop.DragDropStart += OnItemDragStarted;
	}

	void OnItemUsed(string itemId, ItemUsedType useType) {
		if (Inventory.instance.inventory.Count == 0) {
			gameObject.SetActive(false);
		}
		checkCount ();
		setCount ();
	}

	void OnClick() {

		if (ZoomObjectContainer.instance.zoomedObject != null && ZoomObjectContainer.instance.zoomedObject.GetComponent<PuzzleBase>() != null) {
			if (data != null) {
				puzzleHintPopup.GetComponent<PuzzleHintManager>().puzzleId = ZoomObjectContainer.instance.zoomedObject.GetComponent<PuzzleBase>().objectId;
				puzzleHintPopup.SetActive(true);
			}
		}
		else if (data != null)
		{
			// isDraged false tells the menu not to preselect a dragged item.
			hintPopup.GetComponent<HintMenuManager>().isDraged = false;
			hintPopup.SetActive (!hintPopup.activeInHierarchy);
		}

		// onClick fires whether or not a popup opened.
		if (onClick != null) {
			onClick();
		}
	}

	void OnItemDragStarted() {
		tweenPosition.PlayForward();
	}

	void InventoryItemDropped(GameObject surface) {
		string itemId = UIDragDropEventTrigger.current.GetComponent<InventoryItem>().itemName;
		if (surface == this.gameObject) {
			// The popup is toggled with SetActive, so when it becomes enabled its OnEnable can
			// preselect this item.
			hintPopup.GetComponent<HintMenuManager>().dragedItemId = itemId;
			if (data != null)
			{
				hintPopup.GetComponent<HintMenuManager>().isDraged = true;
				hintPopup.SetActive (!hintPopup.activeInHierarchy);
			}
		}
		// This runs for every drop, on this button or elsewhere, and returns the tween to its from
		// position.
		tweenPosition.enabled = false;
		tweenPosition.ResetToBeginning();
		tweenPosition.gameObject.transform.localPosition = tweenPosition.from;
	}

	private void checkCount ()
	{
		// itemHintCount is the number of inventory entries with item hint data, so 2 of 3 held
		// items having hints gives 2. puzzleHintCount is the number of hints for the zoomed
		// puzzle, or 0 if it has none.
		itemHintCount = 0;
		puzzleHintCount = 0;
		if (data != null) {
			for (int i=0; i < Inventory.instance.inventory.Count; i++) {
				if (data.getItemHintData (Inventory.instance.inventory [i].Key) != null) {
					itemHintCount++;
				}
			}
			if (ZoomObjectContainer.instance.zoomedObject != null && ZoomObjectContainer.instance.zoomedObject.GetComponent<PuzzleBase>() != null)
			{
				if (data.getPuzzleHintData(ZoomObjectContainer.instance.zoomedObject.GetComponent<PuzzleBase>().objectId) != null)
				{
					puzzleHintCount = data.getPuzzleHintData(ZoomObjectContainer.instance.zoomedObject.GetComponent<PuzzleBase>().objectId).hints.Count;
				}
			}
		}
	}

	private void setCountOnDestroy ()
	{
		// With no hintsCount object assigned, visibility is left unchanged.
		if (hintsCount != null) {
						if (itemHintCount != 0) {
								gameObject.SetActive (true);
								hintsCount.GetComponentInChildren<UILabel> ().text = itemHintCount.ToString ();
						} else {
								gameObject.SetActive (false);
						}
				}
	}

	private void setCount ()
	{
		if (hintsCount != null) {
			// A zoomed puzzle shows its puzzle hint count instead of the item count, and a zero
			// count hides the button.
			if (ZoomObjectContainer.instance.zoomedObject != null && ZoomObjectContainer.instance.zoomedObject.GetComponent<PuzzleBase>() != null)
			{
				if (puzzleHintCount != 0)
				{
					gameObject.SetActive (true);
					hintsCount.GetComponentInChildren<UILabel>().text = puzzleHintCount.ToString();
				}
				else
				{
					gameObject.SetActive (false);
				}
			}
			else
			{
				if (itemHintCount != 0) {
					gameObject.SetActive (true);
					hintsCount.GetComponentInChildren<UILabel>().text = itemHintCount.ToString();
				}
				else
				{
					gameObject.SetActive (false);
				}
				
			}
		}
	}
}
