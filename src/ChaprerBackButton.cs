/*
 * On click, destroys every level entry under the grid, shows the chapters panel again and hides
 * the completed-levels label.
 */
using UnityEngine;

public class ChaprerBackButton : MonoBehaviour 
{
	public Transform levelsGrid;
	public Transform chaptersPanel;

	public UILabel completedLevelsCount;
	
	void OnClick()
	{
		foreach(Transform level in levelsGrid) 
			Destroy(level.gameObject);
		
		chaptersPanel.gameObject.SetActive(true);
		completedLevelsCount.gameObject.SetActive(false);
	}
}
