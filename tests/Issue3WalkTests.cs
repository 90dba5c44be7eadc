/*
 * These tests cover walking: a tap on the world sends the player toward the point, and the
 * InteractiveObject there acts only on arrival. Walked polls up to 600 frames until the player's x
 * is within 0.1 of the goal. Further tests check the default message and sound of an object
 * without logic, the route across floors through a stair and a door pair, and a high object that
 * needs something to stand on.
 */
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
		// Five frames after the tap the player is only part of the way, between 0.1 and 1, and the
		// lamp has not acted yet.
		Assert.InRange(Scene.Player.transform.position.x, 0.1f, 1f);
		Assert.False(light.activeSelf);
		Assert.True(Walked(4));
		Host.RunFrames(2);
		Assert.True(light.activeSelf);
		// On arrival the player is expected to stop fully, with zero velocity.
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

	static Door Door(string name, float x, float y, int floor, int direction)
	{
		Door door = Logic<Door>(Io(name, x, y));
		door.floor = floor;
		door.direction = direction;
		return door;
	}

	[Fact]
	public void WalkToAnotherFloorClimbsTheStairAndPassesTheDoor()
	{
		Scene.Level();
		Floor(1, 0);
		Floor(2, 8);
		Stair stair = Logic<Stair>(Io("stair", 2, 0));
		stair.OneTime = false;
		stair.point = stair.transform;
		stair.stairCollider = World.Add<BoxCollider2D>("steps", stair.transform);
		Door down = Door("door1", 5, 0, 1, 1), up = Door("door2", 5, 8, 2, -1);
		down.stair = stair;
		stair.door = down;
		down.pair = up;
		up.pair = down;
		SpriteRenderer light = World.Add<SpriteRenderer>("light", Scene.Player.transform);
		CharacterLamp lamp = Scene.Player.gameObject.AddComponent<CharacterLamp>();
		lamp.darkFloors = new[] { 2 };
		lamp.lightRend = light;
		light.enabled = false;
		GameObject book = new GameObject("book");
		book.SetActive(false);
		Logic<EnableObject>(Io("shelf", 8, 8)).target = book;
		Host.RunFrames(1);
		Assert.False(stair.stairCollider.enabled);
		TapWorld(new Vector3(8, 8, 0));
		Assert.True(Walked(2));
		Host.RunFrames(2);
		Assert.True(stair.stairCollider.enabled);
		Assert.Equal(1, Scene.Player.currentFloor);
		Assert.True(Walked(5));
		Host.RunFrames(2);
		Assert.Equal(2, Scene.Player.currentFloor);
		Assert.True(light.enabled);
		Assert.True(Host.RunUntil(() => book.activeSelf, 600));
		World.NoErrors();
	}

	[Fact]
	public void HighObjectsNeedSomethingToStandOn()
	{
		Scene.Level();
		Floor();
		UILabel said = BubbleLabel();
		InteractiveObject shelf = Io("shelf", 3, 2);
		shelf.ignoreHeight = false;
		GameObject book = new GameObject("book");
		book.SetActive(false);
		Logic<EnableObject>(shelf).target = book;
		Host.RunFrames(1);
		TapWorld(new Vector3(3, 2, 0));
		Assert.True(Walked(3));
		Host.RunFrames(2);
		Assert.Equal("TooHight", said.text);
		Assert.False(book.activeSelf);
		GameObject stool = new GameObject("stool");
		stool.layer = Layer("Interactive");
		stool.transform.position = new Vector3(2.5f, 0, 0);
		stool.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
		stool.AddComponent<AddHeightObject>();
		TapWorld(new Vector3(3, 2, 0));
		Host.RunFrames(2);
		Assert.True(book.activeSelf);
		Assert.Equal(new Vector3(2.5f, 2, 0), Scene.Player.transform.position);
		World.NoErrors();
	}
}
