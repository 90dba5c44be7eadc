using UnityEngine;
using System;

/// <summary>
/// Button of a code panel: raises OnButtonDown and OnButtonUp with itself; value is the symbol it enters.
/// </summary>
public class ColorSafeButton : MonoBehaviour {

	public string value;

	public event Action<ColorSafeButton> OnButtonDown;
	public event Action<ColorSafeButton> OnButtonUp;

	void OnMouseDown()
	{
		if (OnButtonDown != null)
			OnButtonDown(this);
	}

	void OnMouseUp()
	{
		if (OnButtonUp != null)
			OnButtonUp(this);
	}
}
