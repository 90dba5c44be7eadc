/*
 * These tests drive drag-based puzzles. Each builds a puzzle prefab, opens it through the shared
 * ShowPuzzle with Open and moves pieces with DragTo, which presses, moves the pointer and
 * releases. It then reopens with Reopen(true) to check that the state survived closing. The static
 * Done counter counts PuzzleComplete events, so the tests assert 0 before the final move and 1
 * after it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Issue4Helpers;

public class Issue4DragTests
{
	[Fact]
	public void RubpixDragsShiftLinesCyclicallyKeepTheBoardAndReachTheTarget()
	{
		Level();
		Rubpix p = Open(Prefab<Rubpix>(r =>
		{
			r.colors = new[] { Color.red, Color.green, Color.white };
			r.squarePrefab = Prefab<RubpixSquare>(s =>
			{
				s.drag = s.gameObject.AddComponent<Drag>();
				s.drag.restrictOneAxis = true;
				s.gameObject.AddComponent<SpriteRenderer>().sprite = Spr();
			});
		}));
		// Dragging the first square three units left must rotate its whole line cyclically to read
		// 2, 0, 1. The square at [0, 0] then shows colors[2], white.
		DragTo(p.squares[0, 0], -3, 1);
		Assert.Equal(new[] { 2, 0, 1 }, Enumerable.Range(0, 3).Select(j => p.squares[0, j].val));
		Assert.Equal(Color.white, p.squares[0, 0].GetComponent<SpriteRenderer>().color);
		p = Reopen<Rubpix>(true);
		Assert.Equal(2, p.squares[0, 0].val);
		DragTo(p.squares[0, 1], 0, 3);
		DragTo(p.squares[0, 2], 1, 0);
		DragTo(p.squares[0, 0], 1, 1);
		Assert.Equal(0, Done);
		DragTo(p.squares[1, 0], 0, 0);
		Assert.Equal(1, Done);
		// The fifth drag completes the puzzle, and square [1, 0] is expected at local x = −1.
		Assert.Equal(-1, p.squares[1, 0].transform.localPosition.x, 3);
		World.NoErrors();
	}

	[Fact]
	public void CDragPullsTheBodyTowardThePointerWithTheCameraInFront()
	{
		Level();
		CDrag drag = World.Add<CDrag>("crate");
		drag.SendMessage("OnMouseDown");
		// The pointer is held over world point (1, 0, 0) for one frame. The crate's body is then
		// expected to move at x velocity 10.
		Vector3 screen = Scene.MainCamera.WorldToScreenPoint(new Vector3(1, 0, 0));
		Host.MousePosition = new Vector3(screen.x, screen.y, 0);
		Host.SetMouseButton(0, true);
		Host.RunFrames(1);
		Assert.Equal(10, drag.rigidbody2D.velocity.x, 3);
		World.NoErrors();
	}

	static Node Tile(HexagonBoard h, string row, string name, params int[] edges)
	{
		Node n = Add<Node>(h.nodeRoot.Find(row) ?? Go(h.nodeRoot, row).transform, name, 0, 0, typeof(HexagonSwap), typeof(Drag), typeof(BoxCollider2D));
		n.GetComponent<BoxCollider2D>().size = Vector2.one * .3f;
		n.GetComponent<HexagonSwap>().board = h.transform;
		n.edges = edges; n.obj = n.transform;
		for (int k = 0; k < 6; k++) Add<SpriteRenderer>(n, k.ToString());
		return n;
	}

	[Fact]
	public void HexagonTilesSwapOnDropMatchingEdgesLightCompleteAndTheLayoutIsKept()
	{
		Level();
		HexagonBoard p = Open(Prefab<HexagonBoard>(h =>
		{
			h.rowsCount = 2; h.columsCount = 2;
			h.redOn = Color.red; h.greenOn = Color.green; h.yellowOn = Color.black;
			Add<BoxCollider2D>(h, "Bounds").size = new Vector2(1.7f, 1.8f);
			h.nodeRoot = Go(h, "nodes").transform;
			Tile(h, "r00", "c0", 0, 0, 1, 0, 0, 2);
			Tile(h, "r01", "c1", 0, 0, 2, 0, 0, 3);
		}), null, s => s.destroyOnComplete = false);
		Node a = p.items[0, 0], b = p.items[1, 1];
		Near(new Vector3(.425f, 0, -1), b.transform.position);
		// Dropping a onto an empty spot must leave it in items[0, 0], only moved to (−0.425, 0.45,
		// −1); this does not complete the puzzle.
		DragTo(a, .425f, .45f);
		Assert.Same(a, p.items[0, 0]);
		Near(new Vector3(-.425f, .45f, -1), a.transform.position);
		Host.PressKey(KeyCode.C);
		Host.RunFrames(1);
		Assert.Equal(0, Done);
		// Dropping a onto b's position swaps the two tiles. b becomes items[0, 0], edge 2 lights
		// green and the puzzle completes; after reopening, tile c1 keeps that cell, position and
		// colour.
		DragTo(a, .425f, 0);
		Assert.Equal(1, Done);
		Assert.Same(b, p.items[0, 0]);
		Assert.Equal(Color.green, b.transform.Find("2").GetComponent<SpriteRenderer>().color);
		p = Reopen<HexagonBoard>(true);
		b = p.items[0, 0];
		Assert.Equal("c1", b.name);
		Near(new Vector3(-.425f, .45f, -1), b.transform.position);
		Assert.Equal(Color.green, b.transform.Find("2").GetComponent<SpriteRenderer>().color);
		World.NoErrors();
	}

	static TablePuzzle Wired(TablePuzzle p)
	{
		foreach (Transform t in p.draggables)
		{
			t.GetComponent<Drag>().OnDragStart += d => p.OnItemDragStarted();
			t.GetComponent<Drag>().OnDragEnd += d => p.OnItemDragEnd();
		}
		return p;
	}

	[Fact]
	public void TablePiecesSnapToFreeCellsKeepTheirPlacesAndFillingTheTargetsCompletes()
	{
		Level();
		TablePuzzle p = Open(Prefab<TablePuzzle>(t =>
		{
			t.rows = 2; t.columns = 2;
			t.board = Add<SpriteRenderer>(t); t.board.sprite = Spr(4, 4);
			t.draggables = new[] { Add<Drag>(t, "a", -.5f, -1.5f).transform, Add<Drag>(t, "b", -1, 1).transform };
			t.TargetPositions = new[] { new TableCell(0, 1), new TableCell(1, 1) };
		}));
		Transform a = Wired(p).draggables[0];
		// Piece a, placed at (−0.5, −1.5), has snapped to the cell at (−1, −1) by the time the
		// puzzle is open.
		Assert.Equal(new Vector3(-1, -1), a.localPosition);
		// Piece b already holds the cell near (−1, 1), so this drop must send a back to its cell.
		// The later drop near (0.6, −0.2) lands it in the free cell at (1, −1).
		DragTo(a, -.7f, .8f);
		Assert.Equal(new Vector3(-1, -1), a.localPosition);
		DragTo(a, .6f, -.2f);
		Assert.Equal(new Vector3(1, -1), a.localPosition);
		p = Wired(Reopen<TablePuzzle>(true));
		Assert.Equal(new Vector3(1, -1), p.draggables[0].localPosition);
		Assert.Equal(0, Done);
		DragTo(p.draggables[1], 1.3f, 1.2f);
		Assert.Equal(1, Done);
		World.NoErrors();
	}

	[Fact]
	public void TangramPiecesSnapToSlotsAreKeptOnReopenAndCompleteWhenTypesMatch()
	{
		Level();
		TangramPuzzle p = Open(Prefab<TangramPuzzle>(t =>
		{
			t.points = new[] { Add<TangramPuzzlePoints>(t, "point0", -1, 0, typeof(BoxCollider2D)), Add<TangramPuzzlePoints>(t, "point1", 1, 0, typeof(BoxCollider2D)) };
			t.points[0].target = 1;
			t.pieces = new[] { Add<TangramPiece>(t, "p0", -1, -2, typeof(BoxCollider2D), typeof(Drag)), Add<TangramPiece>(t, "p1", 1, -2, typeof(BoxCollider2D), typeof(Drag)) };
			t.pieces[1].type = 1;
			foreach (TangramPiece piece in t.pieces) piece.puzzle = t;
		}));
		DragTo(p.pieces[0], -.8f, .3f);
		Assert.Same(p.pieces[0], p.points[0].piece);
		Assert.Equal(new Vector3(-1, 0), p.pieces[0].transform.localPosition);
		DragTo(p.pieces[0], 1.2f, 0);
		Assert.Null(p.points[0].piece);
		p = Reopen<TangramPuzzle>(true);
		Assert.Same(p.pieces[0], p.points[1].piece);
		Assert.Equal(0, Done);
		DragTo(p.pieces[1], -1, .2f);
		Assert.Equal(1, Done);
		World.NoErrors();
	}

	[Fact]
	public void UnblockKeepsBlocksReplayResetsAndTheKeyAtTheFinishCompletesOnce()
	{
		Level();
		UnblockPuzzle p = Open(Prefab<UnblockPuzzle>(u =>
		{
			u.blocks = new[] { Add<Drag>(u, "block", 0, 1, typeof(Block)).transform };
			u.key = Add<Key>(u, "key", -2, 0, typeof(Drag));
			u.key.puzzle = u; u.key.finish = Go(u, "finish", 3).transform;
		}));
		// The block dragged to y = 2.5 keeps that place after reopening, and replay puts it back
		// at (0, 1).
		DragTo(p.blocks[0], 0, 2.5f);
		p = Reopen<UnblockPuzzle>(true);
		Near(new Vector3(0, 2.5f), p.blocks[0].localPosition);
		p.replay();
		Near(new Vector3(0, 1), p.blocks[0].localPosition);
		// The finish is at x = 3. A key dropped at 1.5 does not complete; one dropped at 2.5
		// completes after a few frames.
		DragTo(p.key, 1.5f, 0);
		Assert.Equal(0, Done);
		DragTo(p.key, 2.5f, 0);
		Host.RunFrames(3);
		Assert.Equal(1, Done);
		World.NoErrors();
	}

	[Fact]
	public void TelescopeFocuserSetsTheFocusAndTheDialCodeSwitchesTheViewAndCompletes()
	{
		Level();
		TelescopePuzzle p = Open(Prefab<TelescopePuzzle>(t =>
		{
			t.target = "101101"; t.targetView = Spr();
			t.numbers = Enumerable.Range(0, 6).Select(i => Dial(t, "01", i)).ToArray();
			t.view = Add<SpriteRenderer>(t, "view");
			Focuser f = Add<Focuser>(t, "focuser", -2, 0, typeof(Drag));
			f.minPos = Go(t, "min", -2, -1).transform; f.maxPos = Go(t, "max", -2, 1).transform; f.view = t.view;
			t.focuser = f.transform;
		}));
		Tap(p.numbers[0]); Tap(p.numbers[2]);
		// The focuser spans y = −1 to 1. Dropping at 0.5 gives (0.5 + 1) / 2 = 0.75 as the shader
		// scale, and a drop at y = 5 is expected to give 1.
		DragTo(p.focuser, -2, .5f);
		Assert.Equal(.75f, p.view.material.GetFloat("_Scale"), 3);
		p = Reopen<TelescopePuzzle>(true);
		Assert.Equal(.5f, p.focuser.position.y, 3);
		Assert.Equal("101000", string.Concat(p.numbers.Select(n => n.value)));
		DragTo(p.focuser, -2, 5);
		Assert.Equal(1f, p.view.material.GetFloat("_Scale"), 3);
		// Dials 0 and 2 already read "101000", and setting dials 3 and 5 matches the target
		// "101101". Completion swaps in the target sprite and removes the dials.
		Tap(p.numbers[3]);
		Assert.Equal(0, Done);
		Tap(p.numbers[5]);
		Assert.Equal(1, Done);
		Assert.Same(p.targetView, p.view.sprite);
		Assert.True(p.numbers[0] == null);
		World.NoErrors();
	}

	[Fact]
	public void HospitalComputerFiltersPatientsAndKeepsTheFilters()
	{
		Level();
		ComputerPuzzle p = Open(Prefab<ComputerPuzzle>(c =>
		{
			c.grid = Add<UIGrid>(c);
			c.patientPrefab = Prefab<Transform>(r => { foreach (string n in new[] { "OrderNumber", "Name", "MedicalID" }) Add<UILabel>(r, n); }).gameObject;
			UIPopupList[] lists = Enumerable.Range(0, 3).Select(i => Add<UIPopupList>(c)).ToArray();
			foreach (UIPopupList l in lists) { l.value = "Any"; l.onChange.Add(new EventDelegate(c, "refresh")); }
			c.bloodTypePopup = lists[0]; c.temperaturePopup = lists[1]; c.diseasePopup = lists[2];
		}));
		// All 21 patients are listed while every filter is "Any". Choosing blood type B and 38 C
		// leaves two rows, and the filtered list and row text survive reopening.
		Assert.Equal(21, p.grid.transform.childCount);
		p.bloodTypePopup.value = "B";
		p.temperaturePopup.value = "38 C";
		Assert.Equal(2, p.grid.transform.childCount);
		p = Reopen<ComputerPuzzle>(true);
		Transform second = p.grid.transform.GetChild(1);
		Assert.Equal("2.Bob Marley#2188", string.Concat(new[] { "OrderNumber", "Name", "MedicalID" }.Select(n => second.Find(n).GetComponent<UILabel>().text)));
		Assert.Equal(2, p.grid.transform.childCount);
		Assert.Equal(0, Done);
		World.NoErrors();
	}
}
