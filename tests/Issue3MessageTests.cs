/*
 * Checks the message UI: the HUD toast's fade timing, the picture popup's callbacks and content,
 * the Popup button callbacks, and the per-level action summary that LevelActionsTracker logs when
 * a level finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Issue3Helpers;

public class Issue3MessageTests
{
	[Fact]
	public void ToastFadesInAndOutAndPopupsCallBack()
	{
		World.Fresh();
		// Built inactive so its setup runs only after the fields below are set.
		HudDialog toast = Hidden<HudDialog>("hud");
		UILabel text = World.Add<UILabel>("label", toast.transform);
		text.gameObject.AddComponent<TweenAlpha>();
		// At 60 frames per second the text fades in for 0.25 s and stays 1 s, so it is fully shown
		// at frame 30. Then comes the 0.25 s fade out, so it is gone by frame 90.
		toast.stayDuration = 1;
		toast.showAlphaTime = toast.hideAlpaTime = 0.25f;
		toast.gameObject.SetActive(true);
		toast.showText("Hello", Philosopher.MessageFontSize);
		Host.RunFrames(30);
		Assert.Equal("Hello", text.text);
		Assert.Equal(1f, text.alpha);
		Assert.Equal(Philosopher.MessageFontSize, text.fontSize);
		Host.RunFrames(60);
		Assert.Equal(0f, text.alpha);

		PicturePopup picture = Hidden<PicturePopup>("picture");
		picture.container = World.Add<Transform>("container", picture.transform).gameObject;
		picture.panelTween = World.Add<TweenScale>("panel", picture.container.transform);
		picture.ui2DSprite = World.Add<UI2DSprite>("sprite", picture.panelTween.transform);
		picture.gameObject.SetActive(true);
		List<bool> shown = new List<bool>();
		// The popup reports true when shown and false when closed.
		picture.popupAction += shown.Add;
		Sprite hint = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
		picture.show(hint);
		Host.RunFrames(70);
		Assert.Same(hint, picture.ui2DSprite.sprite2D);
		picture.OnClose();
		Host.RunFrames(70);
		Assert.False(picture.container.activeSelf);
		Assert.Equal(new[] { true, false }, shown);

		Popup dialog = World.Add<Popup>("dialog");
		UIButton yes = World.Add<UIButton>("Yes", dialog.transform), no = World.Add<UIButton>("No", dialog.transform);
		// Both buttons route to one handler, which picks the callback registered under the
		// button's name.
		yes.onClick.Add(new EventDelegate(dialog, "OnBtnClick"));
		no.onClick.Add(new EventDelegate(dialog, "OnBtnClick"));
		string answer = null;
		System.Action<Popup> refuse = p => answer = "no";
		dialog.RegisterButtonCallback("Yes", p => answer = "yes");
		dialog.RegisterButtonCallback("No", refuse);
		// Unregistering with the same delegate instance removes it, so clicking No does nothing.
		dialog.UnregisterButtonCallback("No", refuse);
		no.SendMessage("OnClick");
		Assert.Null(answer);
		yes.SendMessage("OnClick");
		Assert.Equal("yes", answer);
		World.NoErrors();
	}

	[Fact]
	public void PicturePopupKeepsTheContentShownAfterAClose()
	{
		World.Fresh();
		PicturePopup picture = Issue9Helpers.Pictures();
		Transform prefab = World.Add<Transform>("content");
		// Two rounds: each show clones the content under the panel, and the clone is gone again
		// before the next show.
		for (int i = 0; i < 2; i++)
		{
			Assert.Null(picture.panelTween.transform.Find("content(Clone)"));
			picture.show(prefab);
			Host.RunFrames(70);
			Assert.NotNull(picture.panelTween.transform.Find("content(Clone)"));
			picture.OnClose();
			Host.RunFrames(70);
		}
		World.NoErrors();
	}

	[Fact]
	public void TrackerReportsEachLevelsActions()
	{
		Scene.Level();
		Host.SetScenes("StartScene", "LevelsScene", "Level1-1", "Level1-2");
		// The tracker is destroyed in finally so it stops listening before other tests run.
		LevelActionsTracker tracker = World.Add<LevelActionsTracker>();
		try
		{
			Scene.ItemPrefab<InteractWith>("key");
			Scene.ItemPrefab<PlaceFromInventory>("plank");
			Item("key");
			Item("plank");
			Singleton<Inventory>.instance.ItemUsed("plank", ItemUsedType.Place);
			Item("plank");
			Singleton<Inventory>.instance.ItemUsed("key", ItemUsedType.Interact);
			Assert.True(Logged("GA design ItemCollected:key"));
			ShowPuzzle show = Scene.Shower(Steps(1));
			InteractivePuzzle puzzle = Scene.Open<InteractivePuzzle>(show);
			Host.RunFrames(1);
			Scene.Tap(puzzle.interactives[0]);
			Assert.True(Logged("GA design PuzzleSolved:Level1-1:steps"));
			Singleton<GameController>.instance.levelFinished();
			// Collected, used and solved actions are listed in order with a count of 4. The
			// placement is not listed, and the plank's second collection adds no entry.
			Assert.True(Logged("GA design LevelActions:Level1-1:Collected-key / Collected-plank / Used-key / Solved-steps /  4"));
			Application.LoadLevel("Level1-2");
			Host.RunFrames(2);
			Singleton<GameController>.instance.levelFinished();
			// A level with no actions logs an empty list and 0.
			Assert.True(Logged("GA design LevelActions:Level1-2: 0"));
			World.NoErrors();
		}
		finally
		{
			Object.Destroy(tracker.gameObject);
			Host.RunFrames(1);
		}
	}
}
