using UnityEngine;
using Xunit;
using static Issue6Helpers;

public class Issue6ItemPuzzlesTests
{
	[Fact]
	public void TinOpensWithTheCanOpenerOnly()
	{
		Scene.Level();
		Tin tin = Root<Tin>("Tin");
		tin.dragArea = Spot<DestroyOnApply>(tin, "dragArea", "canopener");
		ShowPuzzle show = Done(tin);
		int[] done = Counter(show);
		Tin open = Scene.Open<Tin>(show);
		Give("knife");
		Drop("knife", open.dragArea);
		foreach (var l in Host.Logs) System.Console.WriteLine("LOG " + l);
		Assert.NotEqual("", Toast);
		Assert.NotNull(Inventory.instance.getItemById("knife"));
		Give("canopener");
		Drop("canopener", open.dragArea);
		Assert.Equal(1, done[0]);
		Assert.Null(Inventory.instance.getItemById("canopener"));
		World.NoErrors();
	}
}
