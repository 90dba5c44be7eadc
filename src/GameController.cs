using UnityEngine;

/// <summary>
/// Per-level controller: finishes the level and returns to the level menu.
/// </summary>
public class GameController : Singleton<GameController>
{
	public const string menuScene = "LevelsScene";

	public void levelFinished()
	{
		UserData.instance.CurrentLevelCompleted();
		GameEvents.LevelComplete();
		// The win popup is shown from here.
	}

	public void goToMenu()
	{
		Fading fading = FindObjectOfType<Fading>();
		if (fading != null)
		{
			fading.loadLevel(menuScene, 0f);
		}
		else
		{
			Application.LoadLevel(menuScene);
		}
	}
}
