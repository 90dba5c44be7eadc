/*
 * Moves a syringe head along the segment from p0 to p1 and maps its position to a fill value from
 * 0 to 1. That value is written to the liquid material's _Length property whenever liquid display
 * is enabled.
 */
using UnityEngine;

public class Syringe : MonoBehaviour {
	public SpriteRenderer liquid;
	public Transform head;
	public Transform p0; // min
	public Transform p1;

	private bool getLiquid = true;
	
	public Color LiquidColor
	{
		get { return liquid.color; }
		set { liquid.color = value; }
	}
	
	public float value
	{
		get {
			Vector2 trueScale = head.position - p0.position;
			Vector2 inflate = p1.position - p0.position;
			// Distance ratio, clamped to 0..1. With p0 at (0,0), p1 at (0,4) and the head at
			// (0,1), value is 0.25. The Vector2 conversion drops z.
			return Mathf.Clamp01(trueScale.magnitude / inflate.magnitude);
		}
		set {
			// The setter does not clamp; a value of 0.5 puts the head midway between p0 and p1.
			Vector3 inflate = (p1.position - p0.position) * value;
			head.position = p0.position + inflate;
			if(getLiquid)
				calcLiquid();
		}
	}

	void Awake() {
	}

	void Start() {
		calcLiquid();
	}
	
	void Update () {
	
	}
	
	void calcLiquid() {
		liquid.material.SetFloat("_Length", value);
	}
	
	public void setLiquidEnabled(bool toogle) {
		getLiquid = toogle;
		if(toogle)
			calcLiquid();
		else
			liquid.material.SetFloat("_Length", 0f);
	}
	
	public void OnHeadMoved()
	{
		Vector3 pos = head.position;
		// Each axis is clamped separately, so p0's coordinate must be no greater than p1's on each
		// axis.
		head.position = new Vector3( Mathf.Clamp(pos.x, p0.GetPositionX(), p1.GetPositionX()),
		                            Mathf.Clamp(pos.y, p0.GetPositionY(), p1.GetPositionY()),
		                            pos.z);
		if(getLiquid)
			calcLiquid();
	}
}
