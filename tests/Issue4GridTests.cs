/*
 * These tests cover tap-driven grid puzzles: row and column flips, tile swaps to a magic square, a
 * linked-cell sudoku, lights out, bulbs and a two-lamp digit. Each one opens a prefab through
 * Issue4Helpers, taps cells and checks cell states, persistence across Reopen and a single
 * completion counted in Done. The lamp digit test is built directly in the scene instead.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Issue4Helpers;

public class Issue4GridTests
{
	static string States(XOPuzzle p) { return string.Concat(p.grilles.Select(g => g.state)); }

	[Fact]
	public void XoClickFlipsItsRowAndColumnAndAFullGridCompletesOnce()
	{
		Level();
		XOPuzzle p = Open(Prefab<XOPuzzle>(x =>
		{
			x.row = 2; x.column = 3; x.sprt = new Sprite[2];
			x.grilles = Enumerable.Range(0, 6).Select(i => Add<Grille>(x, "g" + i, 0, 0, typeof(SpriteRenderer))).ToArray();
			foreach (Grille g in x.grilles) g.puzzle = x;
		}));
		Tap(p.grilles[0]);
		Assert.Equal("111100", States(p));
		Tap(p.grilles[1]);
		Assert.Equal("000110", States(p));
		Assert.Equal(0, Done);
		Tap(p.grilles[2]);
		Assert.Equal(1, Done);
		World.NoErrors();
	}

	static Lucky15 Lucky()
	{
		// Laid out in rows, the values read 2 9 6 / 7 5 1 / 4 3 8. Their row sums are 17, 13 and
		// 15, which is why the row lights start at 1, 1 and 2.
		int[] values = { 2, 9, 6, 7, 5, 1, 4, 3, 8 };
		return Prefab<Lucky15>(p =>
		{
			p.buttons = Enumerable.Range(0, 9).Select(i => Add<PuzzleButton2>(p, "b" + i, i % 3, -(i / 3), typeof(Data), typeof(TextMesh), typeof(SpriteRenderer), typeof(CTweenColor))).ToArray();
			for (int i = 0; i < 9; i++)
			{
				p.buttons[i].puzzle = p; p.buttons[i].GetComponent<Data>().Add("value", values[i]);
				p.buttons[i].GetComponent<CTweenColor>().toColor = Color.green;
			}
			p.rowLights = Enumerable.Range(0, 3).Select(i => Add<SpriteSwitcher>(p)).ToArray();
			p.columnLights = Enumerable.Range(0, 3).Select(i => Add<SpriteSwitcher>(p)).ToArray();
		});
	}

	[Fact]
	public void Lucky15SwapsSelectedTilesKeepsValuesOnReopenAndCompletesAtFifteens()
	{
		Level();
		Lucky15 p = Open(Lucky());
		Assert.Equal(new[] { 1, 1, 2 }, p.rowLights.Select(l => l.state));
		SpriteRenderer first = p.buttons[0].GetComponent<SpriteRenderer>();
		Tap(p.buttons[0]);
		Host.RunFrames(60);
		Assert.Equal(Color.green, first.color);
		Tap(p.buttons[0]);
		Host.RunFrames(60);
		Assert.Equal(Color.white, first.color);
		// Selecting button 0 and then button 8 swaps the two tiles, so the 8 now sits in the first
		// place, also after reopening. The later 8, 0 pair swaps them back. Swapping buttons 1 and
		// 3 exchanges 9 and 7, giving 2 7 6 / 9 5 1 / 4 3 8, where every row and column sums to
		// 15.
		Tap(p.buttons[0]); Tap(p.buttons[8]);
		Assert.Equal(new Vector3(2, -2, 0), p.buttons[0].transform.localPosition);
		p = Reopen<Lucky15>(true);
		Assert.Equal("8", p.buttons[0].GetComponent<TextMesh>().text);
		Tap(p.buttons[1]); Tap(p.buttons[3]);
		Assert.Equal(0, Done);
		Tap(p.buttons[8]); Tap(p.buttons[0]);
		Assert.Equal(1, Done);
		Assert.Equal(new[] { 2, 2, 2 }, p.columnLights.Select(l => l.state));
		World.NoErrors();
	}

	[Fact]
	public void SudokuLinkedCellsShareTheirDigitTheBoardIsKeptAndTheSolutionCompletes()
	{
		// Positive entries preset a cell's index to the entry minus 1. Negative entries give the
		// group that linked cells share; cells 0 and 8 both carry −1.
		int[] g = { -1, 0, 5, -2, 0, 4, 0, -3, -1, 0, 0, -2, -4, -5, -3, 1, -2, -9, -6, -4, 2, -5, -9, -7, 0, 0, -6, -7, 0, -8, 6, 0, -5, 3, -8, 0 };
		string solution = "315264463512546123152436231645624351";
		Level();
		HardSudokuPuzzle p = Open(Prefab<HardSudokuPuzzle>(s =>
		{
			for (int i = 0; i < 36; i++)
			{
				TouchNumber n = Dial(s, "123456");
				n.gameObject.AddComponent<Data>();
				n.GetComponent<Data>().data = Data("row", i / 6, "col", i % 6, "group", g[i]);
				if (g[i] > 0) n.index = g[i] - 1;
				s.buttonsList.Add(n);
			}
		}));
		// Two taps on cell 0 are expected to show 3 in linked cell 8 as well.
		Tap(p.buttonsList[0], 2);
		Assert.Equal("3", p.buttonsList[8].textMesh.text);
		p = Reopen<HardSudokuPuzzle>(true);
		Assert.Equal(2, p.buttonsList[8].index);
		// Each cell is tapped until its digit matches the solution, and the loop asserts that the
		// puzzle has not completed before the last cell matches.
		for (int i = 0; i < 36; i++)
			while (p.buttonsList[i].index + 1 != solution[i] - '0') { Assert.Equal(0, Done); Tap(p.buttonsList[i]); }
		Assert.Equal(1, Done);
		World.NoErrors();
	}

	static string Lit(NeighbourChangePuzzle p) { return string.Concat(p.circles.Select(c => c.GetComponent<SpriteRenderer>().sprite == p.sprites[1] ? 1 : 0)); }

	[Fact]
	public void LightsOutFlipsNeighboursKeepsLitCellsOnReopenAndCompletesAllLit()
	{
		Level();
		NeighbourChangePuzzle p = Open(Prefab<NeighbourChangePuzzle>(n =>
		{
			n.sprites = new[] { Spr(), Spr() };
			n.circles = Enumerable.Range(0, 16).Select(k => Add<CircleOfPuzzle>(n, "c" + k, k % 4, -(k / 4), typeof(SpriteRenderer))).ToArray();
			foreach (CircleOfPuzzle c in n.circles) c.GetComponent<SpriteRenderer>().sprite = n.sprites[0];
		}));
		// Tapping cell 5 (row 1, column 1) lights cells 1, 4, 5, 6 and 9. Tapping it again after
		// reopening turns them all off.
		Tap(p.circles[5]);
		Assert.Equal("0100111001000000", Lit(p));
		p = Reopen<NeighbourChangePuzzle>(true);
		Assert.Equal("0100111001000000", Lit(p));
		Tap(p.circles[5]);
		p = Reopen<NeighbourChangePuzzle>(true);
		Assert.Equal("0000000000000000", Lit(p));
		// The taps on 2, 4, 11 and 13 flip {1, 2, 3, 6}, {0, 4, 5, 8}, {7, 10, 11, 15} and {9, 12,
		// 13, 14}. These groups cover all 16 cells exactly once, so the last tap lights
		// everything.
		foreach (int k in new[] { 2, 4, 11 }) Tap(p.circles[k]);
		Assert.Equal(0, Done);
		Tap(p.circles[13]);
		Assert.Equal(1, Done);
		World.NoErrors();
	}

	[Fact]
	public void BulbsToggleWithTheirNeighboursAndAllOnCompletes()
	{
		Level();
		PuzzleWithBulbs p = Open(Prefab<PuzzleWithBulbs>(b =>
		{
			b.sprites = new[] { Spr(), Spr() };
			b.bulbs = Enumerable.Range(0, 4).Select(k => Add<BulbOnPuzzle>(b, "b" + k, 0, 0, typeof(SpriteRenderer))).ToArray();
			for (int k = 0; k < 4; k++) { b.bulbs[k].puzzle = b; b.bulbs[k].i = k / 2; b.bulbs[k].j = k % 2; }
		}));
		// Bulb 0 toggles itself and its neighbours 1 and 2. Taps on 1 and 2 leave only bulb 0 on,
		// and tapping 3 toggles 3, 1 and 2 so all four are on.
		Tap(p.bulbs[0]);
		Assert.Equal(new[] { true, true, true, false }, p.bulbs.Select(b => b.turnedOn));
		Assert.Equal(p.sprites[1], p.bulbs[1].GetComponent<SpriteRenderer>().sprite);
		Tap(p.bulbs[1]); Tap(p.bulbs[2]);
		Assert.Equal(0, Done);
		Tap(p.bulbs[3]);
		Assert.Equal(1, Done);
		World.NoErrors();
	}

	static ChangeColorOnApply Lamp(Transform root, string name)
	{
		GameObject go = Go(root, name, 0, 0, typeof(SpriteRenderer));
		go.tag = "Interactive"; go.layer = 9;
		go.AddComponent<InteractiveObject>().zoomed = true;
		ChangeColorOnApply lamp = go.AddComponent<ChangeColorOnApply>();
		// OneTime is off so repeated taps keep stepping the lamp through white, red and green.
		lamp.OneTime = false; lamp.colors = new[] { Color.white, Color.red, Color.green };
		return lamp;
	}

	[Fact]
	public void LampDigitShowsOnlyWhileBothLampsHoldTheTargetColours()
	{
		Level();
		GameObject root = new GameObject("Lamps");
		// The lamps are wired while the root is inactive, and the frame after activation lets the
		// digit start with both references set.
		root.SetActive(false);
		LampDigitPuzzle digit = Add<LampDigitPuzzle>(root.transform, "digit", 0, 0, typeof(SpriteRenderer));
		digit.firstLamp = Lamp(root.transform, "a"); digit.secondLamp = Lamp(root.transform, "b");
		digit.firstColor = 1; digit.secondColor = 2;
		root.SetActive(true);
		Host.RunFrames(1);
		SpriteRenderer shown = digit.GetComponent<SpriteRenderer>();
		Tap(digit.firstLamp);
		Assert.False(shown.enabled);
		// Two taps move the second lamp to colour index 2, green; with the first lamp on red, both
		// targets hold and the digit shows.
		Tap(digit.secondLamp, 2);
		Assert.Equal(Color.green, digit.secondLamp.GetComponent<SpriteRenderer>().color);
		Assert.True(shown.enabled);
		Tap(digit.secondLamp);
		Assert.False(shown.enabled);
		Tap(digit.firstLamp); Tap(digit.secondLamp);
		Assert.True(shown.enabled);
		World.NoErrors();
	}
}
