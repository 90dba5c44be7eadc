/*
 * A board variant that ignores order. A drop sequence passes when it has the same length as
 * target, every dropped letter appears in target, and every target letter appears in the drops.
 * The shown color is the plain average of all colors dropped since the last erase. No state is
 * saved.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChemistryGlassBoard : ChemistryBoard {
	private string dragedChemistryGlass = string.Empty;
	private List<Color> dragedChemistryGlassColors = new List<Color>();
	
	public override bool IsComplete {
		get {
			if(dragedChemistryGlass.Length != target.Length){
				return false;
			}
			
			for(int i = 0; i < dragedChemistryGlass.Length; i++){
			    // Example: target "ab" accepts "ba". It rejects "aa" because target[1] 'b' never
			    // appears in the drops.
			    if(!(target.IndexOf(dragedChemistryGlass[i]) >= 0 && dragedChemistryGlass.IndexOf(target[i]) >= 0)){
					return false;
				}
			}
			
			return true;
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	public override void init (object data)
	{
		if(data == null)
			return;
	}
	
	public override object getData ()
	{
		return null;
	}
	
	public override void OnGlassDragUp(string glass, Color glassColor)
	{
		if(glass == "erase"){
			dragedChemistryGlass = string.Empty;
			dragedChemistryGlassColors.Clear();
		} else {
			dragedChemistryGlass += glass;
			dragedChemistryGlassColors.Add(glassColor);
		}
		
		checkComplete();
		
		Color currentColor = checkedGlass.gameObject.GetComponent<SpriteRenderer>().color;
		// White on either side replaces the color outright. The list keeps the colors dropped
		// before that, so the next mix averages them all again.
		if(currentColor == Color.white || glassColor == Color.white) {
			checkedGlass.gameObject.GetComponent<SpriteRenderer>().color = glassColor;
			return;
		}
		
		Color finalColor = new Color();
		for(int i = 0; i < dragedChemistryGlassColors.Count; i++){
		    finalColor += dragedChemistryGlassColors[i];
		}
		// Example: red then blue gives (0.5,0,0.5,1).
		checkedGlass.gameObject.GetComponent<SpriteRenderer>().color = finalColor / dragedChemistryGlassColors.Count;
	}
}
