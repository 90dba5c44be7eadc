using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Issue8Helpers;

public class Issue8LevelFlowTests
{
	[Fact]
	public void HudOpensAndClosesZoomPauseRefillAndTaskPopups()
	{
		Level();
		CameraZoomOnTouch zoom = Scene.MainCamera.gameObject.AddComponent<CameraZoomOnTouch>();
		HudController hud = Hud();
		Host.RunFrames(1);
		TaskPopup task = hud.taskPopup.GetComponent<TaskPopup>();
		int closed = 0;
		task.OnPopupClosed += () => closed++;
		Assert.True(task.gameObject.activeSelf);
		Click(task);
		Assert.Equal(1, closed);
		Assert.False(task.gameObject.activeSelf || task.coll.activeSelf);

		Click(hud.cameraZoomBtn);
		Assert.Equal(CameraState.ZOOMED, zoom.state);
		Scene.Open<WaterPuzzle>(Scene.Shower(Puzzle()));
		Assert.True(hud.closeZoomedBtn.gameObject.activeSelf && hud.hintBtn.activeSelf);
		Assert.False(hud.cameraZoomBtn.gameObject.activeSelf);
		Click(hud.closeZoomedBtn);
		Assert.Null(ZoomObjectContainer.instance.zoomedObject);
		Assert.False(hud.closeZoomedBtn.gameObject.activeSelf || hud.hintBtn.activeSelf);
		Click(hud.cameraZoomBtn);
		Assert.Equal(CameraState.FREE, zoom.state);

		List<bool> paused = new List<bool>();
		hud.pausePopup.OnPouseButtonClick += paused.Add;
		Click(hud.transform, "PauseBtn");
		Assert.True(hud.pausePopup.gameObject.activeSelf);
		Assert.Equal(new[] { true }, paused);
		Click(hud.transform, "RefillBtn");
		Assert.True(hud.refillPopup.activeSelf);
		World.NoErrors();
	}
	static HudController EndLevel(int chapter = 2, int level = 1)
	{
		Level("Level" + chapter + "-" + level);
		Host.SetScenes(StartUp.Scenes());
		World.Add<ReadSceneNames>().scenes = StartUp.Scenes();
		Application.LoadLevel("Level" + chapter + "-" + level);
		World.Add<GameController>();
		return Hud();
	}

	[Fact]
	public void FinalLockEndsTheLevelWithTheEndPopupAndTheTargetItem()
	{
		HudController hud = EndLevel();
		GameObject key = Scene.Prefab("doorkey", "Inventory/doorkey", typeof(UI2DSprite), typeof(BoxCollider), typeof(InteractWith));
		key.GetComponent<UI2DSprite>().sprite2D = Sprite.Create(null, new Rect(0, 0, 8, 8), Vector2.zero);
		Inventory.instance.addToInventory("doorkey");
		InteractiveObject door = Off<InteractiveObject>("ExitDoor");
		door.tag = "Interactive";
		door.gameObject.layer = LayerMask.NameToLayer("Interactive");
		door.gameObject.AddComponent<FinalLock>().OneTime = false;
		door.gameObject.SetActive(true);
		int completed = 0;
		System.Action onComplete = () => completed++;
		GameEvents.onLevelComplete += onComplete;
		door.InteractWith("Player");
		Seconds(1.5f);
		GameEvents.onLevelComplete -= onComplete;
		Assert.Equal(1, completed);
		Assert.Equal(LevelState.Completed, UserData.instance.GetLevelState("Level2-1"));
		Assert.True(hud.energyPanel.activeSelf);
		Assert.False(hud.winPopup.activeSelf);
		Seconds(1);
		Transform flying = hud.winPopup.transform.Find("ItemSprite");
		Assert.True(hud.winPopup.activeSelf);
		Assert.Same(key.GetComponent<UI2DSprite>().sprite2D, flying.GetComponent<UI2DSprite>().sprite2D);
		Seconds(1);
		Assert.True(flying.gameObject.activeSelf);
		Assert.True(Inventory.instance.getItemById("doorkey") == null);
		Click(hud.transform, "MenuBtn");
		Assert.Equal("LevelsScene", Application.loadedLevelName);
		World.NoErrors();
	}
}
