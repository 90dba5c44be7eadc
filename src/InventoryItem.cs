/*
 * Base for draggable inventory items. Awake sets a default name and subscribes to drag start and
 * release, and Start finds the GUI and main cameras. On release, the UI position is mapped through
 * viewport space into the world and passed to the subclass's apply.
 */
using UnityEngine;

[RequireComponent(typeof(InventoryItemDescriptor))]
[RequireComponent(typeof(UIDragDropEventTrigger))]
public abstract class InventoryItem : MonoBehaviour
{
	public string itemName;
	[HideInInspector]
	public bool fixPosition;
	[HideInInspector]
	public Vector3 worldPoint;
	[HideInInspector]
	public bool dragging;

	/// <summary>
	/// Assigned in Start, so the release handler and Update depend on Start having run.
	/// </summary>
	protected Camera uiCam;
	protected Camera main;
	
	public abstract void apply(Vector3 uiPoint,Vector3 worldPoint);

	protected virtual void Awake()
	{
		if(string.IsNullOrEmpty(itemName))
		{
			// The default name is the object name up to '(', or the whole name without one.
			itemName = name.IndexOf('(') < 0 ? name : name.Substring(0,name.IndexOf('('));
		}
		UIDragDropEventTrigger trig = GetComponent<UIDragDropEventTrigger>();
		trig.DragDropRelease += OnDragDropRelease;
		trig.DragDropStart += OnDragDropStart;
	}

	protected void Start ()
	{
		uiCam = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUI"));
		main = Camera.main;
	}

	protected void OnDragDropRelease(GameObject surface)
	{
		// Viewport coordinates are common to both cameras, so the GUI position converts to a world
		// position through them.
		Vector3 viewPoint = uiCam.WorldToViewportPoint(transform.position);
		worldPoint = main.ViewportToWorldPoint(viewPoint);
		apply(transform.position,worldPoint);
		dragging = false;
	}

	protected void OnDragDropStart()
	{
		dragging = true;
	}

	void Update()
	{
		if(fixPosition)
		{
			// Reverses the release mapping: each frame the world point is projected back through
			// the GUI camera, and z is forced to 0.
			Vector3 viewPoint = main.WorldToViewportPoint(worldPoint);
			Vector3 uiPoint = uiCam.ViewportToWorldPoint(viewPoint);
			transform.position = uiPoint;
			transform.SetPositionZ(0);
		}
	}

	private void OnClick()
	{
		if(dragging)
		{
			return;
		}
		// Passes the click to other components on this object as "onclick"; a receiver is not
		// required.
		SendMessage("onclick",SendMessageOptions.DontRequireReceiver);
	}
}
