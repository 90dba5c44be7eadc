/*
 * Drives a vertical fill gauge from a slider. Each frame the slider is clamped between the min and
 * max markers, and its position becomes a level from 0 to 1. That level sets the liquid shader's
 * _Length, an integer readout of level times maxValue, and the slider position itself.
 */
using UnityEngine;

public class Buck : MonoBehaviour {
    public int maxValue;
	
	public Transform minPos;
	public Transform maxPos;
	public float level;
	public TextMesh levelText;
	public Transform slider;
	public SpriteRenderer liquid;

	[HideInInspector]
	public int intLevel;

	Vector3 min;
	Vector3 max;
	
	void Awake(){
	    min = minPos.transform.localPosition;
		max = maxPos.transform.localPosition;
		
		setValue(level);
	}
	
	void Start(){
		levelText.gameObject.renderer.sortingLayerName = "Zoomed";
		levelText.gameObject.renderer.sortingOrder = 3;
	}
	
	void Update(){
		Vector3 pos = slider.transform.localPosition;
		pos.y = Mathf.Clamp(pos.y, min.y, max.y);
		slider.transform.localPosition = pos;
		
		setValue((slider.transform.localPosition.y - min.y) / (max.y - min.y));
	}

	public void setValue(float value){
		level = value;
		liquid.material.SetFloat("_Length", level);
		// The cast truncates: a level of 0.999 with maxValue 10 shows 9.
		intLevel = (int)(level * maxValue);
		levelText.text = intLevel.ToString();

		Vector3 pos = slider.transform.localPosition;
		// Example: min.y 0, max.y 2 and value 0.5 put the slider at y 1.
		pos.y = min.y + value * Mathf.Abs(max.y - min.y);
		slider.transform.localPosition = pos;
	}
}
