/*
 * Tests statue, sphere, clock, gear, ring, colour and pipe puzzles and two rotating tiles. Each
 * puzzle is assembled under an inactive Root, opened through a new ShowPuzzle whose completions
 * Done counts, and played with taps or DragTo, which moves the mouse through Clock points (degrees
 * clockwise from twelve o'clock). Reopen closes and reopens from the same ShowPuzzle, so checks
 * after it test persistence.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Issue5Helpers;

public class Issue5DialsTests
{
	[Fact]
	public void StatuesCycleOnClickAndCompleteAllAtTargets()
	{
		Scene.Level();
		StatuePuzzle p = Root<StatuePuzzle>();
		// Statue i completes at index indexForComlete[i]; a mouse down on any statue also calls
		// checkForComplete.
		p.indexForComlete = new[] { 1, 2 };
		p.curIndex = new int[2];
		p.statues = new Statue[2];
		for (int i = 0; i < 2; i++)
		{
			Statue s = p.statues[i] = Part<Statue>(p, "statue" + i, i, 0, typeof(SpriteRenderer));
			s.index = i; s.puzzle = p; s.statueSprites = Sprites(3);
			s.gameObject.AddComponent<ForwardEvents>().onMouseDown.Add(new EventDelegate(p, "checkForComplete"));
		}
		StatuePuzzle o = Open(p);
		Scene.Tap(o.statues[0]);
		Assert.Same(o.statues[0].statueSprites[1], o.statues[0].GetComponent<SpriteRenderer>().sprite);
		o = Reopen<StatuePuzzle>();
		Assert.Equal(1, o.statues[0].spriteIndex);
		Assert.Same(o.statues[0].statueSprites[1], o.statues[0].GetComponent<SpriteRenderer>().sprite);
		// Statue 1 reaches its target 2 only on the second tap.
		Scene.Tap(o.statues[1]);
		Assert.Equal(0, Done);
		Scene.Tap(o.statues[1]);
		Assert.Equal(1, Done);
		World.NoErrors();
	}

	/// <summary>
	/// The sphere starts inactive; a socket accepting "piece" enables it, and the sphere is
	/// returned from a reopened puzzle, so the placement has persisted.
	/// </summary>
	static TouchRotate Sphere()
	{
		SpherePuzzle p = Root<SpherePuzzle>();
		p.spherepiece = Part<TouchRotate>(p, "sphere");
		p.spherepiece.gameObject.SetActive(false);
		EnableObject place = Io<EnableObject>(p, "socket", "piece");
		place.target = p.spherepiece.gameObject;
		p.pieceLogic = place;
		SpherePuzzle o = Open(p);
		Assert.False(o.spherepiece.gameObject.activeSelf);
		Use(o.pieceLogic, "piece");
		o = Reopen<SpherePuzzle>();
		Assert.True(o.spherepiece.gameObject.activeSelf);
		return o.spherepiece;
	}

	[Fact]
	public void SphereTurnsAfterThePieceIsAppliedAndTwoClockwiseTurnsComplete()
	{
		Scene.Level();
		TouchRotate sphere = Sphere();
		// Points from 80 down to -210 degrees make an anticlockwise sweep, which reachedAngles
		// ignores.
		DragTo(sphere, Enumerable.Range(1, 30).Select(k => Clock(sphere, 90 - 10 * k)).ToArray());
		Assert.Equal(0, sphere.reachedAngles);
		// 100 to 690 degrees is under two clockwise turns; going on to 840 passes two, which
		// completes and destroys the sphere (Unity's == null).
		DragTo(sphere, Enumerable.Range(1, 60).Select(k => Clock(sphere, 90 + 10 * k)).ToArray());
		Assert.Equal(0, Done);
		DragTo(sphere, Enumerable.Range(61, 15).Select(k => Clock(sphere, 90 + 10 * k)).ToArray());
		Assert.Equal(1, Done);
		Assert.True(sphere == null);
		World.NoErrors();
	}

	[Fact]
	public void SphereIgnoresAReverseDragAcrossZero()
	{
		Scene.Level();
		TouchRotate sphere = Sphere();
		DragTo(sphere, Clock(sphere, 100), Clock(sphere, 110));
		float turned = sphere.reachedAngles;
		// Moving back from 100 through 80 leaves the progress unchanged.
		DragTo(sphere, Clock(sphere, 100), Clock(sphere, 90), Clock(sphere, 80));
		Assert.Equal(turned, sphere.reachedAngles);
		World.NoErrors();
	}

	[Fact]
	public void ClockHandsSnapToMarksAndBothOnTargetDingAndLock()
	{
		Scene.Level();
		AnalogClock p = Root<AnalogClock>();
		p.smallHand = Part<ClockHand>(p, "small", 0, 0, typeof(BoxCollider2D));
		p.bigHand = Part<ClockHand>(p, "big", 0, 0, typeof(BoxCollider2D));
		p.targetSmallIndex = 3; p.targetBigIndex = 6;
		AnalogClock o = Open(p);
		// 100 degrees snaps to mark 3, 90 degrees clockwise, which z stores as 270 since positive
		// z is anticlockwise.
		DragTo(o.smallHand, Clock(o, 200), Clock(o, 100));
		Assert.Equal(3, o.smallHand.index);
		Assert.Equal(270, o.smallHand.transform.eulerAngles.z, 2);
		o = Reopen<AnalogClock>();
		Assert.Equal(3, o.smallHand.index);
		// Marks are 30 degrees apart: 145 snaps to 5, one short of the target 6, and 175 snaps to
		// 6.
		DragTo(o.bigHand, Clock(o, 145));
		Assert.Equal(5, o.bigHand.index);
		Assert.Equal(0, Done);
		DragTo(o.bigHand, Clock(o, 175));
		Assert.Equal(1, Done);
		Assert.Contains(Host.Logs, l => l.Contains("dingdong"));
		Assert.False(o.bigHand.collider2D.enabled || o.smallHand.collider2D.enabled);
		World.NoErrors();
	}

	[Fact]
	public void GearsSpinUpToTheFirstMissingOneAndAllPresentComplete()
	{
		Scene.Level();
		GearMechanism p = Root<GearMechanism>();
		p.gears = new Gear[3];
		for (int i = 0; i < 3; i++)
		{
			p.gears[i] = Part<Gear>(p, "gear" + i, i);
			p.gears[i].speed = 60;
			// Gears 1 and 2 start inactive, each enabled by its own slot with the matching item.
			if (i > 0) { p.gears[i].gameObject.SetActive(false); Io<EnableObject>(p, "slot" + i, "gear" + i).target = p.gears[i].gameObject; }
		}
		GearMechanism o = Open(p);
		// With gear 1 missing, gear 0 spins but gear 2 does not, even after a reopen.
		Use(o.transform.Find("slot2"), "gear2");
		Assert.True(o.gears[0].isRotating);
		Assert.False(o.gears[2].isRotating);
		Assert.Equal(0, Done);
		o = Reopen<GearMechanism>();
		Assert.True(o.gears[2].gameObject.activeSelf && o.gears[0].isRotating && !o.gears[2].isRotating);
		Use(o.transform.Find("slot1"), "gear1");
		// Filling the gap spins gear 2 (over 25 degrees in 30 frames at speed 60) and completes.
		Host.RunFrames(30);
		Assert.True(o.gears[2].isRotating);
		Assert.True(o.gears[2].transform.eulerAngles.z > 25);
		Assert.Equal(1, Done);
		World.NoErrors();
	}

	[Fact]
	public void RingClickTurnsItAndShiftsItsValuesAndAlignedRingsComplete()
	{
		Scene.Level();
		CircleBoard p = Root<CircleBoard>();
		// Ring 1 needs two right shifts, 3,1,2 to 2,3,1 to 1,2,3, to align with ring 0.
		int[][] values = { new[] { 1, 2, 3 }, new[] { 3, 1, 2 } };
		p.circles = new ShiftPathOfCircle[2];
		for (int i = 0; i < 2; i++)
		{
			ShiftPathOfCircle c = p.circles[i] = Part<ShiftPathOfCircle>(p, "ring" + i, 0, 0, typeof(CircleCollider2D));
			c.value = values[i]; c.board = p; c.rotationStep = 10;
		}
		CircleBoard o = Open(p);
		ShiftPathOfCircle ring = o.circles[1];
		Scene.Tap(ring);
		// This tap comes while the first turn runs and canClick is false, so it is dropped: one
		// shift, ending at z 330.
		Scene.Tap(ring);
		Assert.True(Host.RunUntil(() => o.canClick, 20));
		Assert.Equal(new[] { 2, 3, 1 }, ring.value);
		Assert.Equal(330, ring.transform.eulerAngles.z, 2);
		Assert.Equal(0, Done);
		Scene.Tap(ring);
		Assert.True(Host.RunUntil(() => Done > 0, 20));
		Assert.Equal(300, ring.transform.eulerAngles.z, 2);
		// After the completing turn to z 300, further taps no longer shift the values.
		Scene.Tap(ring);
		Assert.Equal(new[] { 1, 2, 3 }, ring.value);
		Assert.Equal(1, Done);
		World.NoErrors();
	}

	[Fact]
	public void PaletteClickTakesAColourAndBoardClicksPaintIt()
	{
		Scene.Level();
		ColorPuzzle p = Root<ColorPuzzle>();
		p.colors = new[] { Color.red, Color.green };
		p.solution = new[] { 1, 0 };
		p.pieces = new PieceOfPuzzle[4];
		for (int i = 0; i < 4; i++)
		{
			PieceOfPuzzle piece = p.pieces[i] = Part<PieceOfPuzzle>(p, "piece" + i, i, 0, typeof(SpriteRenderer), typeof(BoxCollider2D));
			// Pieces 0 and 1 are palette, 2 and 3 are cells with index i % 2, so cell 2 needs
			// green and cell 3 needs red.
			piece.type = i < 2 ? "palette" : "cell"; piece.index = i % 2; piece.puzzle = p;
		}
		ColorPuzzle o = Open(p);
		Assert.Equal(Color.green, o.pieces[1].GetComponent<SpriteRenderer>().color);
		// Red on both cells suits only cell 3; green on cell 2 then solves it.
		Scene.Tap(o.pieces[0]);
		Scene.Tap(o.pieces[2]);
		Scene.Tap(o.pieces[3]);
		Assert.Equal(Color.red, o.pieces[2].GetComponent<SpriteRenderer>().color);
		Assert.Equal(0, Done);
		Scene.Tap(o.pieces[1]);
		Scene.Tap(o.pieces[2]);
		Assert.Equal(1, Done);
		World.NoErrors();
	}

	[Fact]
	public void ValveOpensOnlyWithEveryPipeTurnedToItsTarget()
	{
		Scene.Level();
		PipePuzzle p = Root<PipePuzzle>();
		p.pipes = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			TapRotate pipe = Part<TapRotate>(p, "pipe" + i, i, 0, typeof(BoxCollider2D));
			pipe.rotateDelta = -90;
			p.pipes[i] = pipe.transform;
		}
		// At -90 per tap, one tap puts pipe 0 at 270 (the same as -90) but pipe 1 needs two for
		// -180, so the first valve press fails.
		p.targetAngles = new[] { 270f, -180f };
		Part<ValveBtn>(p, "valve", 0, -2, typeof(BoxCollider2D)).puzzle = p;
		PipePuzzle o = Open(p);
		ValveBtn valve = o.GetComponentInChildren<ValveBtn>();
		Scene.Tap(o.pipes[0]);
		Scene.Tap(o.pipes[1]);
		Scene.Tap(valve);
		Assert.Equal(0, Done);
		Scene.Tap(o.pipes[1]);
		Scene.Tap(valve);
		Assert.Equal(1, Done);
		World.NoErrors();
	}

	[Fact]
	public void TilesTurnByTheirStepOnATapAndRunTheCallback()
	{
		Scene.Level();
		int calls = 0;
		RotateOnTouch tile = World.Add<RotateOnTouch>("tile");
		tile.CallWhenFinished = new EventDelegate(() => calls++);
		tile.duration = 0.5f;
		Scene.Tap(tile);
		// The second tap lands during the turn and is dropped: after 40 frames the tile is at 90
		// and the callback ran once.
		Scene.Tap(tile);
		Host.RunFrames(40);
		Assert.Equal(90, tile.transform.eulerAngles.z, 2);
		Assert.Equal(1, calls);
		Assert.Same(tile, RotateOnTouch.current);
		TapRotate tap = World.Add<TapRotate>("tap");
		tap.rotateDelta = 90;
		// TapRotate turns by rotateDelta at once; the long press and the drag that follow leave it
		// at 90.
		Scene.Tap(tap);
		Assert.Equal(90, tap.transform.eulerAngles.z, 2);
		tap.SendMessage("OnMouseDown");
		Host.RunFrames(40);
		tap.SendMessage("OnMouseUp");
		DragTo(tap, new Vector3(3, 0));
		Assert.Equal(90, tap.transform.eulerAngles.z, 2);
		World.NoErrors();
	}
}
