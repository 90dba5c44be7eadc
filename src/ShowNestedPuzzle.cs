/*
 * Lets several triggers share one puzzle object. The first trigger to wake detaches its ShowPuzzle
 * and adds a (nested) suffix to its name. Later triggers find that object by name, destroy their
 * own copy and use the shared one. Each apply pushes this trigger's saved completion targets and
 * data into the shared puzzle before opening it.
 */
using UnityEngine;

public class ShowNestedPuzzle : InteractiveObjectLogic {

	public ShowPuzzle showPuzzle;

	/// <summary>
	/// True when there is no puzzle reference, or when the spawned puzzle reports itself complete.
	/// </summary>
	public bool isPuzzleComplete { get { return  showPuzzle == null || (showPuzzle.puzzle != null && showPuzzle.puzzle.IsComplete); } }

	private Dict externalData;
	private InteractiveObjectLogic[] enableAfterComplete;

	private void Awake() {
		// Only an earlier trigger's rename makes this name exist.
		GameObject nestedObject = GameObject.Find(this.showPuzzle.name + "(nested)");
		// Every trigger keeps its own completion targets and data and pushes them into the
		// shared puzzle on each apply.
		this.externalData = this.showPuzzle.externalData;
		this.enableAfterComplete = this.showPuzzle.enableAfterComplete;
		if (nestedObject) {
			Destroy(this.showPuzzle.gameObject);
			this.showPuzzle = nestedObject.GetComponent<ShowPuzzle>();
			// If the found object has no ShowPuzzle, this trigger removes itself.
			if (this.showPuzzle == null) {
				Destroy(this);
			}
		}
		else {
			this.showPuzzle.transform.parent = null;
			this.showPuzzle.name += "(nested)";
		}

		if (this.showPuzzle != null) {
			this.showPuzzle.PuzzleComplete += this.HandlePuzzleComplete;
		}
	}

	private void HandlePuzzleComplete() {
		if (this.showPuzzle.destroyOnComplete) {
			Destroy(this);
		}
	}

	private void Update() {

	}


	public override bool Apply(string objectId) {
		this.showPuzzle.enableAfterComplete = this.enableAfterComplete;
		this.showPuzzle.externalData = this.externalData;
		this.showPuzzle.Apply(objectId);

		return base.Apply(objectId);
	}
}
