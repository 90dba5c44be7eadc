using UnityEngine;
using Xunit;
using static Issue3Helpers;

public class Issue3WalkTests
{
	static bool Walked(float x) { return Host.RunUntil(() => Mathf.Abs(Scene.Player.transform.position.x - x) < 0.1f, 600); }

	[Fact]
	public void PlayerWalksToTheTapAndInteractsOnArrival()
	{
		Scene.Level();
		Floor();
		GameObject light = new GameObject("light");
		light.SetActive(false);
		InteractiveObject lamp = Io("lamp", 4, 0);
		Logic<EnableObject>(lamp).target = light;
		Host.RunFrames(1);
		TapWorld(new Vector3(4, 0.2f, 0));
		Host.RunFrames(5);
		Assert.InRange(Scene.Player.transform.position.x, 0.1f, 1f);
		Assert.False(light.activeSelf);
		Assert.True(Walked(4));
		Host.RunFrames(2);
		Assert.True(light.activeSelf);
		Assert.Equal(Vector2.zero, Scene.Player.rigidbody2D.velocity);
		World.NoErrors();
	}

	[Fact]
	public void ArrivalWithoutLogicSaysTheDefaultAndPlaysItsSound()
	{
		Scene.Level();
		Floor();
		UILabel said = BubbleLabel();
		InteractiveObject wall = Io("wall", -3, 0);
		wall.defaultSound = "knock";
		Host.RunFrames(1);
		TapWorld(new Vector3(-3, 0, 0));
		Assert.True(Walked(-3));
		Host.RunFrames(2);
		Assert.Equal(Localization.Get("NothingToDo"), said.text);
		Assert.True(Logged("Sound not found: knock"));
		World.NoErrors();
	}
}
