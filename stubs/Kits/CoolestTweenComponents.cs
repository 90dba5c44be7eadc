// Stand-in for CoolestTween's tweener components (CBaseTweener, CTweenPosition, CTweenColor): set up in the inspector,
// played forward (start -> end) or in reverse (back to the start) over `duration` seconds.
using System.Reflection;
using UnityEngine;

public abstract class CBaseTweener : MonoBehaviour
{
	public float duration = 1f;
	/// <summary>At the end of a play, completeAction is called by name on completeHandler (private methods too).</summary>
	public MonoBehaviour completeHandler;
	public string completeAction;

	float factor;
	int direction;

	public void playForward()
	{
		if (factor <= 0f) begin();
		direction = 1;
	}

	public void playReverse() { direction = -1; }

	/// <summary>Called when a forward play starts from the beginning: read the start value.</summary>
	protected virtual void begin() { }

	/// <summary>Sets the tweened value for t in [0, 1].</summary>
	protected abstract void apply(float t);

	protected void Update()
	{
		if (direction == 0) return;
		factor = duration > 0f ? Mathf.Clamp01(factor + direction * Time.deltaTime / duration) : (direction > 0 ? 1f : 0f);
		apply(factor);
		if (factor != (direction > 0 ? 1f : 0f)) return;
		direction = 0;
		if (completeHandler == null || string.IsNullOrEmpty(completeAction)) return;
		for (System.Type type = completeHandler.GetType(); type != null; type = type.BaseType)
		{
			MethodInfo method = type.GetMethod(completeAction, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (method != null) { method.Invoke(completeHandler, null); return; }
		}
	}
}

/// <summary>Moves the object (world space) from where it is when the play starts to toPosition.</summary>
public class CTweenPosition : CBaseTweener
{
	public Vector3 toPosition;
	Vector3 fromPosition;

	protected override void begin() { fromPosition = transform.position; }
	protected override void apply(float t) { transform.position = fromPosition + (toPosition - fromPosition) * t; }
}

/// <summary>Fades the SpriteRenderer's colour from fromColor to toColor.</summary>
public class CTweenColor : CBaseTweener
{
	public Color fromColor = Color.white;
	public Color toColor = Color.white;

	protected override void apply(float t)
	{
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		if (sr != null)
			sr.color = new Color(fromColor.r + (toColor.r - fromColor.r) * t, fromColor.g + (toColor.g - fromColor.g) * t,
				fromColor.b + (toColor.b - fromColor.b) * t, fromColor.a + (toColor.a - fromColor.a) * t);
	}
}
