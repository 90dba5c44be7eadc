/*
 * Spawns resultObject at the drop point, shifted by offset, when the item is released with nothing
 * zoomed and the point free. Without allowDublicate, the previously spawned copy is destroyed
 * first, so only the latest remains. apply is empty, so spawning runs from this class's own
 * release handler.
 */
using UnityEngine;

public class PlaceFromInventoryOnDragEnd : InventoryItem
{
	public string resultObject;
	public Vector2 offset;
	public bool allowDublicate;
	
	private GameObject prevObject;

	private void OnEnable()
	{
		GetComponent<UIDragDropEventTrigger>().DragDropRelease += OnDragDropEnd;
	}
	
	private void OnDisable()
	{
		GetComponent<UIDragDropEventTrigger>().DragDropRelease -= OnDragDropEnd;
	}
	
	private void OnDragDropEnd(GameObject surface)
	{
		if(Singleton <ZoomObjectContainer>.instance.zoomedObject != null)
		{
			Singleton <Inventory>.instance.reposition();
			return;
		}
		// worldPoint comes from the base release handler, which is subscribed in Awake, before
		// OnEnable.
		if(!TouchCollider.inFreePoint(Camera.main.WorldToScreenPoint(worldPoint),new Collider[]{collider}))
		{
			return;
		}
		if(!allowDublicate && prevObject != null)
		{
			Destroy(prevObject);
		}
		Transform itemToSpawn = Resources.Load<Transform>("Interactive/"+resultObject);
		Transform dragItem = Instantiate(itemToSpawn) as Transform;
		// Shifts the drop point; an offset of (0, 0.5) raises the spawn by half a unit.
		worldPoint+= (Vector3) offset;
		worldPoint.z = itemToSpawn.position.z;
		dragItem.transform.position = worldPoint;
		prevObject = dragItem.gameObject;
	}

	public override void apply ( Vector3 uiPoint,Vector3 worldPoint )
	{

	}
}
