using UnityEngine;

/// <summary>
/// Per-level controller: starts the hidden-coin spawner, finishes the level (marked completed, HUD win popup) and
/// returns to the level menu.
/// </summary>
public class GameController : Singleton<GameController>
{
	const string menuScene = "LevelsScene";

	void Start()
	{
		Singleton<CoinSpawner>.instance.start();
	}

	public void levelFinished()
	{
		UserData.instance.CurrentLevelCompleted();
		GameEvents.LevelComplete();
		HudController hud = FindObjectOfType<HudController>();
		if (hud != null)
			hud.ShowWinPopup();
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
