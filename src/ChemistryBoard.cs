/*
 * Mixes colored glasses into a checked glass. Each drop appends the glass's value to a string and
 * averages its color with the current one. The puzzle completes when the string equals target
 * exactly, in order. "erase" clears the string, and both color and string are saved.
 */
using UnityEngine;
	
public class ChemistryBoard : PuzzleBase {
	public Transform checkedGlass;
	public string target;
	public Transform chemistryGlassRoot;
	private string dragedChemistryGlass = string.Empty;
	
	public override bool IsComplete {
		get {
			return dragedChemistryGlass == target;
		}
	}
	
	void Start(){
		if(hasState("lastColor")){
			checkedGlass.gameObject.GetComponent<SpriteRenderer>().color = getState<Color>("lastColor");
			dragedChemistryGlass = getState<string>("dragedChemistryGlass");
		}
	}
	
	public virtual void OnGlassDragUp(string glass, Color glassColor)
	{
		Color currentColor = checkedGlass.gameObject.GetComponent<SpriteRenderer>().color;
		// A white glass replaces the color instead of mixing with it.
		if(glassColor == Color.white){
			checkedGlass.gameObject.GetComponent<SpriteRenderer>().color = glassColor;
		} else {
			// Example: red (1,0,0,1) poured onto white gives (1,0.5,0.5,1).
			checkedGlass.gameObject.GetComponent<SpriteRenderer>().color = (currentColor + glassColor) / 2;
		}
		
		if(glass == "erase"){
			dragedChemistryGlass = string.Empty;
		} else {
			dragedChemistryGlass += glass;
		}
		
		checkComplete();
	}
	
	public override void prepareToSave ()
	{
		saveState("lastColor", checkedGlass.gameObject.GetComponent<SpriteRenderer>().color);
		saveState("dragedChemistryGlass", dragedChemistryGlass);
	}
}
