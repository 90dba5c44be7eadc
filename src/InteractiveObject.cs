/*
 * A clickable scene object that hands interactions to the InteractiveObjectLogic components on its
 * own GameObject. A click at a free touch point makes it blink, and optionally its children too; a
 * zoomed object then interacts as the player. InteractWith runs every enabled logic and plays a
 * fallback sound when none succeeds, while CanInteractWith only asks. The default message is a
 * fixed reply when a keep-one inventory logic's item is already held; otherwise it is a random
 * localized message.
 */
using System.Linq;
using UnityEngine;
using static Utils;

[RequireComponent(typeof(BlinkObject))]
public class InteractiveObject : MonoBehaviour {
	public bool ignoreHeight = true;

	public bool zoomed;
	public bool addCoin;

	public bool blinkChilds;
	public string defaultSound;
	[Multiline]
	public string[] defaultMessages;

	/// <summary>
	/// This is half the renderer's bounds height below the transform: position y 3 with bounds
	/// height 2 gives y 2. That is the lower edge only when the pivot is centred vertically.
	/// </summary>
	public Vector3 bottom { get { return this.transform.position - Vector3.up * (this.renderer.bounds.size.y / 2f); } }

	private void Awake() {
		// A wrong tag or layer only logs an error; the object still runs.
		if (tag != "Interactive" || gameObject.layer != LayerMask.NameToLayer("Interactive")) {
			Debug.LogError("Change " + name + " tag or layer to interactive");
		}
	}

	private void Update() {
	}

	private void OnMouseDown() {
		if (TouchCollider.inFreePoint(Input.mousePosition)) {
			base.GetComponent<BlinkObject>().blink();
			if (this.blinkChilds) {
				foreach (BlinkObject blink in base.GetComponentsInChildren<BlinkObject>()) {
					blink.blink();
				}
			}

			if (this.zoomed) {
				InteractWith("Player");
			}
		}
	}

	public bool InteractWith(string objectId = "Player") {
		bool done = false;
		var components = GetComponents<InteractiveObjectLogic>();
		components = components.Where(l => l.enabled).ToArray();
		foreach (var component in components) {
			if (component.enabled) {
				// Once one logic returns true, later logics still run, but their results no longer
				// change done. The result is therefore true if any logic applied.
				if (done) {
					component.Apply(objectId);
				} else {
					done = component.Apply(objectId);
				}
			}
		}

		if (!done && !string.IsNullOrEmpty(this.defaultSound)) {
			Singleton<AudioManager>.instance.playSound(this.defaultSound, 0.5f);
		}

		return done;
	}

	/// <summary>
	/// Unlike InteractWith, this stops at the first enabled logic that can apply and changes
	/// nothing.
	/// </summary>
	public bool CanInteractWith(string objectId = "Player") {
		var components = GetComponents<InteractiveObjectLogic>();
		foreach (var component in components) {
			if (component.enabled && component.CanApply(objectId)) {
				return true;
			}
		}

		return false;
	}



	/// <summary>
	/// Same rule as defaultMessage, but the caller supplies the fallback, which is returned as
	/// given rather than the localized NothingToDo entry.
	/// </summary>
	public string getDefaultMessage(string defaultIfNone) {
		var addInventories = GetComponents<AddToInventoryLogic>();
		foreach (var inventory in addInventories) {
			if (inventory.enabled && inventory.keepOne && Singleton<Inventory>.instance.getItemById(inventory.objectToAdd) != null) {
				return "I already have one";
			}
		}

		if (defaultMessages.Length == 0) {
			return defaultIfNone;
		}
		else {
			// Random.Range with int bounds excludes the upper bound, so with 3 messages the index
			// is 0, 1 or 2.
			return Localization.Get(defaultMessages[Random.Range(0, defaultMessages.Length)]);
		}
	}

	public virtual string defaultMessage {
		get {
			var addInventories = GetComponents<AddToInventoryLogic>();
			foreach (var inventory in addInventories) {
				if (inventory.enabled && inventory.keepOne && Singleton<Inventory>.instance.getItemById(inventory.objectToAdd) != null) {
					return "I already have one";
				}
			}

			if (this.defaultMessages.Length == 0) {
				return Localization.Get("NothingToDo");
			}
			else {
				return Localization.Get(defaultMessages[Random.Range(0, defaultMessages.Length)]);
			}
		}
	}
}
