/*
 * On a matching id, reads the listed keys from the values on the inventory item with that id,
 * formats them into the text mesh and runs the shared apply.
 */
using UnityEngine;

public class SetTextFromDict : InteractiveObjectLogic {
	[Tooltip("Null if on same game object")]
	public TextMesh textMesh;

	public string[] keys;
	public string format;

	public override bool Apply(string objectId) {
		if (objectId != this.interactWith) {
			return false;
		}

		string[] values = new string[this.keys.Length];
		for (int i = 0; i < keys.Length; i++) {
			// Each key fills the placeholder at its index, so keys x and y with format {0}-{1}
			// give, for example, 3-7.
			values[i] = Singleton<Inventory>.instance.getItemById(objectId).GetComponent<InventoryItemValues>().values[keys[i]].ToString();
		}
		
		if (textMesh == null) {
			textMesh = GetComponent<TextMesh>();
		}

		textMesh.text = string.Format(this.format, values);

		return base.Apply(objectId);
	}
	
	public override bool CanApply(string objectId) {
		return base.CanApply(objectId);
	}
}
