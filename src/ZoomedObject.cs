using UnityEngine;

/// <summary>
/// Zoomed view of an inventory item (the "zoomedObject" resource): shows the item's sprite, or an
/// instance of its zoom prefab that gets the item's values, and its description.
/// </summary>
public class ZoomedObject : MonoBehaviour {
	public SpriteRenderer spRend;

	public InventoryItem inventoryItem;
	public string objName;
	public string description;
	public Sprite sp;
	public Transform zoomedObjectPrefab;
	public Dict valuesToPass;

	private void Awake() {
		if (this.spRend == null) {
			this.spRend = GetComponentInChildren<SpriteRenderer>();
		}
	}

	/// <summary>
	/// The fields are filled after instantiation, so the view is built in Start.
	/// </summary>
	private void Start() {
		if (this.sp != null) {
			this.spRend.sprite = this.sp;
		}
		else if (this.zoomedObjectPrefab != null) {
			this.spRend.sprite = null;
			Transform zoomed = (Transform)Instantiate(this.zoomedObjectPrefab, this.spRend.transform.position, this.spRend.transform.rotation);
			zoomed.parent = this.spRend.transform;

			// Item values reach the zoomed prefab (e.g. SyringeZoomed) before its Start.
			if (this.valuesToPass != null) {
				InventoryItemValues values = zoomed.GetComponent<InventoryItemValues>();
				if (values == null) {
					values = zoomed.gameObject.AddComponent<InventoryItemValues>();
				}
				values.values = this.valuesToPass;
			}
		}

		TextMesh label = GetComponentInChildren<TextMesh>();
		if (label != null) {
			label.text = this.description;
		}
	}
}
