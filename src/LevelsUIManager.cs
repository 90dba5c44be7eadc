using UnityEngine;

/// <summary>
/// Level-select scene manager; restoreByBtn marks a purchase restore the player asked for with the restore button.
/// </summary>
public class LevelsUIManager : MonoBehaviour {
	public bool restoreByBtn;
}
