using UnityEngine;

/// <summary>
/// Sets a target object's active state on drag start and on drag release, using enabledOnDragStart
/// and enabledOnDragEnd. The handlers are subscribed while the component is enabled and removed
/// when it is disabled.
/// </summary>
public class SetEnableDuringDrag : MonoBehaviour
{
	public GameObject target;
	public bool enabledOnDragStart;
	public bool enabledOnDragEnd;

	private void OnEnable()
	{
		GetComponent<UIDragDropEventTrigger>().DragDropStart += OnDragDropStart;
		GetComponent<UIDragDropEventTrigger>().DragDropRelease += OnDragDropEnd;
	}
	
	private void OnDisable()
	{
		GetComponent<UIDragDropEventTrigger>().DragDropStart -= OnDragDropStart;
		GetComponent<UIDragDropEventTrigger>().DragDropRelease -= OnDragDropEnd;
	}
	
	private void OnDragDropStart()
	{
		target.SetActive(enabledOnDragStart);
	}

	private void OnDragDropMove(Vector3 pos)
	{

	}

	private void OnDragDropEnd(GameObject surface)
	{
		target.SetActive(enabledOnDragEnd);
	}
}
