using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Key button of a zoomed puzzle: a click runs the onClick delegates with current set to this button.
/// </summary>
public class PuzzleButton : MonoBehaviour {

	/// <summary>
	/// The clicked button while its onClick delegates run, so they can read its name.
	/// </summary>
	public static PuzzleButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnMouseDown()
	{
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}
