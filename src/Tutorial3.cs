/*
 * Runs a scripted tutorial around a safe puzzle. It reacts to scene and inventory events: the
 * paper and box being applied, objects zoomed or closed through ZoomObjectContainer, the PassLock
 * finishing, and the "tutorialbutton" item being dragged. In response it moves highlight
 * particles, raises or lowers sprite sorting order, toggles colliders, shows localized texts and
 * logs analytics events. Awake hooks up scene objects; Start waits one second, then hooks up the
 * popup and pause events and fetches the message bubble. The canDecode flag and whether
 * "tutorialbutton" is in the inventory choose which step a handler plays.
 */
using UnityEngine;
using System.Collections;

public class Tutorial3 : MonoBehaviour
{
	public BlinkObject box;
	public GameObject paper;

	/// <summary>
	/// Sorting order for the highlighted sprite; the sprite being pushed back gets activeOrder-2.
	/// </summary>
	public int activeOrder;
	/// <summary>
	/// Z depth given to whichever object is highlighted.
	/// </summary>
	public int activeZ;
	
	public GameObject touchParticle;
	public GameObject guiTouchParticle;
	/// <summary>
	/// Starts as a prefab reference; startTutorial replaces it with an instance under the GUI
	/// camera, and all later code acts on that instance.
	/// </summary>
	public GameObject hand;
	
	public GameObject girlWindowPref;
	public GameObject safe;
	public GameObject checkListPref;
	
	private CharacterController character;
	
	private Vector3 target;
	private GameObject girlWindow;
	
	TutorialTexts texts;
	int textCount;
	UILabel text;
	
	GameObject puzzle;
	CheckList checkList;
	
	/// <summary>
	/// Set to false once the missing button is applied, which ends the looping hand tween.
	/// </summary>
	bool canMove;
	/// <summary>
	/// Set to true by onBtnApplied; from then on the zoom and close handlers play the decoding step
	/// first.
	/// </summary>
	bool canDecode;
	/// <summary>
	/// Hand visibility saved when the game is paused, so resuming restores it.
	/// </summary>
	bool handBeforePouse;
	
	GameObject player;
	
	BubbleWindow bubble;
	
	void Awake()
	{
		
		textCount = 0;
		
		canMove = true;
		texts = Resources.Load<TutorialTexts>("Data/TutorialTexts");
		
		// Every handler hooked here uses bubble, which is only assigned at the end of Start.
		box.GetComponent<AddToInventoryLogic>().OnApply += onBoxApplied;
		paper.GetComponent<AddToInventoryLogic>().OnApply += onPaperAdded;
		Singleton<ZoomObjectContainer>.instance.OnObjectZoomed += onObjZoomed;
		Singleton<ZoomObjectContainer>.instance.OnObjectDestroyed += onObjDestroyed;
		player = GameObject.Find ("Player");
	}
	
	// Use this for initialization
	IEnumerator Start ()
	{		
		// Delays the popup and pause subscriptions by one second after the scene starts.
		yield return new WaitForSeconds(1);
		FindObjectOfType<TaskPopup>().OnPopupClosed += onTaskPopupClosed;
		FindObjectOfType<HudController>().pausePopup.OnPouseButtonClick += OnPouseButtonClick;
		bubble = player.GetComponent<CharacterController>().messageBubble;
	}
	
	/// <summary>
	/// When paused, the hand is remembered and hidden; when resumed, it gets the saved state back.
	/// A hand that was hidden before the pause stays hidden.
	/// </summary>
	void OnPouseButtonClick(bool poused) {
		if(poused) {
			handBeforePouse = hand.activeSelf;
			hand.SetActive(false);
		} else {
			hand.SetActive(handBeforePouse);
		}
	}
	
	void onTaskPopupClosed()
	{
		Invoke("startTutorial", 0.7f);
	}
	
	void startTutorial()
	{
		GA.API.Design.NewEvent("Tutorial:Tutorial3:begin");
		paper.GetComponent<SpriteRenderer>().sortingOrder = activeOrder;
		paper.transform.position = new Vector3(paper.transform.position.x, paper.transform.position.y, activeZ);
		touchParticle.SetActive(true);
		touchParticle.transform.position = paper.transform.position;
		// Swaps the prefab reference for a GUI child instance, so hand now points at the copy.
		hand = NGUITools.AddChild(NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUI")).gameObject,
	    						 hand);
		// Every showTextNow call in this class passes the same duration, 100000.
		bubble.showTextNow(Localization.Get("Tutorial3_begin"), 100000);
		// AddChild places the new child at its parent's origin, so the prefab's local position is
		// saved here and applied afterwards.
		Vector3 windowPos = girlWindowPref.transform.localPosition;
		girlWindow = NGUITools.AddChild(NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUI")).gameObject,
	    								girlWindowPref);
		girlWindow.transform.localPosition = windowPos;
		
		text = girlWindow.GetComponentInChildren<UILabel>();
	}
	
	/// <summary>
	/// After the box is applied, the highlight moves to the safe. The box is pushed back and can no
	/// longer be clicked, and the safe becomes clickable.
	/// </summary>
	void onBoxApplied(InteractiveObjectLogic obj)
	{
		GA.API.Design.NewEvent("Tutorial:Tutorial3:06");
				
		touchParticle.SetActive(true);
		touchParticle.transform.position = safe.transform.position;
		bubble.showTextNow(Localization.Get("Tutorial3_05"), 100000);
		
		box.GetComponent<SpriteRenderer>().sortingOrder = activeOrder-2;
		box.collider2D.enabled = false;
		
		safe.GetComponent<SpriteRenderer>().sortingOrder = activeOrder;
		safe.collider2D.enabled = true;
	}
	
	/// <summary>
	/// Runs when a zoomed object is closed. Branches are checked in order: decoding step, a closed
	/// non-puzzle object, a puzzle closed without the button item (which sends the player to the
	/// box), and otherwise a return to the safe.
	/// </summary>
	void onObjDestroyed(GameObject obj)	
	{
		if(guiTouchParticle == null) return;
		guiTouchParticle.SetActive(false);
		girlWindow.SetActive(false);
		
		if(canDecode)
		{
			touchParticle.SetActive(true);
			bubble.showTextNow(Localization.Get("Tutorial3_07"), 100000);
			guiTouchParticle.SetActive(false);
			safe.GetComponent<SpriteRenderer>().sortingOrder = activeOrder;
			safe.transform.position = new Vector3(safe.transform.position.x, safe.transform.position.y, activeZ);
			box.GetComponent<SpriteRenderer>().sortingOrder = activeOrder-2;
			box.collider2D.enabled = false;
			touchParticle.SetActive(true);
			touchParticle.transform.position = safe.transform.position;
		}
		else if(obj.GetComponent<PuzzleBase>() == null)
		{
			GA.API.Design.NewEvent("Tutorial:Tutorial3:03");
			guiTouchParticle.SetActive(false);
			bubble.showTextNow(Localization.Get("Tutorial3_02"), 100000);
			safe.GetComponent<SpriteRenderer>().sortingOrder = activeOrder;
			safe.transform.position = new Vector3(safe.transform.position.x, safe.transform.position.y, activeZ);
			touchParticle.SetActive(true);
			touchParticle.transform.position = safe.transform.position;
		}
		else if(Singleton<Inventory>.instance.getItemById("tutorialbutton") == null)
		{
			GA.API.Design.NewEvent("Tutorial:Tutorial3:05");
			bubble.showTextNow(Localization.Get("Tutorial3_04"), 100000);
			safe.GetComponent<SpriteRenderer>().sortingOrder = activeOrder-2;
			safe.collider2D.enabled = false;
			
			box.GetComponent<SpriteRenderer>().sortingOrder = activeOrder;
			box.transform.position = new Vector3(box.transform.position.x, box.transform.position.y, activeZ);
			touchParticle.SetActive(true);
			touchParticle.transform.position = box.transform.position;
		}
		else
		{
			guiTouchParticle.SetActive(false);
			safe.GetComponent<SpriteRenderer>().sortingOrder = activeOrder;
			safe.transform.position = new Vector3(safe.transform.position.x, safe.transform.position.y, activeZ);
			box.GetComponent<SpriteRenderer>().sortingOrder = activeOrder-2;
			box.collider2D.enabled = false;
			touchParticle.SetActive(true);
			touchParticle.transform.position = safe.transform.position;
		}
	}
		
	/// <summary>
	/// Runs when an object is zoomed. It clears the scene highlight, then either guides the player
	/// to the close button (non-puzzle) or starts the matching puzzle step.
	/// </summary>
	void onObjZoomed(GameObject obj)	
	{
		touchParticle.SetActive(false);		
		
		HudController hud = FindObjectOfType<HudController>();
		
		if(obj.GetComponent<PuzzleBase>() == null)
		{
			// In the decoding step the close button works again and no GUI hint is shown.
			if(canDecode)
			{
				guiTouchParticle.SetActive(false);
				hud.closeZoomedBtn.collider.enabled = true;
			}
			else
			{
				GA.API.Design.NewEvent("Tutorial:Tutorial3:02");
				bubble.showTextNow(Localization.Get("Tutorial3_02"), 100000);
				if(hud != null)
				{
					guiTouchParticle.SetActive(true);
					guiTouchParticle.transform.position = hud.closeZoomedBtn.transform.position;
				}
			}
		}
		else
		{
			puzzle = obj;
			// While the puzzle is open, the paper item cannot be clicked unless the decoding
			// branch below turns it back on.
			Singleton<Inventory>.instance.getItemById("paperwithcode").collider.enabled = false;
			puzzle.GetComponent<PassLock>().OnComplete+=onPuzzleComplete;
			
			if(canDecode)
			{
				bubble.showTextNow(Localization.Get("Tutorial3_07"), 100000);
				girlWindow.SetActive(true);
				text = girlWindow.GetComponentInChildren<UILabel>();
				text.text = Localization.Get("Tutorial3_07");
				text.GetComponent<TweenScale>().ResetToBeginning();
				text.GetComponent<TweenScale>().PlayForward();
				// During decoding the close button is blocked, so the player stays in the puzzle
				// until it is solved.
				hud.closeZoomedBtn.collider.enabled = false;
				Singleton<Inventory>.instance.getItemById("paperwithcode").collider.enabled = true;
				guiTouchParticle.SetActive(false);
				return;
			}
			
			
			// This branch runs only while the puzzle still has a child named missingBtn.
			if(puzzle.transform.FindChild("missingBtn") != null)
			{
				puzzle.transform.FindChild("missingBtn").GetComponent<DestroyOnApply>().OnApply += onBtnApplied;
				if(Singleton<Inventory>.instance.getItemById("tutorialbutton") == null)
				{
					GA.API.Design.NewEvent("Tutorial:Tutorial3:04");
					bubble.showTextNow(Localization.Get("Tutorial3_03"), 100000);
					girlWindow.SetActive(true);
					text = girlWindow.GetComponentInChildren<UILabel>();
					text.text = Localization.Get("Tutorial3_03");
					text.GetComponent<TweenScale>().ResetToBeginning();
					text.GetComponent<TweenScale>().PlayForward();
					guiTouchParticle.SetActive(true);
					guiTouchParticle.transform.position = hud.closeZoomedBtn.transform.position;
				}
				else
				{
					GA.API.Design.NewEvent("Tutorial:Tutorial3:07");
					bubble.showTextNow(Localization.Get("Tutorial3_06"), 100000);
					girlWindow.SetActive(true);
					text = girlWindow.GetComponentInChildren<UILabel>();
					text.text = Localization.Get("Tutorial3_06");
					text.GetComponent<TweenScale>().ResetToBeginning();
					text.GetComponent<TweenScale>().PlayForward();
					// The button item's collider is turned off, the hand starts at 0.7 s, and the
					// collider comes back at 0.8 s.
					Singleton<Inventory>.instance.getItemById("tutorialbutton").collider.enabled = false;
					Invoke ("moveHand", 0.7f);
					Invoke ("enableCol", 0.8f);
					Singleton<Inventory>.instance.getItemById("paperwithcode").collider.enabled = false;
					hud.closeZoomedBtn.collider.enabled = false;
					// Dragging the item hides the hand; releasing it restarts the hand 0.5 s
					// later.
					Singleton<Inventory>.instance.getItemById("tutorialbutton").GetComponent<UIDragDropEventTrigger>().DragDropStart += onItemDragStart;
					Singleton<Inventory>.instance.getItemById("tutorialbutton").GetComponent<UIDragDropEventTrigger>().DragDropRelease += onDragEnd;
				}	
			}
			else
			{
				bubble.showTextNow(Localization.Get("Tutorial3_05"), 100000);
			}
		}
	}
	
	void enableCol()
	{
		Singleton<Inventory>.instance.getItemById("tutorialbutton").collider.enabled = true;
	}
	
	/// <summary>
	/// Ends the tutorial by hiding the hand and the scene highlight.
	/// </summary>
	void onPuzzleComplete()
	{
		GA.API.Design.NewEvent("Tutorial:Tutorial3:end");
		bubble.showTextNow(Localization.Get("Tutorial3_end"), 100000);
		hand.SetActive(false);
		touchParticle.SetActive(false);
	}
	
	/// <summary>
	/// canMove false stops the hand loop at its next step; canDecode true switches the zoom and
	/// close handlers to decoding.
	/// </summary>
	void onBtnApplied(InteractiveObjectLogic obj)
	{
		GA.API.Design.NewEvent("Tutorial:Tutorial3:08");
		canMove = false;
		canDecode = true;
		Singleton<Inventory>.instance.getItemById("paperwithcode").collider.enabled = true;
		
		girlWindow.SetActive(true);
		text = girlWindow.GetComponentInChildren<UILabel>();
		text.text = Localization.Get("Tutorial3_07");
		text.GetComponent<TweenScale>().ResetToBeginning();
		text.GetComponent<TweenScale>().PlayForward();
	}
	
	void onItemDragStart()
	{
		CoolestTween.stopTweens(hand.transform);
		hand.SetActive(false);
	}
	
	void onDragEnd(GameObject obj)
	{
		Invoke("moveHand", 0.5f);
	}
	
	/// <summary>
	/// Places the hand on the inventory button. It then tweens the hand over 0.9 s, after a 0.5 s
	/// delay, to missingBtn, whose world position Utils.MainToGui converts to GUI space.
	/// </summary>
	void moveHand()
	{
		if(!canMove) return;
		
		hand.SetActive(true);
		hand.transform.position = Singleton<Inventory>.instance.getItemById("tutorialbutton").transform.position;
		target = Utils.MainToGui(puzzle.transform.FindChild("missingBtn").position);
		CoolestTween.moveTo(hand.transform, target, 0.9f, new CTweenConfig().setTweenType(CTweenType.Once).setCompleteCallback(HandleHandleActioncallback).setDelay(0.5f));
	}
	
	/// <summary>
	/// Sends the hand back to the button and tweens it to the same target again. This loops until
	/// canMove is false or a drag stops the tweens.
	/// </summary>
	void HandleHandleActioncallback()
	{
		if(!canMove) return;
		
		hand.transform.position = Singleton<Inventory>.instance.getItemById("tutorialbutton").transform.position;
		CoolestTween.moveTo(hand.transform, target, 0.9f, new CTweenConfig().setTweenType(CTweenType.Once).setCompleteCallback(HandleHandleActioncallback).setDelay(0.5f));
	}
	
	void EnableWindow()
	{
		girlWindow.SetActive(true);
	}
	
	/// <summary>
	/// Once the paper is in the inventory, its item cannot be clicked until setGuiTouch runs 0.6 s
	/// later.
	/// </summary>
	void onPaperAdded(InteractiveObjectLogic obj)
	{
		GA.API.Design.NewEvent("Tutorial:Tutorial3:01");
		bubble.showTextNow(Localization.Get("Tutorial3_01"), 100000);
		Singleton<Inventory>.instance.getItemById("paperwithcode").collider.enabled = false;
		touchParticle.SetActive(false);
		Invoke ("setGuiTouch", 0.6f);
	}
	
	/// <summary>
	/// Moves the GUI highlight onto the paper item and makes it clickable again.
	/// </summary>
	void setGuiTouch()
	{
		guiTouchParticle.SetActive(true);
		guiTouchParticle.transform.position = Singleton<Inventory>.instance.getItemById("paperwithcode").transform.position;
		Singleton<Inventory>.instance.getItemById("paperwithcode").collider.enabled = true;
				
	}
}
