/*
 * On Start, copies a saved liquid level and RGBA color from the object's InventoryItemValues into
 * its Syringe.
 */
using UnityEngine;

[RequireComponent(typeof(Syringe))]
public class SyringeZoomed : MonoBehaviour
{
	void Start ()
	{
		Dict values = GetComponent<InventoryItemValues> ().values;
		// Only liquidLevel is checked; the four liquidColor keys are then read as if they were
		// stored alongside it.
		if (values.HasKey ("liquidLevel")) {
			float value = values.GetItem<float> ("liquidLevel");
			float liquidColor_r = values.GetItem<float> ("liquidColor_r");
			float liquidColor_g = values.GetItem<float> ("liquidColor_g");
			float liquidColor_b = values.GetItem<float> ("liquidColor_b");
			float liquidColor_a = values.GetItem<float> ("liquidColor_a");
			Color liquidColor = new Color (liquidColor_r, liquidColor_g, liquidColor_b, liquidColor_a);
			Syringe syringe = GetComponent<Syringe> ();
			syringe.value = value;
			syringe.LiquidColor = liquidColor;
		}
	}

	void Update ()
	{

	}
}
