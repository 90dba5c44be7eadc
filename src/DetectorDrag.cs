/*
 * While the item is dragged, this measures how far it is from a configured detect point and speeds
 * up the indicator blink as it gets closer. Start reads the detect point and range from
 * InventoryItemValues. Drag start enlarges the item and turns the blink on. Drag release shrinks
 * it back to 0.64 scale and resets the blink and the detected flag.
 */
using UnityEngine;

public class DetectorDrag : MonoBehaviour
{
	public UI2DSprite redIndicator;
	public UI2DSprite greenIndicator;
	public UI2DSprite blinkLight;

	private Vector3 detectPoint;
	private float distance;
	private bool dragStarted;
	private bool detected;
	
	void Start ()
	{
		transform.localScale = Vector3.one * 0.64f;
		detectPoint = GetComponent<InventoryItemValues>().getValue<Transform>("detectPoint").position;
		distance = GetComponent<InventoryItemValues>().getValue<float>("distance");
	}
	
	void Update ()
	{
		if(dragStarted)
		{
			//z not set by InventoryItem
			Vector3 itempos = Utils.GuiToMain(transform.position);
			// Only x and y are compared.
			float dist = Vector2.Distance(itempos,detectPoint);
			detected = dist <= distance; 
			Blink(dist);
		}
	}

	private void Blink(float distance)
	{
		// The tween duration equals the clamped distance, so blinking speeds up when the item is
		// closer. At 0.5 units each cycle takes 0.5, and anywhere beyond 2 units it stays at 2.
		distance = Mathf.Clamp(distance,0,2);
		greenIndicator.GetComponent<TweenAlpha>().duration = distance;
		blinkLight.GetComponent<TweenColor>().duration = distance;
	}

	private void EnableBlink()
	{
		greenIndicator.gameObject.SetActive(true);
		blinkLight.GetComponent<TweenColor>().enabled = true;
	}

	private void DisableBlink()
	{
		greenIndicator.gameObject.SetActive(false);
		blinkLight.GetComponent<TweenColor>().enabled = false;
		// The light is reset to white so it does not keep whatever colour the tween last set.
		blinkLight.color = Color.white;
	}

	void OnEnable()
	{
		GetComponent<UIDragDropEventTrigger>().DragDropStart += OnDragDropStart;
		GetComponent<UIDragDropEventTrigger>().DragDropRelease += OnDragDropEnd;
	}
	
	void OnDisable()
	{
		GetComponent<UIDragDropEventTrigger>().DragDropStart -= OnDragDropStart;
		GetComponent<UIDragDropEventTrigger>().DragDropRelease -= OnDragDropEnd;
	}
	
	private void OnDragDropStart()
	{
		dragStarted = true;
		transform.localScale = Vector3.one;
		EnableBlink();
	}

	private void OnDragDropEnd(GameObject surface)
	{
		transform.localScale = Vector3.one * 0.64f;
		dragStarted = false;
		detected = false;
		DisableBlink();
	}
}
