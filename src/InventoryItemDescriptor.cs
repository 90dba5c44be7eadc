/*
 * Holds the zoom settings and description of an inventory item and opens its zoomed view on click.
 * Start scales the item and the height of its box collider from the ratio config. OnClick replaces
 * any object in the zoom container with a new instance of the "zoomedObject" resource, set up from
 * these fields. If this item is already the zoomed one, the click just closes the view.
 */
using UnityEngine;

public class InventoryItemDescriptor : MonoBehaviour
{
	public Vector2 zoomOffset = Vector2.zero;
	public Vector2 zoomScale = Vector2.one;
	public float scaleFactor = 1f;
	public Sprite zoomSprite;
	public Transform objectToZoom;
	public float rotation;

	public string description;

	/// <summary>
	/// Found in Awake; OnClick reads its dragging flag and item name.
	/// </summary>
	private InventoryItem invItem;

	private void Awake()
	{
		invItem = GetComponent<InventoryItem>();
	}

	private void Start ()
	{
		transform.localScale*=Singleton<GameConfig>.instance.ratioConfig.Get<float>("inventory_item_scale");
		// Only the collider's y size comes from config, while x and z are kept. The cast expects a
		// BoxCollider.
		if(collider != null)
		{
			(collider as BoxCollider).size = new Vector3((collider as BoxCollider).size.x,
				                                             Singleton<GameConfig>.instance.ratioConfig.Get<float>("inventory_item_collider_y"),
				                                             (collider as BoxCollider).size.z);
		}
	}
	
	private void Update ()
	{
	
	}

	private void OnClick()
	{
		// Ignores the click that ends a drag.
		if(invItem.dragging)
		{
			return;
		}
		var inven = GetComponent<InventoryItemDescriptor>();
		if(inven.zoomSprite != null || inven.objectToZoom != null)
		{
			ZoomObjectContainer cont = Singleton<ZoomObjectContainer>.instance;
			ZoomedObject zoomObj = null;
			// A contained object without a ZoomedObject component is cleared first.
			if(cont.zoomedObject != null && cont.zoomedObject.GetComponent<ZoomedObject>() == null)
			{
				cont.DestroyContainedObject();
			}
			if(cont.zoomedObject != null)
			{
				zoomObj = cont.zoomedObject.GetComponent<ZoomedObject>();
				cont.DestroyContainedObject();
				// Clicking the item that is already zoomed closes the view. A different item falls
				// through and replaces it.
				if(zoomObj.inventoryItem == invItem)
				{
					return;
				}
			}
			GameObject go = Resources.Load<GameObject>("zoomedObject");
			zoomObj = (Instantiate(go) as GameObject).GetComponent<ZoomedObject>();
			zoomObj.GetComponent<CenterOnScreen>().offset = inven.zoomOffset;
			zoomObj.transform.parent = cont.transform;
			// The sprite scale is zoomScale times scaleFactor; (1, 2) at 1.5 gives (1.5, 3).
			zoomObj.spRend.transform.localScale = inven.zoomScale*inven.scaleFactor;
			zoomObj.spRend.transform.Rotate(Vector3.forward,inven.rotation);
			cont.zoomedObject= zoomObj.gameObject;
			zoomObj.inventoryItem = invItem;
			zoomObj.objName = invItem.itemName;

			zoomObj.description = Localization.Get(invItem.itemName);
			zoomObj.sp = inven.zoomSprite;
			zoomObj.zoomedObjectPrefab = inven.objectToZoom;

			if(GetComponent<InventoryItemValues>() != null)
			{
				// The values are handed over only when the item has InventoryItemValues.
				zoomObj.valuesToPass = GetComponent<InventoryItemValues>().values;
			}
		}
	}
}
