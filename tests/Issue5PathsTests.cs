/*
 * Tests the RoutesPuzzle stroke game, alone and as the gate of the gallon and charger puzzles,
 * then a laser-and-mirror puzzle, a key maze and a wine rack. Routes links bulbs 0-1, 0-2, 1-2 and
 * 2-3, so a stroke such as 3,2,0,1,2 that uses all four routes solves it. Each test acts with
 * taps, item use or drags, and reopens to check that progress survives.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Issue5Helpers;

public class Issue5PathsTests
{
	static GallonPuzzle Gallon()
	{
		GallonPuzzle p = Root<GallonPuzzle>();
		Routes(p);
		AddToInventoryLogic take = Io<AddToInventoryLogic>(p, "gallon", "Player", 2, -2);
		take.objectToAdd = "gallon";
		// The gallon's collider starts disabled; the tests expect solving the routes to enable it
		// for taking.
		take.collider2D.enabled = false;
		p.gallon = take.GetComponent<SpriteRenderer>();
		p.fullGallon = Sprites(1)[0];
		return p;
	}

	[Fact]
	public void RouteLineFollowsUnusedRoutesOnlyAndAllUsedReportToThePuzzle()
	{
		Scene.Level();
		GallonPuzzle o = Open(Gallon());
		RoutesPuzzle routes = o.GetComponent<RoutesPuzzle>();
		LineRenderer line = o.GetComponent<LineRenderer>();
		// 1 back to 0 and 3 back to 2 repeat used routes and are refused, so the data is 0,1,2,3
		// and the line ends on bulb 3.
		Stroke(o, 0, 1, 0, 2, 3, 2);
		Assert.Equal(new List<int> { 0, 1, 2, 3 }, routes.getData());
		Assert.True(routes.bulbs[3].transform.localPosition == line.GetPosition(line.positionCount - 1));
		Assert.False(o.gallon.collider2D.enabled);
		Scene.Tap(routes.restartBtn);
		Assert.Empty((List<int>)routes.getData());
		Assert.Equal(0, line.positionCount);
		// All four routes are used: the gallon turns full and tappable and restart is disabled,
		// but Done waits until the gallon is taken.
		Stroke(o, 3, 2, 0, 1, 2);
		Assert.True(o.gallon.collider2D.enabled);
		Assert.Same(o.fullGallon, o.gallon.sprite);
		Assert.False(routes.restartBtn.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(0, Done);
		World.NoErrors();
	}

	[Fact]
	public void GallonFillsWhenTheRoutesAreSolvedAndTakingItCompletes()
	{
		Scene.Level();
		Scene.ItemPrefab<InteractWithZoomed>("gallon");
		GallonPuzzle o = Open(Gallon());
		// The partial stroke survives the reopen, and tapping 0 continues from bulb 2.
		Stroke(o, 3, 2);
		o = Reopen<GallonPuzzle>();
		Assert.Equal(new List<int> { 3, 2 }, o.GetComponent<RoutesPuzzle>().getData());
		Stroke(o, 0, 1, 2);
		Assert.True(o.gallon.collider2D.enabled);
		o = Reopen<GallonPuzzle>();
		Assert.Equal(0, Done);
		Assert.True(o.gallon.collider2D.enabled);
		Scene.Tap(o.gallon);
		Assert.Equal(1, Done);
		Assert.NotNull(Inventory.instance.getItemById("gallon"));
		Assert.Null(ZoomObjectContainer.instance.zoomedObject);
		World.NoErrors();
	}

	static ChargerPuzzle Charger()
	{
		// Builds and opens a charger: a socket taking "smartphone" enables the inactive phone, the
		// white screen starts inactive, and onLight is the lit sprite.
		Scene.ItemPrefab<InteractWithZoomed>("smarphonepuzzle");
		ChargerPuzzle p = Root<ChargerPuzzle>();
		Routes(p);
		p.enableSmartphone = Io<EnableObject>(p, "socket", "smartphone");
		AddToInventoryLogic phone = Io<AddToInventoryLogic>(p, "phone", "Player", 2, -2);
		phone.objectToAdd = "smartphone";
		p.smartphone = p.enableSmartphone.target = phone.gameObject;
		p.whiteScreen = Part<Transform>(p, "white").gameObject;
		p.light = Part<SpriteRenderer>(p, "light");
		p.onLight = Sprites(1)[0];
		phone.gameObject.SetActive(false);
		p.whiteScreen.SetActive(false);
		return Open(p);
	}

	[Fact]
	public void ChargerLightsThePlacedPhoneOnceTheRoutesAreSolvedAndGivesIt()
	{
		Scene.Level();
		ChargerPuzzle o = Charger();
		// A phone placed before the routes are solved gets no white screen.
		Use(o.enableSmartphone, "smartphone");
		Assert.True(o.smartphone.activeSelf);
		Assert.False(o.whiteScreen.activeSelf);
		o = Reopen<ChargerPuzzle>();
		Assert.True(o.smartphone.activeSelf);
		// Solving with the phone present lights both; tapping the phone adds "smarphonepuzzle" to
		// the inventory.
		Stroke(o, 3, 2, 0, 1, 2);
		Assert.Same(o.onLight, o.light.sprite);
		Assert.True(o.whiteScreen.activeSelf);
		Scene.Tap(o.smartphone.transform);
		Assert.NotNull(Inventory.instance.getItemById("smarphonepuzzle"));
		o = Reopen<ChargerPuzzle>();
		// Once taken, the phone stays gone, the light stays lit, and Done stays 0.
		Assert.False(o.smartphone.activeSelf);
		Assert.Same(o.onLight, o.light.sprite);
		Assert.Equal(0, Done);
		World.NoErrors();
	}

	[Fact]
	public void ChargerSolvedFirstLightsThePhoneWhenPlacedAndAfterReopening()
	{
		Scene.Level();
		ChargerPuzzle o = Charger();
		// Solved first, the light persists, and a phone placed later gets the white screen at once
		// and keeps it after a reopen.
		Stroke(o, 3, 2, 0, 1, 2);
		o = Reopen<ChargerPuzzle>();
		Assert.Same(o.onLight, o.light.sprite);
		Use(o.enableSmartphone, "smartphone");
		Assert.True(o.whiteScreen.activeSelf);
		o = Reopen<ChargerPuzzle>();
		Assert.True(o.smartphone.activeSelf && o.whiteScreen.activeSelf);
		Scene.Tap(o.smartphone.transform);
		Assert.NotNull(Inventory.instance.getItemById("smarphonepuzzle"));
		World.NoErrors();
	}

	[Fact]
	public void BeamReflectsOffThePlacedMirrorAndHittingTheTargetCompletes()
	{
		Scene.Level();
		LasersPuzzle p = Root<LasersPuzzle>();
		// The laser at (3,0) casts with layer mask 1 and starts with its line hidden.
		Laser laser = Part<Laser>(p, "laser", 3, 0, typeof(LineRenderer));
		laser.GetComponent<LineRenderer>().enabled = false;
		laser.raycastMask = 1;
		BoxCollider2D target = Part<BoxCollider2D>(p, "target", 0, -3, typeof(SpriteRenderer), typeof(CTweenColor));
		// The target at (0,-3) keeps the default 1 by 1 box, so a hit on it ends at y -2.5.
		target.tag = "LaserTarget";
		laser.target = target.transform;
		// The wall at x -5 is 0.2 wide, so its face is at -4.9, where the first trace ends.
		Part<BoxCollider2D>(p, "wall", -5, 0).size = new Vector2(0.2f, 20);
		BoxCollider2D mirror = Part<BoxCollider2D>(p, "mirror", 0, 2, typeof(Drag));
		mirror.size = new Vector2(2, 0.1f);
		mirror.tag = "MirrorFace";
		mirror.transform.localEulerAngles = new Vector3(0, 0, 45);
		mirror.gameObject.SetActive(false);
		EnableObject stand = Io<EnableObject>(p, "stand", "mirror", 0, 4);
		stand.target = mirror.gameObject;
		p.lasers = new[] { laser };
		p.mirrors = new[] { mirror.transform };
		p.mirrorsDisabled = new[] { mirror.gameObject };
		p.enableObjectArray = new[] { stand };
		p.mirrorDragArea = stand.gameObject;
		LasersPuzzle o = Open(p);
		LineRenderer line = o.lasers[0].GetComponent<LineRenderer>();
		Assert.False(line.enabled);
		Assert.Equal(-4.9f, line.GetPosition(line.positionCount - 1).x, 3);
		GameObject wall = o.transform.Find("wall").gameObject;
		// Without the wall, one frame later the beam end lies beyond x -100.
		wall.SetActive(false);
		Host.RunFrames(1);
		Assert.True(line.GetPosition(line.positionCount - 1).x < -100);
		wall.SetActive(true);
		// Placing the mirror shows the line; at (0,1) the 2-long mirror tilted 45 degrees spans y
		// of about 0.29 to 1.71 and misses the beam at y 0.
		Use(o.enableObjectArray[0], "mirror");
		Assert.True(line.enabled);
		DragTo(o.mirrors[0], new Vector3(0, 1));
		Assert.Equal(0, Done);
		o = Reopen<LasersPuzzle>();
		line = o.lasers[0].GetComponent<LineRenderer>();
		Assert.True(line.enabled && o.mirrors[0].gameObject.activeSelf);
		Assert.True(new Vector3(0, 1) == o.mirrors[0].localPosition);
		// Dragged to (0,0), the mirror turns the westward beam down onto the target, which
		// completes.
		DragTo(o.mirrors[0], new Vector3(0, 0.5f), Vector3.zero);
		Assert.Equal(1, Done);
		Assert.True(o.lasers[0].reachedTarget);
		Assert.Equal(-2.5f, line.GetPosition(line.positionCount - 1).y, 3);
		World.NoErrors();
	}

	[Fact]
	public void MazeKeyResetsOffThePathAndLeavesOnceThreeLocksOpenTheWall()
	{
		Scene.Level();
		KeyLabirint p = Root<KeyLabirint>();
		// The holder starts at (-2,0); left, right, bottom and top sit at x -3, x 2, y -1 and y 1.
		p.keyHolder = Part<Drag>(p, "holder", -2, 0).transform;
		BoxCollider2D key = Part<BoxCollider2D>(p.keyHolder, "finalkey");
		p.holderPos = Part<Transform>(p, "start", -2, 0);
		p.left = Part<Transform>(p, "left", -3, 0);
		p.right = Part<Transform>(p, "right", 2, 0);
		p.bottom = Part<Transform>(p, "bottom", 0, -1);
		p.top = Part<Transform>(p, "top", 0, 1);
		p.interactives = new InteractiveObjectLogic[3];
		for (int i = 0; i < 3; i++)
		{
			EnableObject bolt = Io<EnableObject>(p, "lock" + i, "screwdriver", 2, i - 1);
			// Each lock hides itself when a screwdriver is used on it.
			bolt.target = bolt.gameObject;
			bolt.enable = false;
			p.interactives[i] = bolt;
		}
		ColliderTrigger exit = Part<ColliderTrigger>(p, "exit", 5, 0, typeof(BoxCollider2D));
		exit.target = "finalkey";
		exit.trigger = new EventDelegate(p, "OnKeyRemoved");
		KeyLabirint o = Open(p);
		Transform holder = o.keyHolder;
		// Leaving past top (y 1.5) sends the holder back to start, and so does crossing x 2 while
		// the locks remain.
		DragTo(holder, new Vector3(-2, 0.5f), new Vector3(-2, 1.5f), new Vector3(-2, 0.5f));
		Assert.Equal(o.holderPos.position, holder.position);
		DragTo(holder, new Vector3(1.5f, 0), new Vector3(4, 0));
		Assert.Equal(o.holderPos.position, holder.position);
		o = Reopen<KeyLabirint>();
		holder = o.keyHolder;
		foreach (InteractiveObjectLogic bolt in o.interactives) Use(bolt, "screwdriver");
		DragTo(holder, new Vector3(1.5f, 0), new Vector3(4, 0));
		Assert.Equal(4, holder.position.x, 3);
		// The puzzle is kept after completion so the reopen below is possible; the exit trigger is
		// fired by message.
		Show.destroyOnComplete = false;
		o.GetComponentInChildren<ColliderTrigger>().SendMessage("OnTriggerEnter2D", holder.GetComponentInChildren<Collider2D>());
		Host.RunFrames(2);
		Assert.Equal(1, Done);
		// Completion destroys the key holder, and the reopened puzzle still lacks it.
		Assert.True(holder == null);
		o = Reopen<KeyLabirint>();
		Host.RunFrames(2);
		Assert.True(o.keyHolder == null);
		Assert.Equal(1, Done);
		World.NoErrors();
	}

	[Fact]
	public void WineBottleTapsToggleAndTheRightPatternCompletes()
	{
		Scene.Level();
		WineCupBoardController p = Root<WineCupBoardController>(typeof(SpriteRenderer));
		p.rowCount = 2; p.colCount = 2;
		// Row by row, bottles (0,0) and (1,1) should be true and the other two false.
		p.rightPosition = new[] { true, false, false, true };
		p.Root = Part<Transform>(p, "rack");
		for (int r = 0; r < 2; r++)
		{
			Transform row = Part<Transform>(p.Root, "r" + r);
			for (int c = 0; c < 2; c++) Part<WineBottleController>(row, "b" + c, 0, 0, typeof(BoxCollider2D)).board = p;
		}
		WineCupBoardController o = Open(p);
		System.Func<int, int, WineBottleController> bottle = (r, c) => o.Root.GetChild(r).GetChild(c).GetComponent<WineBottleController>();
		// Bottles start true at scale 1; a tap makes one false at 0.8 and another restores it, and
		// this state is kept across reopening.
		Scene.Tap(bottle(0, 0));
		Scene.Tap(bottle(0, 1));
		Assert.Equal(0.8f, bottle(0, 0).transform.localScale.x, 3);
		Assert.Equal(0, Done);
		o = Reopen<WineCupBoardController>();
		Assert.False(bottle(0, 0).currentStatus);
		Assert.Equal(0.8f, bottle(0, 0).transform.localScale.x, 3);
		Assert.Equal(1f, bottle(1, 1).transform.localScale.x, 3);
		Scene.Tap(bottle(0, 0));
		Assert.Equal(1f, bottle(0, 0).transform.localScale.x, 3);
		// Now (0,1) and (1,0) are false and the rest true, matching rightPosition.
		Scene.Tap(bottle(1, 0));
		Assert.Equal(1, Done);
		World.NoErrors();
	}
}
