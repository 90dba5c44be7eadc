/*
 * Pairs a routes puzzle on the same object with a smartphone. Once the phone is placed and the
 * routes are solved, in either order, the white screen shows and picking the phone up gives
 * "smarphonepuzzle". Both flags are saved when they change. Routes data is saved in prepareToSave
 * and fed back to RoutesPuzzle.init in Start. IsComplete always returns false, so this puzzle
 * never completes itself.
 */
using UnityEngine;

public class ChargerPuzzle : PuzzleBase {
	public EnableObject enableSmartphone;
	public GameObject smartphone;
	public GameObject whiteScreen;
	public SpriteRenderer light;
	public Sprite onLight;
	
	private bool routesPuzzleComplete;
	private bool smartphoneEnabled;
	private bool whiteScreenEnabled;
	
	public override bool IsComplete {
		get {
			return false;
		}
	}
	
	// Use this for initialization
	void Start () {
		GetComponent<RoutesPuzzle>().init(getState<object>("routesData"));
		enableSmartphone.OnApply += onSmarphoneEnabled;
		smartphone.GetComponent<AddToInventoryLogic>().OnApply += onSmarphoneAToIApplied;
		
		if(getState("smartphoneEnabled")){
			smartphone.SetActive(true);
			smartphoneEnabled = true;
			
			if(getState("routesPuzzleComplete")){
			    whiteScreen.SetActive(true);
				smartphone.GetComponent<AddToInventoryLogic>().objectToAdd = "smarphonepuzzle";
			}
		}
		
		// This flag is restored separately, so it holds even when the phone is not on the charger.
		if(getState("routesPuzzleComplete")){
			routesPuzzleComplete = true;
		}
	}
	
	/// <summary>
	/// Picking the phone up removes it from the charger and clears the saved flag, so a reload
	/// leaves it absent.
	/// </summary>
	private void onSmarphoneAToIApplied(InteractiveObjectLogic obj){
	    smartphone.SetActive(false);
		smartphoneEnabled = false;
		
		saveState("smartphoneEnabled", smartphoneEnabled);
	}
	
	private void onSmarphoneEnabled(InteractiveObjectLogic obj){
	    smartphoneEnabled = true;
		
		if(routesPuzzleComplete){
			whiteScreen.SetActive(true);
			smartphone.GetComponent<AddToInventoryLogic>().objectToAdd = "smarphonepuzzle";
		}
		
		saveState("smartphoneEnabled", smartphoneEnabled);
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	public override void prepareToSave ()
	{
	    saveState("routesData", GetComponent<RoutesPuzzle>().getData());
	}
	
	/// <summary>
	/// Runs when the routes are solved: it lights the indicator, and if the phone is already placed
	/// it also shows the white screen.
	/// </summary>
	public void RPpuzzleComplete(){
	    light.sprite = onLight;
		routesPuzzleComplete = true;
		
		if(smartphoneEnabled){
			whiteScreen.SetActive(true);
			smartphone.GetComponent<AddToInventoryLogic>().objectToAdd = "smarphonepuzzle";
		}
		
		saveState("routesPuzzleComplete", routesPuzzleComplete);
	}
}
