/*
 * Shows text in a world-space bubble, queuing timed messages so that each is hidden by an Invoke
 * after its duration and the next takes its place. ShowText queues, ShowTextNow shows at once, and
 * ShowTextWithButton holds the text until OnNextButtonClick. Update mirrors the bubble when its
 * edge leaves the camera view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Utils;

public class MessageBubble : MonoBehaviour
{
	public GameObject bubble;
	public TextMesh textMesh;
	public Transform edge;

	bool waitForNextBtnClick;
	Vector3 originalScale;
	Queue<Pair<string, float>> messages = new Queue<Pair<string, float>>();
	Vector3 tempScale;

	bool currentNextButtonState = false;

	IEnumerator Start()
	{
		originalScale = textMesh.transform.localScale;
		textMesh.renderer.sortingLayerName = "Bubble";
		
		yield return null;

	}
	
	void Update()
	{
		
		// Mirrors the bubble whenever its edge point falls outside the viewport's horizontal
		// range.
		if (Camera.main.WorldToViewportPoint(edge.position).x < 0 || Camera.main.WorldToViewportPoint(edge.position).x > 1) {
			tempScale = bubble.transform.localScale; 
			tempScale.x *= -1;
			bubble.transform.localScale = tempScale;
		}
		
		// Text x scale is the product of its original x and both x scales, so values of 1, 1 and
		// -1 give -1.
		tempScale = textMesh.transform.localScale;
		tempScale.x = originalScale.x * transform.localScale.x * bubble.transform.localScale.x;
		textMesh.transform.localScale = tempScale;
	}

	public void ShowText(string text, float duration = 2f)
	{
		if (string.IsNullOrEmpty(text))
			return;

		messages.Enqueue(new Pair<string, float>(text, duration));
		// Only the first queued message is shown here; later ones wait for HideText to dequeue the
		// head.
		if (messages.Count == 1)
		{
			ShowTextNow(text, duration);
		}
	}

	public void ShowTextNow(string text, float duration = 2f)
	{
		if (string.IsNullOrEmpty(text))
			return;

		textMesh.text = text;
		bubble.SetActive(true);

		CancelInvoke("HideText");
		Invoke("HideText", duration);
	}

	public IEnumerator ShowTextWithButton(string text)
	{
		if (string.IsNullOrEmpty(text))
			yield break;
		
		CancelInvoke("HideText");
		currentNextButtonState = true;
		textMesh.text = text;
		bubble.SetActive(true);
		yield return StartCoroutine(waitForNextButton());
		HideText();
		currentNextButtonState = false;

	}

	public void HideText()
	{
		// Drops the message that just ended, then shows the next queued one with its own duration.
		if (messages.Count > 0)
			messages.Dequeue();
		
		if (messages.Count > 0)
			ShowTextNow(messages.Peek().Key, messages.Peek().Value);
		else
		{
			CancelInvoke("HideText");
			bubble.SetActive(false);
		}
	}

	IEnumerator waitForNextButton()
	{
		waitForNextBtnClick = true;
		while (waitForNextBtnClick)
		{
			yield return null;
		}
		waitForNextBtnClick = false; 

	}
	
	public void OnNextButtonClick()
	{
		waitForNextBtnClick = false;

	}
}
