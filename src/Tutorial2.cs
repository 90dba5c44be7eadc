/*
 * Drives the second tutorial. It starts 0.7 seconds after the task popup closes and highlights the
 * box first. Applying the box moves the highlight to the can, and applying the can hooks drag
 * events on both the tin and the can opener. A GUI hand then loops from the can opener to the tin.
 * Any drag hides the hand and any release brings it back after half a second, until using the tin
 * ends the tutorial.
 */
using UnityEngine;
using System.Collections;

public class Tutorial2 : MonoBehaviour 
{
	public GameObject box;
	public GameObject can;
	public int activeOrder;
	public int activeZ;
	
	public GameObject touchParticle;
	public GameObject hand;
	public GameObject girlWindowPref;
	public GameObject checkListPref;
	private TutorialTexts texts;
	
	private CharacterController character;
	private MessageBubble msgBubble;
	private int textCount;
	private Vector3 target;
	private bool canMove;
	private CheckList checkList;
	private bool handBeforePouse;
	private GameObject player;
	private BubbleWindow bubble;
	
	private string currentEvent;

	void Awake()
	{
		textCount = 0;
		canMove = true;
		// Both apply handlers are hooked in Awake, so taps during Start's delay are still caught.
		box.GetComponent<AddToInventoryLogic>().OnApply += onBoxApplied;
		can.GetComponent<AddToInventoryLogic>().OnApply += onCanApplied;
		
		texts = Resources.Load<TutorialTexts>("Data/TutorialTexts");
		player = GameObject.Find("Player");
	}

	void onTaskPopupClosed(){
		Invoke("startTutorial", 0.7f);
	}

	IEnumerator Start()
	{
		
		yield return new WaitForSeconds(1);
		// These hooks are added only after the one-second wait, so a popup that closes earlier
		// won't start the tutorial.
		FindObjectOfType<TaskPopup>().OnPopupClosed += onTaskPopupClosed;

		FindObjectOfType<HudController>().pausePopup.OnPouseButtonClick += OnPouseButtonClick;
		
		bubble = player.GetComponent<CharacterController>().messageBubble;

		
	}

	void startTutorial()
	{
		GA.API.Design.NewEvent("Tutorial:Tutorial2:begin");
		box.GetComponent<SpriteRenderer>().sortingOrder = activeOrder;
		box.transform.position = new Vector3 (box.transform.position.x, box.transform.position.y, activeZ);
		touchParticle.SetActive(true);
		touchParticle.transform.position = box.transform.position;
		
		hand = NGUITools.AddChild(NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUI")).gameObject, hand);

		// The large duration keeps each step's text up across the whole step.
		bubble.showTextNow(Localization.Get("Tutorial2_begin"), 100000);

	}
	
	void OnPouseButtonClick(bool poused)
	{
		if(poused)
		{
			handBeforePouse = hand.activeSelf;
			hand.SetActive(false);
			
		}else
		{
			hand.SetActive(handBeforePouse);
		}
	}

	private void onBoxApplied(InteractiveObjectLogic obj)
	{
		GA.API.Design.NewEvent("Tutorial:Tutorial2:01");
		box.GetComponent<SpriteRenderer>().sortingOrder = activeOrder -1;
		box.collider2D.enabled = false;
		
		// The can opener stays undraggable until the can is applied, which forces the box-then-can
		// order.
		Inventory.instance.getItemById("canopener").collider.enabled = false;

		
		bubble.showTextNow(Localization.Get("Tutorial2_01"), 100000);

		
		can.GetComponent<SpriteRenderer>().sortingOrder = activeOrder;
		can.transform.position = new Vector3 (can.transform.position.x, can.transform.position.y, activeZ);
		// The particle stays active and follows the highlight from the box to the can.
		touchParticle.transform.position = can.transform.position;
	}
	
	private void onCanApplied(InteractiveObjectLogic obj)
	{
		GA.API.Design.NewEvent("Tutorial:Tutorial2:02");
		can.GetComponent<SpriteRenderer>().sortingOrder = activeOrder -1;
		can.collider2D.enabled = false;
		touchParticle.SetActive(false);
		
		bubble.showTextNow(Localization.Get("Tutorial2_02"), 100000);

		Inventory.instance.getItemById("canopener").collider.enabled = true;

		// Drags of either the tin or the can opener hide the hint, and a release of either
		// schedules it again.
		Inventory.instance.getItemById("tin").GetComponent<UIDragDropEventTrigger>().DragDropStart += onItemDragStart;
		Inventory.instance.getItemById("tin").GetComponent<UIDragDropEventTrigger>().DragDropRelease += onDragEnd;


		Inventory.instance.getItemById("canopener").GetComponent<UIDragDropEventTrigger>().DragDropStart += onItemDragStart;
		Inventory.instance.getItemById("canopener").GetComponent<UIDragDropEventTrigger>().DragDropRelease += onDragEnd;

		// This subscription starts only here and is removed in OnDisable.
		GameEvents.onItemUsed += onItemUsed;

		Invoke("moveHand", 0.5f);

	}

	void OnDisable()
	{
		GameEvents.onItemUsed -= onItemUsed;
	}

	private void onDragEnd(GameObject obj)
	{
		Invoke("moveHand", 0.5f);
	}
	
	private void onItemUsed(string obj, ItemUsedType useType)
	{
		// Only using the tin ends the tutorial; other item uses are ignored.
		if(obj != "tin")
			return ;
		GA.API.Design.NewEvent("Tutorial:Tutorial2:end");
		CoolestTween.stopAll();
		hand.SetActive(false);
		// Clearing canMove stops future moveHand calls. HandleHandleActioncallback does not check
		// it, so the loop ends through stopAll here.
		canMove = false;

		bubble.showTextNow(Localization.Get("Tutorial2_end"), 100000);
	}

	private void onItemDragStart()
	{
		CoolestTween.stopAll();
		hand.SetActive(false);
	}

	void moveHand()
	{
		if(!canMove)
			return ;
		hand.SetActive(true);
		hand.transform.position = Inventory.instance.getItemById("canopener").transform.position;

		// The target is the tin's inventory slot, so the hand moves between two inventory items
		// without any space conversion.
		target  = Inventory.instance.getItemById ("tin").transform.position;

		CoolestTween.moveTo(hand.transform, target, 0.9f, new CTweenConfig().setTweenType(CTweenType.Once).setCompleteCallback(HandleHandleActioncallback).setDelay(0.5f));
	}

	void HandleHandleActioncallback()
	{
		hand.transform.position = Inventory.instance.getItemById("canopener").transform.position;
		// The hand resets to the can opener, and each completed tween starts another one after a
		// 0.5 delay.
		CoolestTween.moveTo(hand.transform, target, 0.9f, new CTweenConfig().setTweenType(CTweenType.Once).setCompleteCallback(HandleHandleActioncallback).setDelay(0.5f));
	}
}
