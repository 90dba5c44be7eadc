/*
 * Drives the first tutorial in two steps. First it highlights the box; applying the box adds the
 * matches and moves the highlight to the candle. A GUI hand then repeatedly tweens from the
 * matches slot to the candle until the matches are dropped there. Applying the candle ends the
 * hints. Drag events on the matches control when the candle can be tapped and when the hint
 * restarts. Pausing hides the hand and unpausing restores its previous visibility.
 */
using UnityEngine;
using System.Collections;

public class Tutorial1 : MonoBehaviour 
{
	public BlinkObject box;
	public BlinkObject candle;
	public int activeOrder;
	public int activeZ;

	public GameObject touchParticle;
	public GameObject hand;
	public GameObject girlWindowPref;
	public GameObject profWindowPref;
	public GameObject checkListPref;
	public GameObject nextTextTap;
	private TutorialTexts texts;
	private int textCount;
	private CharacterController character;
	private MessageBubble msgBubble;
	private string currentEvent;
	private bool candleApplied;
	private int tapCount = 1;
	private Vector3 target;
	private GameObject profWindow;
	private CheckList checkList;
	private GameObject player;
	private BubbleWindow bubble;
	private bool handBeforePouse;

	void Awake()
	{
		textCount = 0;
		// The handlers are hooked in Awake, before Start's one-second delay, so taps during that
		// delay are still caught.
		box.GetComponent<AddToInventoryLogic>().OnApply += onBoxApplied;
		candle.GetComponent<ChangeSprite>().OnApply += onCandleApplied;

		texts = Resources.Load<TutorialTexts>("Data/TutorialTexts");
		player = GameObject.Find("Player");
	}

	IEnumerator Start () 
	{
		FindObjectOfType<HudController>().pausePopup.OnPouseButtonClick += OnPouseButtonClick;

		yield return new WaitForSeconds(1);

		// bubble must be set before startTutorial, which writes to it.
		bubble = player.GetComponent<CharacterController>().messageBubble;
		startTutorial();
	}

	void OnPouseButtonClick(bool poused)
	{
		if(poused)
		{
			// The hand's visibility is saved so unpausing restores it rather than always showing
			// it.
			handBeforePouse = hand.activeSelf;
			hand.SetActive(false);
			
		}else
		{
			hand.SetActive(handBeforePouse);
		}
	}

	public void onNextTextTouched(InteractiveObjectLogic obj)
	{
	}


	void startTutorial()
	{
		GA.API.Design.NewEvent("Tutorial:Tutorial1:begin");
		bubble.showTextNow(Localization.Get("Tutorial1_begin"), 100000);
		// The box is raised to activeOrder and activeZ to stand out. onBoxApplied later drops it
		// to activeOrder - 1.
		box.spriteRenderer.sortingOrder = activeOrder;
		box.transform.position = new Vector3 (box.transform.position.x, box.transform.position.y, activeZ);
		touchParticle.SetActive(true);
		touchParticle.transform.position = box.transform.position;
		
		// hand now refers to the instance parented under the GUI camera, not the prefab, and every
		// later call uses that instance.
		hand = NGUITools.AddChild(NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUI")).gameObject, hand);

	}

	void onTaskPopupClosed(){
		startTutorial();
	}

	private void onCandleApplied(InteractiveObjectLogic obj)
	{
		GA.API.Design.NewEvent("Tutorial:Tutorial1:end");
		hand.SetActive(false);
		candle.collider2D.enabled = false;
		candleApplied = true;
		bubble.showTextNow(Localization.Get("Tutorial1_end"), 100000);
	}

	private void onBoxApplied(InteractiveObjectLogic obj)
	{
		GA.API.Design.NewEvent("Tutorial:Tutorial1:01");
		touchParticle.SetActive(false);

		box.spriteRenderer.sortingOrder = activeOrder -1;
		box.collider2D.enabled = false;

		// The matches can't be dragged until moveHand starts the hint and re-enables this
		// collider.
		Inventory.instance.getItemById("tutorialmatches").collider.enabled = false;

		Inventory.instance.getItemById("tutorialmatches").GetComponent<UIDragDropEventTrigger>().DragDropStart += onItemDragStart;
		Inventory.instance.getItemById("tutorialmatches").GetComponent<UIDragDropEventTrigger>().DragDropMove += onItemMove;
		Inventory.instance.getItemById("tutorialmatches").GetComponent<UIDragDropEventTrigger>().DragDropRelease += onItemDragEnd;


		candle.spriteRenderer.sortingOrder = activeOrder;
		candle.transform.position = new Vector3 (candle.transform.position.x, candle.transform.position.y, activeZ);
		
		Invoke("moveHand", 1);
		bubble.showTextNow(Localization.Get("Tutorial1_01"), 100000);

	}

	private void onItemMove(Vector3 obj)
	{

	}

	private void onItemDragEnd(GameObject obj)
	{
		// If the drop did not leave the matches as the character's active object, the candle is
		// locked again and the hint restarts after one second.
		if(CharacterController.instance.activeObject != "tutorialmatches")
		{
			Invoke("moveHand", 1);
			candle.collider2D.enabled = false;
		}
	}
	
	private void onItemDragStart()
	{
		hand.SetActive(false);
		CoolestTween.stopAll();
		// The candle is only tappable while the matches are being dragged, so dropping on it is
		// the only way to apply it.
		candle.collider2D.enabled = true;
	}

	void moveHand()
	{
		// Once the candle is applied, a pending Invoke won't bring the hand back.
		if(candleApplied)
			return;
		hand.SetActive(true);
		
		hand.transform.position = Inventory.instance.getItemById("tutorialmatches").transform.position;
		// The candle's world position is converted to GUI space because the hand lives under the
		// GUI camera.
		target = Utils.MainToGui (candle.transform.position);
		CoolestTween.moveTo(hand.transform, target, 0.9f, new CTweenConfig().setTweenType(CTweenType.Once).setCompleteCallback(HandleHandleActioncallback).setDelay(0.5f));
		Inventory.instance.getItemById("tutorialmatches").collider.enabled = true;
	}

	/// <summary>
	/// Each time the tween completes, the hand resets to the matches slot and tweens again after a
	/// 0.5 delay. This repeats until candleApplied is set or CoolestTween.stopAll cancels it.
	/// </summary>
	void HandleHandleActioncallback()
	{
		if(candleApplied)
			return;
		hand.transform.position = Inventory.instance.getItemById("tutorialmatches").transform.position;
		CoolestTween.moveTo(hand.transform, target, 0.9f, new CTweenConfig().setTweenType(CTweenType.Once).setCompleteCallback(HandleHandleActioncallback).setDelay(0.5f));
	}

	IEnumerator waitForEndOffEvent(string targetEvent = null)
	{
		// The wait clears currentEvent first so an earlier event can't end it at once. With
		// targetEvent null, any event ends the wait; otherwise only a matching one does.
		currentEvent = null;
		while(currentEvent == null ||
		      (targetEvent != null && currentEvent != targetEvent)
			)
		{
			yield return null;
		}
		currentEvent = null;
	}

	void endTutorial()
	{
		hand.SetActive(false);
		touchParticle.SetActive(false);
	}
}
