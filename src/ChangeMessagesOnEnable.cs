using UnityEngine;

/// <summary>
/// When enabled, replaces the default messages of the InteractiveObject on the same object.
/// </summary>
public class ChangeMessagesOnEnable : MonoBehaviour {
	[Multiline]
	public string[] messages;

	void OnEnable () {
		GetComponent<InteractiveObject>().defaultMessages = messages;
	}
}
