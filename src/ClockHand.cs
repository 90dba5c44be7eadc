using UnityEngine;
using System;

/// <summary>
/// Clock hand turned by dragging; on release it snaps to one of positions marks (index 0 at twelve, counting clockwise).
/// </summary>
public class ClockHand : MonoBehaviour {

	public int positions = 12;
	public int index;

	/// <summary>
	/// Raised when the player leaves the hand on a new mark; setIndex does not raise it.
	/// </summary>
	public event Action<ClockHand> OnValueChange;

	void OnMouseDrag()
	{
		// Points the hand's up axis at the pointer.
		Vector3 difference = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
		transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg - 90);
	}

	void OnMouseUp()
	{
		int old = index;
		int mark = Mathf.RoundToInt(-transform.eulerAngles.z * positions / 360f) % positions;
		setIndex(mark < 0 ? mark + positions : mark);
		if (index != old && OnValueChange != null)
			OnValueChange(this);
	}

	public void setIndex(int value)
	{
		index = value;
		transform.eulerAngles = new Vector3(0, 0, -index * 360f / positions);
	}
}
