using UnityEngine;
using Xunit;

public class SanityTests
{
	[Fact]
	public void XoOpensAndCompletes()
	{
		Scene.Level();
		GameObject prefab = Scene.Prefab("XO", null, typeof(XOPuzzle));
		XOPuzzle xo = prefab.GetComponent<XOPuzzle>();
		xo.row = 2; xo.column = 2; xo.sprt = new Sprite[2];
		xo.grilles = new Grille[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject cell = new GameObject("g" + i, typeof(SpriteRenderer), typeof(Grille));
			cell.transform.parent = prefab.transform;
			xo.grilles[i] = cell.GetComponent<Grille>();
			xo.grilles[i].puzzle = xo;
		}
		ShowPuzzle show = Scene.Shower(xo);
		int completed = 0;
		show.PuzzleComplete += () => completed++;
		XOPuzzle opened = Scene.Open<XOPuzzle>(show);
		Assert.NotSame(xo, opened);
		Assert.False(Scene.Player.canMove);
		Scene.Tap(opened.grilles[0]);
		Assert.Equal(0, completed);
		Scene.Tap(opened.grilles[1]);
		Scene.Tap(opened.grilles[2]);
		Assert.Equal(0, completed);
		Scene.Tap(opened.grilles[3]);
		World.NoErrors();
		Assert.Equal(1, completed);
	}
}
