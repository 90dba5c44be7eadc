/*
 * Opens a puzzle in the zoom container. Apply clears whatever the container holds, spawns the
 * puzzle prefab at the main camera's centre, links it back here and passes in the saved data. For
 * UI puzzles it routes everything through a new bridge object. When the container destroys the
 * puzzle, its data is saved for the next Apply. Completion also saves data, raises PuzzleComplete,
 * enables follow-up logics and can destroy this component.
 */
using UnityEngine;
using System;

[SelectionBase]
public class ShowPuzzle : InteractiveObjectLogic {

	public string id;

	public PuzzleBase puzzlePrefab;
	public GameObject externalItem;
	public event Action PuzzleComplete;
	public bool isUIPuzzle { get { return this.puzzlePrefab is UIPuzzleBase; } }

	public Dict externalData;

	public InteractiveObjectLogic[] enableDuringPuzzle;
	public InteractiveObjectLogic[] enableAfterComplete = new InteractiveObjectLogic[0];
	public bool destroyOnComplete = true;

	[HideInInspector]
	public PuzzleBase puzzle = null;
	private UIPuzzleBridge uiPuzzleBridge = null;
	private object data = null;

	protected override void OnEnable () {
		// The subscription is paired with the unsubscribe in OnDisable, so closings are tracked
		// only while this component is enabled. base.OnEnable may then apply at once.
		Singleton<ZoomObjectContainer>.instance.OnObjectDestroyed += this.HandlePuzzleDestroy;

		base.OnEnable();
	}

	private void OnDisable () {
		// Skips the unsubscribe when no container instance exists.
		if (Singleton<ZoomObjectContainer>.HasInstance) {
			Singleton<ZoomObjectContainer>.instance.OnObjectDestroyed -= this.HandlePuzzleDestroy;
		}
	}

	public override bool Apply(string objectId) {
		if (objectId != this.interactWith) {
			return false;
		}

		// The viewport centre (0.5, 0.5) of the main camera, with the prefab's own depth kept.
		Vector3 position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f));
		position.z = this.puzzlePrefab.transform.position.z;

		ZoomObjectContainer containter = Singleton<ZoomObjectContainer>.instance;
		containter.DestroyContainedObject();

		this.puzzle = (PuzzleBase)Instantiate(this.puzzlePrefab, position, this.puzzlePrefab.transform.rotation);

		// Every PuzzleBase on the instance is linked to this trigger, not just the first one.
		PuzzleBase[] components = this.puzzle.GetComponents<PuzzleBase>();
		foreach (var component in components) {
			component.showPuzzle = this;
		}

		// data is null on the first open and holds the last saved state afterwards.
		this.puzzle.init(this.data);
		
		this.puzzle.OnComplete += this.OnPuzzleComplete;

		if (isUIPuzzle) {
			// For a UI puzzle the bridge, not the puzzle, is parented to the container and becomes
			// its zoomed object. The bridge and the puzzle each hold a reference to the other.
			this.uiPuzzleBridge = new GameObject("UIPuzzleBridge", typeof(UIPuzzleBridge)).GetComponent<UIPuzzleBridge>();
			this.uiPuzzleBridge.transform.parent = containter.transform;
			
			containter.zoomedObject = this.uiPuzzleBridge.gameObject;
			
			this.uiPuzzleBridge.puzzle = (UIPuzzleBase)this.puzzle;
			(this.puzzle as UIPuzzleBase).bridge = this.uiPuzzleBridge;
		}
		else {
			containter.zoomedObject = this.puzzle.gameObject;
			this.puzzle.transform.parent = containter.transform;
		}

		GameEvents.PuzzleOpened(this.puzzle.objectId);

		base.Apply(objectId);

		UnityEngine.Object.FindObjectOfType<CharacterController>().canMove = false;

		return true;
	}

	private void OnPuzzleComplete() {
        this.data = this.puzzle.getData();

		if (this.PuzzleComplete != null) {
			this.PuzzleComplete();
		}

        // A null list counts as empty.
        foreach (var afterComplete in this.enableAfterComplete??new InteractiveObjectLogic[0]) {
			afterComplete.enabled = true;
		}

		if (destroyOnComplete) {
			Destroy(this);
		}
	}

	private void HandlePuzzleDestroy(GameObject obj) {
		if (this.puzzle != null) {
			// Either the puzzle or its bridge can be the container's zoomed object, so both are
			// matched, and the data is saved before the object goes away.
			if (this.puzzle.gameObject == obj || (this.uiPuzzleBridge != null && this.uiPuzzleBridge.gameObject == obj)) {
				if (Singleton<HudDialog>.HasInstance) {
					Singleton<HudDialog>.instance.hideText();
				}

				this.puzzle.prepareToSave();
				this.data = this.puzzle.getData();
			}
		}
	}

	public void destroyPuzzle() {
		Singleton<ZoomObjectContainer>.instance.DestroyContainedObject();
	}
}
