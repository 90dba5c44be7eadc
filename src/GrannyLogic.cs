using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Visitor flow: walks in, asks on tap for itemsMustGet through the task bar, takes each applied
/// item, then hands over itemsToGive one at a time and walks to exitPoint, where it destroys
/// itself.
/// </summary>
public class GrannyLogic : MonoBehaviour {
	public string[] itemsToGive;
	public Sprite dialogSprite;
	public Transform exitPoint;
	public CTweenPosition inventoryTweenItem;
	public ApplyTrigger tapTrigger;
	public BubbleWindow bubblePref;
	[Multiline]
	public string[] defaultMessages = null;

	public List<string> itemsMustGet = new List<string>();

	/// <summary>
	/// Filled in itemsToGive order. The head is only peeked when its tween starts and is dequeued
	/// once that tween completes.
	/// </summary>
	private Queue<string> itemsToGiveQueue = new Queue<string>();
	private TaskBar taskBar;
	private BubbleWindow bubble;
	private Animator animator;

	void Awake() {
		animator = transform.GetChild(0).GetComponent<Animator>();
	}

	void Start() {
		foreach (var item in itemsToGive) {
			itemsToGiveQueue.Enqueue(item);
		}
		var cam = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUI"));
		// The bubble lives under the GUI camera rather than this object; Target makes it follow
		// the character.
		bubble = NGUITools.AddChild(cam.gameObject, bubblePref.gameObject).GetComponent<BubbleWindow>();
		bubble.Target = transform;
		tapTrigger.OnApply += showMessage;
		// Random chatter stays off until the first tap in TappedOnGranny.
		tapTrigger.enabled = false;
	}

	public void showInfoPopup() {
		PicturePopup.current.show(dialogSprite);
		taskBar = TaskBarManager.instance.AddTask(null);
		taskBar.info = Localization.Get("Knock Knock");
	}

	public void DoorOpenned() {
		GetComponent<WalkBehaviour>().walk();
		animator.SetBool("isWalking", true);
		GetComponent<WalkBehaviour>().OnWalkComplete += OnWalkComplete;
	}

	void OnWalkComplete() {
		animator.SetBool("isWalking", false);
		GetComponent<ApplyTrigger>().enabled = true;
		GetComponent<ApplyTrigger>().OnApply += TappedOnGranny;
		bubble.showText(Localization.Get("CanYouHelpMe"), 10000);
		gameObject.GetComponent<BlinkObject>().blink(12);
	}

	void showMessage(InteractiveObjectLogic obj) {
		if (defaultMessages.Length > 0) {
			bubble.showTextNow(Localization.Get(defaultMessages[Random.Range(0, defaultMessages.Length)]), 2f);
		}
	}

	void TappedOnGranny(InteractiveObjectLogic obj) {
		obj.OnApply -= TappedOnGranny;
		// Reuses the task created by showInfoPopup when there is one, so only one task bar exists.
		if (taskBar == null) {
			taskBar = TaskBarManager.instance.AddTask(null);
		}
		taskBar.info = Localization.Get("HelpGranny");
		taskBar.AddItemRange(itemsMustGet);

		tapTrigger.enabled = true;
		bubble.showTextNow(Localization.Get("LookForThisItems"), 3f);
		var logics = gameObject.GetComponents<ApplyTrigger>();

		// Every trigger except the "Player" one accepts an item; each accepted item is removed
		// from the task list by its interactWith name.
		foreach (var logic in logics) {
			if (logic.interactWith != "Player") {
				logic.enabled = true;
				logic.OnApply += OnItemApply;
			}
		}
	}

	public void OnGrannyExit() {
		Destroy(gameObject);
	}

	void OnItemApply(InteractiveObjectLogic item) {
		taskBar.RemoveItem(item.interactWith);
		if (taskBar.checkComplete()) {
			if (itemsToGiveQueue.Count > 0) {
				giveItemWithTween(itemsToGiveQueue.Peek());
			} else {
				goBack();
			}
			// Once all items are delivered, tapping no longer shows random messages.
			Destroy(tapTrigger);
		}
	}

	void Update() {
#if UNITY_EDITOR
		if (Input.GetKeyDown(KeyCode.T)) {
			giveItemWithTween(itemsToGiveQueue.Peek());
		}
#endif
	}

	void goBack() {
		bubble.showTextNow(Localization.Get("ThankYou"), 1.5f);
		taskBar.destroy(1f);
		var walkBeh = GetComponent<WalkBehaviour>();
		walkBeh.destination = exitPoint;
		// Unhooks the greeting handler so reaching the exit destroys the object instead of
		// greeting again.
		walkBeh.OnWalkComplete -= OnWalkComplete;
		walkBeh.OnWalkComplete += OnGrannyExit;
		GetComponent<WalkBehaviour>().walk();
		animator.SetBool("isWalking", true);
	}

	/// <summary>
	/// Called by name through the tween's completeAction string, so renaming it breaks the chain.
	/// Each call stores the head item and starts the next item or the exit.
	/// </summary>
	public void itemTweenComplete() {
		Inventory.instance.addToInventory(itemsToGiveQueue.Dequeue(), null, false);
		if (itemsToGiveQueue.Count > 0) {
			giveItemWithTween(itemsToGiveQueue.Peek());
		} else {
			goBack();
		}
	}

	void giveItemWithTween(string itemId) {
		PlayroomAchievements.instance.UnlockAchievement("YOUR_SENIOR_ACHIEVEMENT_ID");
		// The prefab under Resources/Inventory/<itemId> must carry a UI2DSprite; its size and
		// sprite are copied onto the flying tween.
		var itemPrefab = Resources.Load<GameObject>("Inventory/" + itemId);
		var cam = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUI"));
		var tween = NGUITools.AddChild(cam.gameObject, inventoryTweenItem.gameObject).GetComponent<CTweenPosition>();
		// The start point is converted from world space into GUI space because the tween is a GUI
		// child.
		tween.transform.position = Utils.MainToGui(transform.position);
		tween.toPosition = GameObject.Find("ItemGivePoint").transform.position;
		tween.completeHandler = this;
		tween.completeAction = "itemTweenComplete";
		var itemPrefabSprite = itemPrefab.GetComponent<UI2DSprite>();
		var tweenSprite = tween.GetComponent<UI2DSprite>();
		tweenSprite.width = itemPrefabSprite.width;
		tweenSprite.height = itemPrefabSprite.height;
		tweenSprite.sprite2D = itemPrefabSprite.sprite2D;
		tween.playForward();
	}
}
