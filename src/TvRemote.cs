/*
 * Mimics entering a channel on a remote. Each button press appends its value to a buffer sized by
 * target, shows it on channelText and flashes the sprite switcher. The puzzle completes when the
 * buffer spells target while the TV has signal. Timed coroutines settle a one-digit entry after
 * two seconds and hide the channel text a second after it is shown. No state is saved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TvRemote : PuzzleBase {
	public ColorSafeButton[] buttons;
	public SpriteSwitcher spriteSwitcher;
	public TextMesh noSignalText;
	public TextMesh channelText;
	public SpriteRenderer noise;
	[HideInInspector]
	public string target;
	
	private bool tvHasSignal;
	
	private List<string> touchedButtons = new List<string>(7);

	public override bool IsComplete
	{
		get {
			string tmp = string.Empty;
			for (int i = 0; i < touchedButtons.Count; i++) 
			{
				tmp += touchedButtons[i];
			}
			return (tmp == target && tvHasSignal);
		}
	}
	
	void Start () {
		// target is read here from showPuzzle's externalData, not from the Inspector.
		target = (string)showPuzzle.externalData["targetChannel"];
		
		for (int i = 0; i < buttons.Length; i++) 
		{
			buttons[i].OnButtonDown += onButtonDown;
			buttons[i].OnButtonUp += onButtonUp;
		}
		noSignalText.renderer.sortingLayerName = "Zoomed";
		channelText.renderer.sortingLayerName = "Zoomed";

		// There is signal when there is no external item, or when that item has no ShowPuzzle
		// component.
		tvHasSignal = (showPuzzle.externalItem == null || showPuzzle.externalItem.GetComponent<ShowPuzzle>() == null);
		
		if (tvHasSignal) 
		{
			noSignalText.gameObject.SetActive(false);
			noise.gameObject.SetActive(true);
		} else 
		{
			noSignalText.gameObject.SetActive(true);
			noise.gameObject.SetActive(false);
		}
	}
	public override void init(object data) {
		if(data == null) return;

	}
	
	public override object getData() {
		return null;
	}
	

	void onButtonDown(ColorSafeButton btn) {
		// Keeps the buffer no longer than target.
		if (touchedButtons.Count >= target.Length) 
		{
			touchedButtons.RemoveAt(0);
		}
		
		touchedButtons.Add(btn.value);
		// Checked before the buffer is cleared below. With target "42", pressing 4 and then 2
		// within two seconds buffers "4","2" and completes.
		checkComplete();
		if (touchedButtons.Count >= target.Length)
		{
			channelText.gameObject.SetActive(true);
			channelText.text = touchedButtons[0] + touchedButtons[1]; //hardcode 2 letters
			touchedButtons.Clear();
			// Coroutines started by name are stopped by name, so this cancels a pending one-digit
			// timer.
			StopCoroutine("checkOneNumberChannel");
			StopCoroutine("hideChannelNumber");
			StartCoroutine("hideChannelNumber");

		} else 
		{
			channelText.gameObject.SetActive(true);
			// A partial entry shows a trailing underscore and restarts the two-second timer.
			channelText.text = touchedButtons[0] + "_";
			StopCoroutine("checkOneNumberChannel");
			StartCoroutine("checkOneNumberChannel");

		}
		spriteSwitcher.SetToState(1);
		StopCoroutine("switchLight");
		StartCoroutine("switchLight");
	}
	protected override void puzzleComplete() {
		noise.gameObject.SetActive(false);
		base.puzzleComplete ();
	}
	
	void onButtonUp(ColorSafeButton btn) {
	}
	
	IEnumerator switchLight() {
		yield return new WaitForSeconds(0.1f);
		spriteSwitcher.Switch();
		yield return new WaitForSeconds(0.5f);
		spriteSwitcher.Switch();
	}
	
	IEnumerator hideChannelNumber() {
		yield return new WaitForSeconds(1f);
		channelText.gameObject.SetActive(false);
	}
	
	IEnumerator checkOneNumberChannel() {
		yield return new WaitForSeconds(2f);
		// When no second press arrives within two seconds, the single value is shown and the
		// buffer is cleared.
		channelText.text = touchedButtons[0];
		touchedButtons.Clear();
		StopCoroutine("hideChannelNumber");
		StartCoroutine("hideChannelNumber");
	}
}
