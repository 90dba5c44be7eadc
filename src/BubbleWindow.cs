using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// NGUI speech bubble under the GUI camera that stays over a world target. showText queues messages,
/// showTextNow replaces the one shown; an empty text hides the bubble.
/// </summary>
public class BubbleWindow : MonoBehaviour {
	// The visible bubble; the root stays active so the component keeps running and can be found.
	public GameObject window;
	public UILabel label;

	private Transform target;
	// Pending messages with their durations; the head is the one on screen.
	private Queue<Utils.Pair<string, float>> messages = new Queue<Utils.Pair<string, float>>();

	public Transform Target {
		set { this.target = value; }
	}

	private void Awake() {
		if (this.label == null) {
			this.label = GetComponentInChildren<UILabel>();
		}
		if (this.window == null && this.label != null) {
			this.window = this.label.gameObject;
		}
		hide();
	}

	private void LateUpdate() {
		if (this.target == null) {
			return;
		}
		Vector3 pos = Utils.MainToGui(this.target.position);
		pos.z = transform.position.z;
		transform.position = pos;
	}

	/// <summary>
	/// Shows the text at once for the given seconds (very large values keep it up); ("", 0) hides the
	/// bubble and drops queued messages.
	/// </summary>
	public void showTextNow(string text, float seconds) {
		CancelInvoke("hideText");
		if (string.IsNullOrEmpty(text)) {
			this.messages.Clear();
			hide();
			return;
		}

		if (this.label != null) {
			this.label.text = text;
		}
		if (this.window != null) {
			this.window.SetActive(true);
		}
		Invoke("hideText", seconds);
	}

	/// <summary>
	/// Queued: shown at once only when nothing else is waiting.
	/// </summary>
	public void showText(string text, float seconds) {
		if (string.IsNullOrEmpty(text)) {
			return;
		}
		this.messages.Enqueue(new Utils.Pair<string, float>(text, seconds));
		if (this.messages.Count == 1) {
			showTextNow(text, seconds);
		}
	}

	/// <summary>
	/// Drops the finished message and shows the next queued one, or hides the bubble.
	/// </summary>
	private void hideText() {
		if (this.messages.Count > 0) {
			this.messages.Dequeue();
		}
		if (this.messages.Count > 0) {
			showTextNow(this.messages.Peek().Key, this.messages.Peek().Value);
		}
		else {
			hide();
		}
	}

	private void hide() {
		if (this.label != null) {
			this.label.text = string.Empty;
		}
		if (this.window != null) {
			this.window.SetActive(false);
		}
	}
}
