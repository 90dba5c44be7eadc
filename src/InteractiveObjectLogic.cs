/*
 * The base for the actions an InteractiveObject runs. A subclass's Apply usually checks the id
 * against interactWith, does its work, then calls this Apply. This Apply enables the chained
 * logics, reports a non-player item as used, destroys or disables this component as configured and
 * raises OnApply. ApplyOnEnable applies as soon as the component is enabled.
 */
using UnityEngine;
using System;

public abstract class InteractiveObjectLogic : MonoBehaviour {
	public event Action<InteractiveObjectLogic> OnApply;
	public bool ApplyOnEnable = false;
	public bool disableSelfAfterApply = false;
	public bool OneTime = true;

	[InventoryItemId]
	public string interactWith = "Player";
	public bool destroyInteractWithObject = true;

	[SetLogicFromList]
	public InteractiveObjectLogic[] enableAfterApply = new InteractiveObjectLogic[0];
	private bool applied;
	
	public virtual bool CanApply(string objectId) {
		return objectId == this.interactWith;
	}

	public virtual bool Apply(string objectId) {
		this.enableOtherLogics();

		// Player and the empty id stand for the player itself. Any other id is reported to the
		// inventory as a used item, and the item is removed when destroyInteractWithObject is set.
		if (objectId != "Player"  && objectId != string.Empty) {
			Singleton<Inventory>.instance.ItemUsed(objectId, ItemUsedType.Interact, this.destroyInteractWithObject);
		}

		if (this.OneTime) {
			// Destroy is deferred to the end of the frame, so the event and the disable below
			// still run.
			Destroy(this);
		}

		if (OnApply != null) {
			OnApply(this);
		}

		if (this.disableSelfAfterApply) {
			this.enabled = false;
		}

		return true;
	}

	/// <summary>
	/// Chained logics stay off until this one applies, whatever their state in the scene; one that
	/// applied before its Start (on enable) keeps them on.
	/// </summary>
	protected virtual void Start() {
		for (int i = 0; i < this.enableAfterApply.Length && !this.applied; i++ ) {
			this.enableAfterApply[i].enabled = false;
		}
	}

	protected virtual void enableOtherLogics() {
		this.applied = true;
		for (int i = 0; i < this.enableAfterApply.Length; i++ ) {
			this.enableAfterApply[i].enabled = true;
		}
	}

	protected virtual void OnEnable() {
		if (this.ApplyOnEnable) {
			Apply(this.interactWith);
		}
	}
}
