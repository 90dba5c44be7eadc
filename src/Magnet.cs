/*
 * Drives a draggable magnet in the GUI layer. While it is being dragged and the zoomed object is
 * the "magnetcoinspuzzle", each frame converts its position with Utils.GuiToMain and measures the
 * distance to that puzzle's rightCoin. Within 0.60 it destroys that coin, shows its own coin
 * object, calls onCoinFound and removes itself. Its scale is 0.64 at rest and 1 while dragged.
 */
using UnityEngine;

public class Magnet : MonoBehaviour {

	public MagnetCoinsPuzzle puzzle;
	public bool dragStarted = false;
	public Vector2 coinPos;
	public Transform coin;

	// Use this for initialization
	void Start () {
		transform.localScale = Vector3.one * 0.64f;
	}
	
	// Update is called once per frame
	void Update () {
		//check magnet position
		PuzzleBase puzz = null;
		if (Singleton<ZoomObjectContainer>.instance.zoomedObject != null)
			puzz = Singleton<ZoomObjectContainer>.instance.zoomedObject.GetComponent<PuzzleBase>();
		// The puzzle is looked up through the zoom container each frame, not through the puzzle
		// field.
		if (dragStarted && puzz != null && puzz.objectId == "magnetcoinspuzzle") {
			coinPos = puzz.GetComponent<MagnetCoinsPuzzle>().rightCoin.position;
			Vector2 magnetPos = Utils.GuiToMain(transform.position);
			float distance = Vector2.Distance(magnetPos, coinPos);
			if(distance < 0.60f) {
				Destroy(puzz.GetComponent<MagnetCoinsPuzzle>().rightCoin.gameObject);
				coin.gameObject.SetActive(true);
				puzz.GetComponent<MagnetCoinsPuzzle>().onCoinFound();
				// Removes only this component, so the coin cannot be collected twice.
				Destroy(this);
			}
		}
	}

	private void OnEnable()
	{
		GetComponent<UIDragDropEventTrigger>().DragDropStart += OnDragDropStart;
		GetComponent<UIDragDropEventTrigger>().DragDropRelease += OnDragDropEnd;
	}


	/// <summary>
	/// Pairs with OnEnable so the handlers are not added twice when the object is re-enabled.
	/// </summary>
	private void OnDisable()
	{
		GetComponent<UIDragDropEventTrigger>().DragDropStart -= OnDragDropStart;
		GetComponent<UIDragDropEventTrigger>().DragDropRelease -= OnDragDropEnd;

	}

	private void OnDragDropStart()
	{
		dragStarted = true;
		transform.localScale = Vector3.one;
	}


	private void OnDragDropEnd(GameObject surface)
	{
		transform.localScale = Vector3.one * 0.64f;
		dragStarted = false;
	}

	void OnCollisionEnter2D(Collision2D coll) {
		Debug.Log(coll.gameObject.name);
	}
}
