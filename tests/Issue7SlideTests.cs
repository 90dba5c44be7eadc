/*
 * Builds small puzzle prefabs in code, opens each through a ShowPuzzle, and drives them with
 * simulated drags, flicks and trigger messages. The facts check positions, colors, completion
 * counts and the state a puzzle keeps when it is closed and reopened. Root builds each prefab
 * inactive and Seal activates it, so every puzzle field is set before the puzzle's own startup
 * runs. The done field counts PuzzleComplete callbacks, and World.NoErrors near the end makes any
 * logged error fail the fact.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Issue7Helpers;

public class Issue7SlideTests
{
	/// <summary>
	/// xUnit creates a new instance of the class for each fact, so this count starts at zero in
	/// every one.
	/// </summary>
	int done;
	/// <summary>
	/// Mixed with Color.red this gives the purple (0.5, 0, 0.5) expected in the glass board fact.
	/// </summary>
	static readonly Color Blue = new Color(0, 0, 1);

	/// <summary>
	/// Ball1 starts at local (-3, 0) on the row of the only hole at (3, 0). Ball2 starts at (0, 3),
	/// straight above the wall at (0, -3).
	/// </summary>
	static BallMovingPuzzle Balls()
	{
		var p = Root<BallMovingPuzzle>();
		p.balls = new List<GameObject>();
		p.ballHighlight = At(p, "hl", 0, 0);
		p.BallForce = 5;
		p.balls.Add(Obj(p, "Ball1", -3, 0, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(BallPuzzleHelper)));
		p.balls.Add(Obj(p, "Ball2", 0, 3, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(BallPuzzleHelper)));
		// Kinematic bodies ignore gravity, so a ball changes position only when the puzzle moves
		// it.
		foreach (var b in p.balls) b.rigidbody2D.isKinematic = true;
		Add<BoxCollider2D>(p, "hole1", 3, 0).isTrigger = true;
		Add<BoxCollider2D>(p, "wall", 0, -3);
		return Seal(p);
	}

	/// <summary>
	/// Drag messages go to the puzzle, not to the ball. The mouse starts on the ball and has moved
	/// by (dx, dy) a frame later. Thirty frames after release give the ball time to travel before
	/// the caller checks where it is.
	/// </summary>
	static void Flick(BallMovingPuzzle p, Component ball, float dx, float dy)
	{
		Mouse(ball.transform.position);
		Send(p, "OnDragStart");
		Host.RunFrames(1);
		Mouse(ball.transform.position + new Vector3(dx, dy));
		Host.RunFrames(1);
		Send(p, "OnDragEnd");
		Host.RunFrames(30);
	}

	[Fact]
	public void BallFlickedAlongItsAxisIntoTheHolesCompletes()
	{
		Scene.Level();
		var p = Scene.Open<BallMovingPuzzle>(Show(Balls(), () => done++));
		Transform b1 = p.balls[0].transform, b2 = p.balls[1].transform;
		// Flicking the wall, which is not in the balls list, has no assertion of its own; only
		// World.NoErrors covers it.
		Flick(p, p.transform.Find("wall"), 3, 0);
		// A drag of only (0.3, 0.1) is expected to leave Ball1 exactly at its start.
		Flick(p, b1, 0.3f, 0.1f);
		Assert.Equal(new Vector3(-3, 0, 0), b1.localPosition);
		// Here dx 2 outweighs dy 0.6, and Ball1 is expected to move along x only. Its y stays 0
		// and its x ends between its start and the hole.
		Flick(p, b1, 2, 0.6f);
		Assert.InRange(b1.localPosition.x, -2.9f, 3);
		Assert.Equal(0, b1.localPosition.y);
		// The hole trigger hides the ball, but with Ball2 still out the puzzle is not complete.
		Send(b1, "OnTriggerEnter2D", p.transform.Find("hole1").collider2D);
		Assert.False(b1.gameObject.activeSelf);
		Assert.Equal(0, done);
		// Here dy -2 outweighs dx -0.5, so Ball2 moves along y only and its x stays 0. Sending it
		// into the hole then completes the puzzle.
		Flick(p, b2, -0.5f, -2);
		Assert.Equal(0, b2.localPosition.x);
		Send(b2, "OnTriggerEnter2D", p.transform.Find("hole1").collider2D);
		World.NoErrors();
		Assert.Equal(1, done);
	}

	[Fact]
	public void BallStopsAtAWallReopensWhereLeftAndRestarts()
	{
		Scene.Level();
		ShowPuzzle show = Show(Balls(), () => done++);
		var p = Scene.Open<BallMovingPuzzle>(show);
		Transform b2 = p.balls[1].transform;
		Flick(p, b2, 0, -1);
		// After the wall hit Ball2 must not move over ten more frames, and it must be below its
		// start of 3.
		Hit(b2, p.transform.Find("wall"));
		float y = b2.localPosition.y;
		Host.RunFrames(10);
		Assert.Equal(y, b2.localPosition.y);
		Assert.True(y < 3);
		// Ball1 goes into the hole before closing. After reopening it must still be hidden, and
		// Ball2 must be where it stopped.
		Send(p.balls[0].transform, "OnTriggerEnter2D", p.transform.Find("hole1").collider2D);
		Scene.Close();
		p = Scene.Open<BallMovingPuzzle>(show);
		Assert.False(p.balls[0].activeSelf);
		Assert.Equal(y, p.balls[1].transform.localPosition.y);
		// Restart shows Ball1 again and puts Ball2 back at its start. Done stays 0, because at no
		// point were both balls in the hole.
		p.Restart();
		Assert.True(p.balls[0].activeSelf);
		Assert.Equal(new Vector3(0, 3, 0), p.balls[1].transform.localPosition);
		World.NoErrors();
		Assert.Equal(0, done);
	}

	[Fact]
	public void CatapultSliderSetsTensionAndFireReleasesTheApple()
	{
		Scene.Level();
		// The catapult arm lives in the level, not in the prefab. It reaches the puzzle through
		// externalData together with a fire delay of 0.5.
		CatapultWorld w = World.Add<CatapultWorld>("catapult");
		w.hand = Add<Rigidbody2D>(w, "hand");
		w.handJoint = w.hand.gameObject.AddComponent<HingeJoint2D>();
		w.handJoint.limits = new JointAngleLimits2D { min = -10, max = 50 };
		w.applePlace = At(w.hand, "place", 1, 0);
		w.force = 100;
		// The apple starts at the scene root. One frame after opening it must be parented to the
		// hand and kinematic.
		Rigidbody2D apple = Add<Rigidbody2D>(null, "apple", 1, 0, typeof(CircleCollider2D), typeof(AddToInventoryLogic));
		var c = Root<Catapult>();
		c.slider = Add<LimitedSlider>(c, "slider", 0, -3);
		// The knob starts on minPos at x -2, and the slider range runs to maxPos at x 2 along x
		// only.
		c.slider.slider = Add<Drag>(c.slider, "knob", -2, 0, typeof(BoxCollider2D));
		c.slider.minPos = At(c.slider, "min", -2, 0);
		c.slider.maxPos = At(c.slider, "max", 2, 0);
		c.slider.limitX = true;
		c.destroyOnComplete = true;
		ShowPuzzle show = Show(Seal(c), () => done++);
		show.externalData.Add("catapult", w);
		show.externalData.Add("fireDelay", 0.5f);
		c = Scene.Open<Catapult>(show);
		Host.RunFrames(1);
		Assert.Same(w.hand.transform, apple.transform.parent);
		Assert.True(apple.isKinematic);
		// Dropping the knob at x 0 puts it halfway between -2 and 2, so the value is 0.5 and the
		// hand's z angle is expected at 340.
		DragTo(c.slider.slider, 0, -2);
		Assert.Equal(0.5f, c.slider.value, 3);
		Assert.Equal(340, w.hand.transform.localEulerAngles.z, 2);
		// x 6 lies past maxPos at 2, so the value is clamped to 1.
		DragTo(c.slider.slider, 6, -3);
		Assert.Equal(1, c.slider.value);
		Assert.Equal(0, done);
		// Firing frees the apple from the hand, makes it dynamic and completes the puzzle at once.
		// Because destroyOnComplete is true, the puzzle object is gone within 20 frames.
		c.OnFireButtonClick();
		Assert.Null(apple.transform.parent);
		Assert.False(apple.isKinematic);
		Assert.Equal(1, done);
		Host.RunFrames(20);
		// Unity's overloaded == returns true for a destroyed object, so this checks that the
		// puzzle was destroyed.
		Assert.True(c == null);
		// The hand is still at rest 20 frames after firing and is turning 20 frames later. The
		// lower joint limit ends at its configured -10.
		Assert.Equal(0, w.hand.angularVelocity);
		Host.RunFrames(20);
		Assert.True(w.hand.angularVelocity > 0);
		Assert.Equal(-10, w.handJoint.limits.min);
		World.NoErrors();
	}

	/// <summary>
	/// Two bucks stand at x 0 and 3. Each slider runs from local y -2 to 2 over a maxValue of 10,
	/// and the targets are 3 and 7.
	/// </summary>
	static ChemicalPuzzle Chemical()
	{
		var p = Root<ChemicalPuzzle>();
		p.levelsForComlepte = new[] { 3, 7 };
		p.bucks = new Buck[2];
		for (int i = 0; i < 2; i++)
		{
			Buck b = p.bucks[i] = Add<Buck>(p, "buck" + i, i * 3, 0);
			b.maxValue = 10;
			b.minPos = At(b, "min", 0, -2);
			b.maxPos = At(b, "max", 0, 2);
			b.levelText = Add<TextMesh>(b, "text", 0, 3, typeof(Renderer));
			b.liquid = Add<SpriteRenderer>(b, "liquid");
			b.slider = Obj(b, "slider", 0, -2, typeof(BoxCollider2D), typeof(Drag)).transform;
			b.slider.gameObject.AddComponent<Slider>().puzzle = p;
		}
		p.itemToGive = Add<AddToInventoryLogic>(p, "flask", 0, 4, typeof(BoxCollider2D));
		p.itemToGive.objectToAdd = "flask";
		return Seal(p);
	}

	[Fact]
	public void ChemicalLevelsAtTargetGiveTheItemAndLockOnReopen()
	{
		Scene.Level();
		Scene.ItemPrefab<InteractWith>("flask");
		ShowPuzzle show = Show(Chemical(), () => done++);
		var p = Scene.Open<ChemicalPuzzle>(show);
		Host.RunFrames(1);
		Assert.False(p.itemToGive.collider2D.enabled);
		// World y -0.6 lies 1.4 of the 4 units above minPos, which is 35% of the range, or 3.5 of
		// 10, and the label must read "3".
		DragTo(p.bucks[0].slider, 0, -0.6f);
		Assert.Equal("3", p.bucks[0].levelText.text);
		// y 3 is past maxPos at 2, so the level clamps at 10.
		DragTo(p.bucks[1].slider, 3, 3);
		Assert.Equal(10, p.bucks[1].intLevel);
		Scene.Close();
		// Reopening must keep bucket 0 at level 3.
		p = Scene.Open<ChemicalPuzzle>(show);
		Host.RunFrames(1);
		Assert.Equal(3, p.bucks[0].intLevel);
		// y 1 is three quarters of the range, 7.5 of 10, so bucket 1 is expected at its target of
		// 7. Both targets then hold, the puzzle completes and the flask becomes clickable.
		DragTo(p.bucks[1].slider, 3, 1);
		Assert.Equal(1, done);
		Assert.True(p.itemToGive.collider2D.enabled);
		p.itemToGive.Apply("Player");
		Assert.NotNull(Singleton<Inventory>.instance.getItemById("flask"));
		Scene.Close();
		// Once the flask has been taken, a third opening must have no item to give and no Drag on
		// the sliders, so the levels can no longer change.
		p = Scene.Open<ChemicalPuzzle>(show);
		Host.RunFrames(1);
		Assert.True(p.itemToGive == null);
		Assert.Null(p.bucks[0].slider.GetComponent<Drag>());
		World.NoErrors();
		Assert.Equal(1, done);
	}

	/// <summary>
	/// Three glasses sit at y 2 on x -3, 0 and 3, above a double-size board at (0, -2). The target
	/// is a string of glass values.
	/// </summary>
	static T Glasses<T>(string target) where T : ChemistryBoard
	{
		var p = Root<T>();
		p.target = target;
		p.checkedGlass = Add<BoxCollider2D>(p, "checked", 0, -2, typeof(SpriteRenderer)).transform;
		p.checkedGlass.localScale = new Vector3(2, 2, 1);
		Glass(p, "a", -3, Color.red);
		Glass(p, "b", 0, Blue);
		Glass(p, "erase", 3, Color.white);
		return Seal(p);
	}

	static void Glass(ChemistryBoard p, string value, float x, Color color)
	{
		var g = Add<ChemistryGlass>(p, value, x, 2, typeof(Drag), typeof(BoxCollider2D));
		g.value = value;
		g.board = p;
		g.checkedGlass = p.checkedGlass;
		Add<SpriteRenderer>(g, "Liquid").color = color;
	}

	[Fact]
	public void GlassesPouredOnTheBoardMixAndTheTargetSetCompletes()
	{
		Scene.Level();
		var p = Scene.Open<ChemistryGlassBoard>(Show(Glasses<ChemistryGlassBoard>("ab"), () => done++));
		Transform a = p.transform.Find("a"), b = p.transform.Find("b"), erase = p.transform.Find("erase");
		SpriteRenderer board = p.checkedGlass.GetComponent<SpriteRenderer>();
		// (5, -2) is off the board, so the color stays white.
		DragTo(a, 5, -2);
		Assert.Equal(Color.white, board.color);
		// A glass dropped on the board goes back to its start and colors the board red.
		DragTo(a, p.checkedGlass);
		Assert.Equal(new Vector3(-3, 2, 0), a.localPosition);
		Assert.Equal(Color.red, board.color);
		// Pouring a again and then erase brings the board back to white without completing.
		DragTo(a, p.checkedGlass);
		DragTo(erase, p.checkedGlass);
		Assert.Equal(Color.white, board.color);
		Assert.Equal(0, done);
		DragTo(b, p.checkedGlass);
		DragTo(a, p.checkedGlass);
		// After erase, b then a gives (0.5, 0, 0.5), the average of blue and red, and this matches
		// the target "ab".
		Assert.Equal(new Color(0.5f, 0, 0.5f), board.color);
		World.NoErrors();
		Assert.Equal(1, done);
	}

	[Fact]
	public void GlassesPouredOnTheOrderedBoardReportToIt()
	{
		Scene.Level();
		var p = Scene.Open<ChemistryBoard>(Show(Glasses<ChemistryBoard>("ba"), () => done++));
		DragTo(p.transform.Find("b"), p.checkedGlass);
		DragTo(p.transform.Find("a"), p.checkedGlass);
		// (0.75, 0.25, 0.5) averages red with (0.5, 0.5, 1), which is itself white averaged with
		// blue. So each pour onto this board is averaged with the current color.
		Assert.Equal(new Color(0.75f, 0.25f, 0.5f), p.checkedGlass.GetComponent<SpriteRenderer>().color);
		World.NoErrors();
		Assert.Equal(1, done);
	}

	[Fact]
	public void OrderedBoardNeedsThePourOrderAndKeepsItOnReopen()
	{
		Scene.Level();
		// A board with no glasses; pours are sent straight to OnGlassDragUp.
		var p = Root<ChemistryBoard>();
		p.target = "ba";
		p.checkedGlass = Add<SpriteRenderer>(p, "checked").transform;
		ShowPuzzle show = Show(Seal(p), () => done++);
		p = Scene.Open<ChemistryBoard>(show);
		// a then b does not match "ba". Erase resets the board, and the final b leaves white
		// averaged with blue, (0.5, 0.5, 1), which must survive close and reopen.
		p.OnGlassDragUp("a", Color.red);
		p.OnGlassDragUp("b", Blue);
		p.OnGlassDragUp("erase", Color.white);
		p.OnGlassDragUp("b", Blue);
		Scene.Close();
		p = Scene.Open<ChemistryBoard>(show);
		Host.RunFrames(1);
		Assert.Equal(new Color(0.5f, 0.5f, 1), p.checkedGlass.GetComponent<SpriteRenderer>().color);
		Assert.Equal(0, done);
		// a after the kept b completes the order "ba".
		p.OnGlassDragUp("a", Color.red);
		World.NoErrors();
		Assert.Equal(1, done);
	}

	/// <summary>
	/// Holes sit at x -2, 0 and 2. Needles start at x -1 and 1 on y -3. Target {1, 0, 1} asks for
	/// needles in holes 0 and 2 only.
	/// </summary>
	static DollPuzzle Doll()
	{
		var p = Root<DollPuzzle>();
		p.holesState = new int[3];
		p.targetStates = new[] { 1, 0, 1 };
		p.holes = new Transform[3];
		for (int i = 0; i < 3; i++) p.holes[i] = Add<BoxCollider2D>(p, "hole" + i, i * 2 - 2, 0).transform;
		p.needles = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			p.needles[i] = Obj(p, "needle" + i, i * 2 - 1, -3, typeof(Drag), typeof(BoxCollider2D)).transform;
			p.needles[i].localScale = Vector3.one * 0.2f;
		}
		return Seal(p);
	}

	[Fact]
	public void NeedlesInTheirHolesCompleteAndLock()
	{
		Scene.Level();
		var p = Scene.Open<DollPuzzle>(Show(Doll(), () => done++));
		Host.RunFrames(1);
		Transform n0 = p.needles[0], n1 = p.needles[1];
		// A needle snaps to any hole. Dragging it away then sends it home and leaves every hole
		// state 0.
		DragTo(n0, p.holes[1]);
		Assert.Equal(p.holes[1].position, n0.position);
		DragTo(n0, 5, 5);
		Assert.Equal(new Vector3(-1, -3, 0), n0.localPosition);
		Assert.Equal(new[] { 0, 0, 0 }, p.holesState);
		// Completion waits for both target holes. Once they are filled, both needle colliders are
		// disabled.
		DragTo(n0, p.holes[0]);
		Assert.Equal(0, done);
		DragTo(n1, p.holes[2]);
		Assert.Equal(1, done);
		Assert.False(n0.collider2D.enabled || n1.collider2D.enabled);
		World.NoErrors();
	}

	[Fact]
	public void DollReopensWithTheNeedlesInTheFilledHoles()
	{
		Scene.Level();
		ShowPuzzle show = Show(Doll(), () => done++);
		var p = Scene.Open<DollPuzzle>(show);
		Host.RunFrames(1);
		// After reopening, needle 0 must still sit in hole 2 and needle 1 must be back at its
		// start.
		DragTo(p.needles[0], p.holes[2]);
		Scene.Close();
		p = Scene.Open<DollPuzzle>(show);
		Host.RunFrames(1);
		World.NoErrors();
		Assert.Equal(p.holes[2].position, p.needles[0].position);
		Assert.Equal(new Vector3(1, -3, 0), p.needles[1].localPosition);
	}
}
