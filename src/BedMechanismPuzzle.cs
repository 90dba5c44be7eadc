/*
 * Restores a bed by cranking a handle. Once the rast is removed, each handle click turns the
 * handle back 30 degrees, tilts the backrest 10 degrees and lowers the scene box by boxStep. Each
 * change is mirrored on scene objects passed in through externalData. The puzzle completes when
 * the handle angle is 300 or less; the box then snaps to a fixed height and the handle is locked.
 * Removal and both angles are saved in prepareToSave and replayed in Start.
 */
using UnityEngine;

public class BedMechanismPuzzle : PuzzleBase {
    public GameObject rast;
    public GameObject handle;
    public GameObject backrest;
	public float boxStep;
	
	GameObject sceneBack;
	GameObject sceneBox;
	GameObject sceneHandle;
	GameObject sceneRast;
		
	public override bool IsComplete {
		get {
			return (handle.transform.eulerAngles.z <= 300);
		}
	}
	
	
	// Use this for initialization
	void Start () {
		// Applying the child EnableObject also hides the scene's copy of the rast.
		GetComponentInChildren<EnableObject>().OnApply += onRastDeleted;
		
		sceneBack = (GameObject) showPuzzle.externalData["sceneBack"];
		sceneBox = (GameObject) showPuzzle.externalData["box"];
		sceneHandle = (GameObject) showPuzzle.externalData["sceneHandle"];
		sceneRast = (GameObject) showPuzzle.externalData["sceneRast"];
		
		if(getState("rastRemoved")){
			rast.SetActive(false);
			handle.transform.eulerAngles = getState<Vector3>("handleAngles");
			sceneHandle.transform.eulerAngles = handle.transform.eulerAngles;
			backrest.transform.eulerAngles = getState<Vector3>("backrestAngles");
			sceneBack.transform.eulerAngles = backrest.transform.eulerAngles;
		}
	}
	
	private void onRastDeleted(InteractiveObjectLogic obj){
		sceneRast.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
	
	public override void prepareToSave ()
	{
		saveState("rastRemoved", !rast.activeSelf);
		saveState("handleAngles", handle.transform.eulerAngles);
		saveState("backrestAngles", backrest.transform.eulerAngles);
	}
	
	public void onHandleClicked(){
		if(!rast.activeSelf) {
			// Unity reports angles in the range 0 to 360, so stepping down from 0 wraps around.
			// Example: 0 goes to 330, then to 300, where IsComplete holds and this guard blocks
			// further clicks.
			if(handle.transform.eulerAngles.z > 300 || handle.transform.eulerAngles.z == 0){
				handle.transform.eulerAngles = new Vector3(0, 0, handle.transform.eulerAngles.z - 30);
				sceneHandle.transform.eulerAngles = handle.transform.eulerAngles;
				backrest.transform.eulerAngles = new Vector3(0, 0, backrest.transform.eulerAngles.z - 10);
				sceneBack.transform.eulerAngles = backrest.transform.eulerAngles;
				sceneBox.transform.position = new Vector3(sceneBox.transform.position.x, sceneBox.transform.position.y - boxStep, sceneBox.transform.position.z);
				checkComplete();
			}
		} else {
			HudDialog.instance.showText("Seems that handle is rusty");
		}
	}
	
	protected override void puzzleComplete ()
	{
		handle.collider2D.enabled = false;
		sceneBox.transform.position = new Vector3(sceneBox.transform.position.x, -1.5f, sceneBox.transform.position.z);
		base.puzzleComplete ();
	}
}
