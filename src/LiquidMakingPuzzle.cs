/*
 * Runs a liquid-mixing puzzle. The player fills the syringe from one of several flasks and takes
 * it into the inventory. Applying it to the main flask adds its colour and amount to a saved
 * colour-to-amount mix. The puzzle is complete when every pair in targetLiquidFormula matches some
 * entry in that mix. Tapping the completed main flask gives the "flask" item and removes the
 * flask. State is kept under these keys: syringe, syringe_flask, liquidLevel, liquidColor,
 * liquidMix and mainFlaskRemoved.
 */
using UnityEngine;
using System.Collections.Generic;

public class LiquidMakingPuzzle : PuzzleBase
{
	public GameObject mainFlask;
	public ApplyTrigger[] flasks;
	public Syringe syringe;
	public string syringeInventoryId;
	public string emptySyringeInventoryId;
	public ColorFloatPair[] targetLiquidFormula;


	private void Start()
	{
		foreach (ApplyTrigger t in flasks)
			t.OnApply += OnSyringeApplied;
		
		// mainFlask needs at least two ApplyTrigger components, and their order matters: the first
		// handles a plain tap and the second handles a syringe applied to the flask.
		ApplyTrigger[] triggers = mainFlask.GetComponents<ApplyTrigger>();
		triggers[0].OnApply += OnTapOnMainFlask;
		triggers[1].OnApply += OnSyringeAppliedToMainFlask;
		syringe.GetComponent<ApplyTrigger>().OnApply += OnTapOnSyringe;

		// Restores a syringe left out in the scene, using the level and colour that prepareToSave
		// wrote.
		if (getState("syringe")) {
			float val = getState<float>("liquidLevel");
			Color color = getState<Color>("liquidColor");
			syringe.gameObject.SetActive(true);
			syringe.LiquidColor = color;
			syringe.value = val;
			int flaskIndex = getState<int>("syringe_flask");
			// The syringe is restored where OnSyringeApplied placed it above the flask it was last
			// filled from, so the saved flask index has to stay within the flasks array.
			Vector3 p = flasks[flaskIndex].transform.position + new Vector3(0.2f, 1f, 0);
			p.z = syringe.transform.position.z;
			syringe.transform.position = p;
		}
		
		if (getState("mainFlaskRemoved"))
			Destroy(mainFlask);
		else
			makeMainFlaskColor();
	}

	private void OnTapOnMainFlask(InteractiveObjectLogic obj) {
		if (IsComplete) {
			Singleton<Inventory>.instance.addToInventory("flask", null, false); 
			saveState("mainFlaskRemoved", true);
			Destroy(mainFlask);
		}
		else
			Singleton<HudDialog>.instance.showText("This isn't true liquid", 42);
	}

	private void OnSyringeAppliedToMainFlask(InteractiveObjectLogic obj) {
		// Inventory values are keyed by the item's GameObject. OnTapOnSyringe stores the colour as
		// four separate channel floats, and they are read back here.
		GameObject syr = Singleton<Inventory>.instance.getItemById("syringe");
		Dict values = Singleton<Inventory>.instance.inventoryValues[syr];
		// A syringe stored without values, such as the empty one, leaves the mix unchanged but is
		// still swapped for an empty syringe below.
		if (values.HasKey("liquidLevel")) {
			float liquidLevel = values.GetItem<float>("liquidLevel");
			float rColor = values.GetItem<float>("liquidColor_r");
			float gColor = values.GetItem<float>("liquidColor_g");
			float bColor = values.GetItem<float>("liquidColor_b");
			float aColor = values.GetItem<float>("liquidColor_a");
			Color color = new Color(rColor, gColor, bColor, aColor);
			var mix = getState<Dictionary<Color, float>>("liquidMix");
			// A new dictionary is saved before it is filled. Later amounts are added to the object
			// getState returns, with no further saveState call.
			if (mix == null) {
				mix = new Dictionary<Color, float>();
				saveState("liquidMix", mix);
			}

			// Only an exactly equal Color adds to an existing entry. For example, applying red 0.3
			// twice gives red → 0.6.
			if (mix.ContainsKey(color))
				mix[color] += liquidLevel;
			else
				mix.Add(color, liquidLevel);
			
			makeMainFlaskColor();
		}

		Singleton<Inventory>.instance.RemoveItem(syr.GetComponent<InventoryItem>().itemName);
		Singleton<Inventory>.instance.addToInventory(emptySyringeInventoryId, null, false);
	}

	private void OnTapOnSyringe(InteractiveObjectLogic obj) {
		// A level under 0.05 counts as empty, so the empty syringe item goes to the inventory with
		// no values.
		if (syringe.value < 0.05f)
			Singleton<Inventory>.instance.addToInventory(emptySyringeInventoryId, null, false);
		else {
			Dict valueList = new Dict();
			valueList.Add("liquidLevel", syringe.value);
			valueList.Add("liquidColor_r", syringe.LiquidColor.r);
			valueList.Add("liquidColor_g", syringe.LiquidColor.g);
			valueList.Add("liquidColor_b", syringe.LiquidColor.b);
			valueList.Add("liquidColor_a", syringe.LiquidColor.a);
			Singleton<Inventory>.instance.addToInventory(syringeInventoryId, valueList, false);
		}

		syringe.gameObject.SetActive(false);
		saveState("syringe", false);
	}

	private void OnSyringeApplied(InteractiveObjectLogic obj) {
		// Finds the tapped flask's index, which is saved so Start can put the syringe back above
		// the same flask.
		int index = 0;
		ApplyTrigger combodObj;
        for (; index < flasks.Length; index++)
        {
            combodObj = flasks[index];
            if (obj.gameObject == combodObj.gameObject)
            {
                break;
            }
        }

		syringe.gameObject.SetActive(true);
		// The syringe is placed 0.2 right of and 1 above the flask, keeping its own z. It starts
		// at value 0 with that flask's liquid colour.
		Vector3 p = flasks[index].transform.position + new Vector3( 0.2f, 1f, 0);
		p.z = syringe.transform.position.z;
		syringe.transform.position = p;
		syringe.LiquidColor = getFlaskColor(index);
		syringe.value = 0;
		saveState("syringe", true);
		saveState("syringe_flask", index);
	}

	/// <summary>
	/// Each key halves the running colour and then adds its own colour. Red then blue gives rgb
	/// (0,0,0) → (1,0,0) → (0.5,0,1), so channels can exceed 1. Length is the sum of all amounts
	/// and drives the material's _Length. With no mix, the liquid is black with length 0.
	/// </summary>
	private void makeMainFlaskColor() {
		Dictionary<Color, float> mix = getState<Dictionary<Color, float>>("liquidMix");
		SpriteRenderer liquid = mainFlask.transform.FindChild("Liquid").GetComponent<SpriteRenderer>();
		Color mainColor = Color.black;
		float length = 0;
		if (mix != null) {
			foreach (Color c in mix.Keys) {
				mainColor = (mainColor / 2f) + c;
				length += mix[c];
			}
		}
		
		liquid.color = mainColor;
		liquid.material.SetFloat("_Length", length);
	}

	private Color getFlaskColor(int index) {
		return flasks[index].transform.FindChild("Liquid").GetComponent<SpriteRenderer>().color;
	}

	/// <summary>
	/// Works only while the main flask still exists. It clears the mix and, if the syringe is out
	/// in the scene, returns it to the inventory as an empty syringe.
	/// </summary>
	public void Restart() {
		if (!hasState("mainFlaskRemoved")) {
			if (hasState("liquidMix")) {
				removeState("liquidMix");
				makeMainFlaskColor();
			}
			if (getState("syringe")) {
				Singleton<Inventory>.instance.addToInventory(emptySyringeInventoryId, null, false);
				syringe.gameObject.SetActive(false);
				saveState("syringe", false);
			}
		}
	}

	public override void prepareToSave()
	{
		base.prepareToSave ();
		// The level and colour live on the syringe object, so they are written only while it is
		// shown.
		if (getState("syringe")) {
			saveState("liquidLevel", syringe.value);
			saveState("liquidColor", syringe.LiquidColor);
		}
	}

    /// <summary>
    /// Each formula pair needs one mix entry within 0.02 by Utils.ColorCompare and within 0.1 in
    /// amount. For example, a target of red 0.5 matches 0.45 but not 0.62. Mix colours not in the
    /// formula do not block completion.
    /// </summary>
    public override bool IsComplete
	{
		get {
			Dictionary<Color, float> mix = getState<Dictionary<Color, float>>("liquidMix");
			if (mix == null) return false;

			foreach (ColorFloatPair pair in targetLiquidFormula) {
				bool matched = false;
				foreach (Color c in mix.Keys) {
					if (Utils.ColorCompare(c, pair.c, 0.02f) && Mathf.Abs(mix[c] - pair.f) < 0.1f) {
						matched = true;
						break;
					}
				}
				if (!matched)
					return false;
			}
			return true;
		}
	}
}
