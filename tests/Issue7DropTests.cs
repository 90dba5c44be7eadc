/*
 * Tests drag-and-drop puzzles: an electric panel, a voltmeter, falling balls, a frog skeleton and
 * water buckets, all built with Issue7Helpers. Each test opens the prefab through a ShowPuzzle
 * whose completion callback increments done. It then drags parts onto targets or empty points with
 * DragTo and checks positions, states and done. Several tests close and reopen to check that
 * placements are kept. xUnit creates a new class instance per test, so done starts at 0 each time.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Issue7Helpers;

public class Issue7DropTests
{
	int done;

	static ElectricPanel Panel()
	{
		var p = Root<ElectricPanel>();
		p.pins = new System.Collections.Generic.List<Pin>();
		p.pinTargets = new System.Collections.Generic.List<Transform>();
		for (int i = 0; i < 2; i++)
		{
			// The pins sit at (0, -3) and (2, -3), with their targets above at y = 2.
			p.pins.Add(Add<Pin>(p, "pin" + i, i * 2, -3, typeof(BoxCollider2D)));
			p.pins[i].transform.localScale = Vector3.one * 0.2f;
			p.pinTargets.Add(Add<BoxCollider2D>(p, "target" + i, i * 2, 2).transform);
		}
		// A background collider scaled by 20 covers the panel.
		Add<BoxCollider2D>(p, "background").transform.localScale = Vector3.one * 20;
		return Seal(p);
	}

	[Fact]
	public void EveryPinOnItsOwnTargetPlaysElectricityAndCompletes()
	{
		Scene.Level();
		ShowPuzzle show = Show(Panel(), () => done++);
		var p = Scene.Open<ElectricPanel>(show);
		Host.RunFrames(1);
		Pin a = p.pins[0], b = p.pins[1];
		// Swapping the pins onto each other's targets does not complete the puzzle.
		DragTo(a, p.pinTargets[1]);
		DragTo(b, p.pinTargets[0]);
		Assert.Equal(0, done);
		DragTo(b, 5, 5);
		// A pin dropped on an empty point goes back to its start.
		Assert.Equal(new Vector3(2, -3, 0), b.transform.localPosition);
		DragTo(a, p.pinTargets[0]);
		Scene.Close();
		p = Scene.Open<ElectricPanel>(show);
		Host.RunFrames(1);
		Assert.Equal(p.pinTargets[0].position, p.pins[0].transform.position);
		// After reopen, pin 0 keeps its target and pin 1 stays at its start.
		Assert.Equal(new Vector3(2, -3, 0), p.pins[1].transform.localPosition);
		Assert.False(Logged("electricity"));
		DragTo(p.pins[1], p.pinTargets[1]);
		Assert.Equal(1, done);
		// The electricity sound is logged only once both pins sit on their own targets.
		Assert.True(Logged("electricity"));
		World.NoErrors();
	}

	[Fact]
	public void VoltmeterPinOnANumberSetsTheArrowAndFlagsAreKept()
	{
		Scene.Level();
		var p = Root<VoltmeterPuzzle>();
		p.pin = Add<Pin>(p, "pin", 0, -3, typeof(BoxCollider2D));
		p.pin.transform.localScale = Vector3.one * 0.2f;
		p.pin.gameObject.SetActive(false);
		p.targets = new[] { "1", "2" }.Select((n, i) => Add<BoxCollider2D>(p, n, i * 2, 2).transform).ToArray();
		p.arrow = At(p, "arrow", 0, 0);
		// The targets are named "1" and "2". Dropping on target "2" gives 20 degrees
		// (arrowAngles[2]), target "1" gives 10, and no target gives 0.
		p.arrowAngles = new float[] { 0, 10, 20, 30, 40 };
		p.dirt = Obj(p, "dirt", 0, 0);
		ShowPuzzle show = Show(Seal(p), () => done++);
		p = Scene.Open<VoltmeterPuzzle>(show);
		Host.RunFrames(1);
		p.dirt.SetActive(false);
		// The dirt and pin flags are set by calling the handlers directly, then checked after
		// reopen.
		p.ondDrtCleaned();
		p.pin.gameObject.SetActive(true);
		p.onPinEntered();
		Host.RunFrames(1);
		DragTo(p.pin, p.targets[1]);
		Assert.Equal(20, p.arrow.eulerAngles.z, 3);
		DragTo(p.pin, 5, 5);
		Assert.Equal(0, p.arrow.eulerAngles.z, 3);
		Scene.Close();
		p = Scene.Open<VoltmeterPuzzle>(show);
		Host.RunFrames(1);
		Assert.False(p.dirt.activeSelf);
		Assert.True(p.pin.gameObject.activeSelf);
		DragTo(p.pin, p.targets[0]);
		Assert.Equal(10, p.arrow.eulerAngles.z, 3);
		World.NoErrors();
		Assert.Equal(0, done);
	}

	static FallingBall BallPrefab(string color)
	{
		var b = Root<FallingBall>();
		b.color = color;
		b.gameObject.AddComponent<Drag>();
		b.gameObject.AddComponent<CircleCollider2D>().radius = 0.2f;
		return Seal(b);
	}

	static FallingBallsPuzzle Pipes()
	{
		var p = Root<FallingBallsPuzzle>();
		p.redPref = BallPrefab("red").transform;
		p.blackPref = BallPrefab("black").transform;
		// The free red and black balls start at (-3, 3) and (3, 3).
		p.RedBall = Obj(p, "red", -3, 3, typeof(Drag), typeof(CircleCollider2D), typeof(FallingBall)).transform;
		p.RedBall.GetComponent<FallingBall>().color = "red";
		p.blackBall = Obj(p, "black", 3, 3, typeof(Drag), typeof(CircleCollider2D), typeof(FallingBall)).transform;
		p.blackBall.GetComponent<FallingBall>().color = "black";
		p.pipes = new PipeForBalls[2];
		for (int i = 0; i < 2; i++)
		{
			p.pipes[i] = Add<PipeForBalls>(p, "truba", i * 2 - 1, 0, typeof(BoxCollider2D));
			p.pipes[i].startPos = At(p.pipes[i], "start", 0, 1);
			// endPos is local to each pipe, one unit below its centre.
			p.pipes[i].endPos = new Vector3(0, -1, 0);
		}
		p.targetState = new[] { 1, 2 };
		Add<BoxCollider2D>(p, "Ground", 0, -4);
		return Seal(p);
	}

	static FallingBall Free(string color)
	{
		// Only balls that still have Drag count as free; a landed ball loses its Drag.
		return Object.FindObjectsOfType<FallingBall>().First(b => b.color == color && b.GetComponent<Drag>() != null);
	}

	static void Drop(FallingBallsPuzzle p, string color, int pipe, bool lands = true)
	{
		FallingBall ball = Free(color);
		DragTo(ball, p.pipes[pipe]);
		if (lands) Hit(ball, p.transform.Find("Ground"));
		Host.RunFrames(1);
	}

	[Fact]
	public void BallsDroppedIntoPipesLandAndTheTargetStatesComplete()
	{
		Scene.Level();
		var p = Scene.Open<FallingBallsPuzzle>(Show(Pipes(), () => done++));
		Host.RunFrames(1);
		FallingBall red = Free("red");
		DragTo(red, p.pipes[0]);
		// A ball dragged into a pipe snaps to the pipe's start and gets a Rigidbody2D.
		Assert.Equal(p.pipes[0].startPos.position, red.transform.position);
		Assert.NotNull(red.rigidbody2D);
		Hit(red, p.transform.Find("Ground"));
		Host.RunFrames(1);
		Assert.Null(red.GetComponent<Drag>());
		// Once a ball lands, a fresh free ball of the same colour appears at its start.
		Assert.Equal(new Vector3(-3, 3, 0), Free("red").transform.localPosition);
		Drop(p, "black", 0, false);
		Assert.Equal(new Vector3(3, 3, 0), Free("black").transform.localPosition);
		// The pipe state is 1 with one landed ball and one ball that never hit the ground.
		Assert.Equal(1, p.pipes[0].state);
		Assert.Equal(0, done);
		Drop(p, "black", 1);
		World.NoErrors();
		Assert.Equal(1, done);
	}

	[Fact]
	public void FallingBallsReopenLandedAndRestartEmptiesThePipes()
	{
		Scene.Level();
		ShowPuzzle show = Show(Pipes(), () => done++);
		var p = Scene.Open<FallingBallsPuzzle>(show);
		Host.RunFrames(1);
		Drop(p, "black", 0);
		Scene.Close();
		p = Scene.Open<FallingBallsPuzzle>(show);
		Host.RunFrames(1);
		Assert.Equal(2, p.pipes[0].state);
		FallingBall landed = Object.FindObjectsOfType<FallingBall>().Single(b => b.GetComponent<Drag>() == null);
		// A ball that landed before the close is shown at its pipe's end point on reopen.
		Assert.Equal(p.pipes[0].transform.TransformPoint(p.pipes[0].endPos), landed.transform.position);
		p.restart();
		Host.RunFrames(1);
		// restart destroys the landed ball, empties the pipe and leaves the two free balls.
		Assert.True(landed == null);
		Assert.Equal(0, p.pipes[0].state);
		Assert.Equal(2, Object.FindObjectsOfType<FallingBall>().Length);
		Drop(p, "red", 0);
		Drop(p, "black", 1);
		World.NoErrors();
		Assert.Equal(1, done);
	}

	static FrogSkeletonPuzzleController Frog()
	{
		var p = Root<FrogSkeletonPuzzleController>();
		p.SkeletonModel = At(p, "model", 0, 0);
		p.SkeletonBones = At(p, "bones", 0, -3);
		// The bone positions under right are where correctly placed bones settle; b0's position is
		// (0, 0.3).
		Transform right = At(p, "right", 0, 0.3f);
		string[] tags = { "leg", "arm" };
		p.SkeletonModelBones = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			var slot = Add<ModelBoneController>(p.SkeletonModel, "s" + i, i * 2, 0, typeof(BoxCollider2D));
			slot.tag = tags[i];
			slot.rightBones = right;
			p.SkeletonModelBones[i] = slot.transform;
			At(right, "b" + i, i * 2, 0);
			var bone = Add<SkeletonBonesController>(p.SkeletonBones, "b" + i, i * 2, 0, typeof(Drag), typeof(BoxCollider2D));
			bone.transform.localScale = Vector3.one * 0.2f;
			bone.tag = tags[i];
			bone.skeleton = p;
			bone.SkeletonModel = p.SkeletonModel;
			bone.rightBones = right;
		}
		return Seal(p);
	}

	[Fact]
	public void FrogBonesInTheirSlotsCompleteAndAreRestoredOnReopen()
	{
		Scene.Level();
		ShowPuzzle show = Show(Frog(), () => done++);
		var p = Scene.Open<FrogSkeletonPuzzleController>(show);
		Transform b0 = p.SkeletonBones.Find("b0"), b1 = p.SkeletonBones.Find("b1");
		DragTo(b1, p.SkeletonModelBones[0]);
		// A bone with the wrong tag stays on the slot, until the right bone sends it back to its
		// start.
		Assert.Equal(new Vector3(0, 0, 0), b1.position);
		DragTo(b0, p.SkeletonModelBones[0]);
		Near(new Vector3(0, 0.3f, 0), b0.position);
		Assert.Equal(new Vector3(2, 0, 0), b1.localPosition);
		DragTo(b0, 5, 5);
		// A bone dropped on an empty point returns home and clears the slot's isRight.
		Assert.Equal(new Vector3(0, 0, 0), b0.localPosition);
		Assert.False(p.SkeletonModelBones[0].GetComponent<ModelBoneController>().isRight);
		DragTo(b0, p.SkeletonModelBones[0]);
		Assert.Equal(0, done);
		Scene.Close();
		p = Scene.Open<FrogSkeletonPuzzleController>(show);
		Host.RunFrames(1);
		// The placed bone is restored on reopen.
		Near(new Vector3(0, 0.3f, 0), p.SkeletonBones.Find("b0").position);
		DragTo(p.SkeletonBones.Find("b1"), p.SkeletonModelBones[1]);
		World.NoErrors();
		Assert.Equal(1, done);
	}

	static WaterPuzzleBucket Bucket(WaterPuzzle p, int liters, float x)
	{
		var b = Add<WaterPuzzleBucket>(p, "bucket" + liters, x, 0, typeof(Drag), typeof(BoxCollider2D));
		b.puzzle = p;
		b.maxLiter = liters;
		// Fill levels run from 0 to 1 in equal steps; a 5-litre bucket gets 0, 0.2, 0.4, 0.6, 0.8,
		// 1.
		b.levels = Enumerable.Range(0, liters + 1).Select(l => l / (float)liters).ToArray();
		b.water = Add<SpriteRenderer>(b, "water");
		return b;
	}

	[Fact]
	public void FourLitresInTheFiveLitreBucketComplete()
	{
		Scene.Level();
		var p = Root<WaterPuzzle>();
		Bucket(p, 3, -1);
		p.bucket5L = Bucket(p, 5, 1);
		Add<BoxCollider2D>(p, "crane", -4, 3);
		Add<BoxCollider2D>(p, "sink", 4, 3);
		p = Scene.Open<WaterPuzzle>(Show(Seal(p), () => done++));
		WaterPuzzleBucket b5 = p.bucket5L, b3 = p.transform.Find("bucket3").GetComponent<WaterPuzzleBucket>();
		Transform crane = p.transform.Find("crane"), sink = p.transform.Find("sink");
		DragTo(b5, 0, -4);
		DragTo(b5, crane);
		// A bucket dropped anywhere returns to its start, x = 1.
		Assert.Equal(new Vector3(1, 0, 0), b5.transform.localPosition);
		DragTo(b5, b3);
		// 5 L poured into the empty 3 L leaves 2 L.
		Assert.Equal(2, b5.curLiter);
		Assert.Equal(1, b3.water.material.GetFloat("_Length"));
		DragTo(b3, sink);
		DragTo(b5, b3);
		Assert.Equal(new[] { 0, 2 }, new[] { b5.curLiter, b3.curLiter });
		DragTo(b5, crane);
		Assert.Equal(0, done);
		DragTo(b5, b3);
		// The full 5 L pours 1 L into the 3 L bucket holding 2 L, leaving 4 L (level 0.8) and
		// completing the puzzle.
		Assert.Equal(0.8f, b5.water.material.GetFloat("_Length"), 3);
		World.NoErrors();
		Assert.Equal(1, done);
	}
}
