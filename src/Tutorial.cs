using UnityEngine;
using System.Collections;

/// <summary>
/// Runs a scripted opening. The character is frozen while greeting lines are queued, the box
/// blinks, and then movement returns until an item event ends the wait. More lines and a
/// drag-example picture follow. The event handlers only clear waitForEvent, which
/// waitForEndOffEvent polls, and subscriptions follow enable and disable.
/// </summary>
public class Tutorial : MonoBehaviour {

	public BlinkObject box;
	public ChangeSprite candle;

	public Sprite dragExample;

	private CharacterController character;
	private MessageBubble msgBubble;

	private bool waitForEvent;

	void Awake()
	{
		character = FindObjectOfType<CharacterController>();
		msgBubble = character.GetComponent<MessageBubble>();
	}

	IEnumerator Start () {

		character.canMove = false;
		msgBubble.ShowText("Hello stranger", 2);
		msgBubble.ShowText("Can you help\nme to open\nthat door?", 3);
		msgBubble.ShowText("Maybe the KEY\nis in that BOX", 3);
		msgBubble.ShowText("TAP on it\nto find out", 2);

		yield return new WaitForSeconds(5);
		// The box starts blinking five seconds in, and movement is unlocked five seconds after
		// that.
		box.blink(10);

		yield return new WaitForSeconds(5);
		character.canMove = true;

		yield return StartCoroutine(waitForEndOffEvent());

		character.canMove = false;
		msgBubble.ShowText("YES!\nhere it is", 2);
		msgBubble.ShowText("Lets open\nthat door", 2);
		msgBubble.ShowText("Try to\nDrag and Drop\nit on the lock", 3);

		yield return new WaitForSeconds(7);
		PicturePopup.current.show(dragExample);

		character.canMove = true;
	}
	
	IEnumerator waitForEndOffEvent()
	{
		waitForEvent = true;
		// The loop yields one frame at a time until a handler clears the flag. Collecting matches,
		// icekey or finalkey, or using matches, all end it.
		while(waitForEvent)
		{
			yield return null;
		}
		waitForEvent = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{
		GameEvents.onItemCollected += OnItemCollected;
		GameEvents.onItemUsed += OnItemUsed;
	}

	void OnDisable()
	{
		GameEvents.onItemCollected -= OnItemCollected;
		GameEvents.onItemUsed -= OnItemUsed;
	}

	void OnItemCollected(string objId)
	{
		if(objId == "matches")
		{
			waitForEvent = false;
		} else if(objId == "icekey")
		{
			waitForEvent = false;
		} else if(objId == "finalkey")
		{
			waitForEvent = false;
		}
	}

	void OnItemUsed(string objId, ItemUsedType useType)
	{
		if(objId == "matches")
		{
			waitForEvent = false;
		
		}
	}
}
