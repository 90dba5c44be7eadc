using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Base of every zoomed puzzle. It keeps a named-state store that ShowPuzzle carries between openings
/// (getData on close, init on the next open) and raises OnComplete once when the puzzle is solved or
/// skipped. Subclasses own the Unity messages; completion is only checked when they call checkComplete.
/// </summary>
public abstract class PuzzleBase : MonoBehaviour {
	public string objectId;
	public InteractiveObjectLogic[] applyOnComplete = new InteractiveObjectLogic[0];
	public bool destroyOnComplete = false;

	[HideInInspector]
	public ShowPuzzle showPuzzle;

	public event Action OnComplete;

	// Exists from construction, so Awake code may save state before init runs.
	private Dictionary<string, object> states = new Dictionary<string, object>();

	public abstract bool IsComplete { get; }

	/// <summary>
	/// Adopts the store returned by an earlier getData; null (first open) keeps the current store.
	/// </summary>
	public virtual void init(object data) {
		Dictionary<string, object> saved = data as Dictionary<string, object>;
		if (saved != null) {
			this.states = saved;
		}
	}

	public virtual object getData() {
		return this.states;
	}

	public virtual void prepareToSave() {
	}

	public void saveState(string key, object value) {
		this.states[key] = value;
	}

	public bool getState(string key) {
		return getState<bool>(key);
	}

	/// <summary>
	/// The stored object itself (no copy), or default(T) when missing or of another type.
	/// </summary>
	public T getState<T>(string key) {
		object value;
		if (this.states.TryGetValue(key, out value) && value is T) {
			return (T)value;
		}
		return default(T);
	}

	public bool hasState(string key) {
		return this.states.ContainsKey(key);
	}

	public void removeState(string key) {
		this.states.Remove(key);
	}

	/// <summary>
	/// Safe to call every frame: completion is raised only once.
	/// </summary>
	protected void checkComplete() {
		if (!getState("isComplete") && this.IsComplete) {
			puzzleComplete();
		}
	}

	/// <summary>
	/// Completes the puzzle without solving it (paid skip); overrides of puzzleComplete still show
	/// their solved look.
	/// </summary>
	public void skip() {
		puzzleComplete();
	}

	/// <summary>
	/// Overrides call this base. A store already marked complete (reopened solved puzzle) does not
	/// complete again.
	/// </summary>
	protected virtual void puzzleComplete() {
		if (getState("isComplete")) {
			return;
		}
		saveState("isComplete", true);

		// Logics that were applied (and destroyed as OneTime) on an earlier completion are skipped.
		foreach (InteractiveObjectLogic logic in this.applyOnComplete) {
			if (logic != null) {
				logic.enabled = true;
				logic.Apply(this.objectId);
			}
		}

		GameEvents.PuzzleSolved(this.objectId);

		if (this.OnComplete != null) {
			this.OnComplete();
		}

		if (this.destroyOnComplete) {
			closeZoom();
		}

		if (!string.IsNullOrEmpty(this.objectId)) {
			Singleton<PlayroomAchievements>.instance.UnlockPuzzleExpertAchievement(this.objectId);
		}
	}

	/// <summary>
	/// Closing goes through the container so ShowPuzzle saves the state; only this puzzle's own zoom
	/// (its object or its UI bridge) is closed.
	/// </summary>
	private void closeZoom() {
		ZoomObjectContainer container = Singleton<ZoomObjectContainer>.instance;
		GameObject zoomed = container.zoomedObject;
		UIPuzzleBase uiPuzzle = this as UIPuzzleBase;
		if (zoomed == this.gameObject || (uiPuzzle != null && uiPuzzle.bridge != null && zoomed == uiPuzzle.bridge.gameObject)) {
			container.DestroyContainedObject();
		}
	}
}
