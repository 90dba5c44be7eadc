using UnityEngine;

/// <summary>
/// Shows a string field as a dropdown of the chosen list (editor drawer); no effect at run time.
/// </summary>
public class SelectFromListAttribute : PropertyAttribute {
	public SelectFromListAttribute(SelectFromListOptions options) {
	}
}
