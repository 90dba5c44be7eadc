using System.Linq;
using UnityEngine;
using Xunit;
using static Issue9Helpers;

public class Issue9CharacterTests
{
	static ApplyTrigger Trigger(GameObject go, string id, bool on = false, bool oneTime = true)
	{
		ApplyTrigger t = go.AddComponent<ApplyTrigger>();
		t.interactWith = id;
		t.enabled = on;
		t.OneTime = oneTime;
		return t;
	}

	static BubbleWindow BubblePrefab()
	{
		GameObject b = new GameObject("NpcBubble");
		b.SetActive(false);
		World.Add<UILabel>("Text", b.transform);
		b.AddComponent<BubbleWindow>();
		Host.RegisterPrefab("prefabs/NpcBubble", b);
		b.SetActive(true);
		return b.GetComponent<BubbleWindow>();
	}

	static BubbleWindow NpcBubble() { return Scene.GuiCamera.transform.Find("NpcBubble(Clone)").GetComponent<BubbleWindow>(); }

	static TaskBar Bar() { return TaskBarManager.instance.tasks.Single(); }

	[Fact]
	public void GrannyWalksInAsksTakesTheItemsGivesHersAndLeaves()
	{
		Level();
		Pictures();
		foreach (string id in new[] { "apple", "cup", "pie" }) Item(id, typeof(InteractWith));
		World.Add<Transform>("ItemGivePoint", Scene.GuiCamera.transform);
		GameObject g = Thing("Granny", 9);
		new GameObject("Model", typeof(Animator)).transform.parent = g.transform;
		WalkBehaviour walk = g.AddComponent<WalkBehaviour>();
		walk.destination = World.Add<Transform>("In");
		walk.destination.position = new Vector3(4, 0, 0);
		Trigger(g, "Player");
		GrannyLogic granny = g.AddComponent<GrannyLogic>();
		granny.tapTrigger = Trigger(g, "Player", true, false);
		Trigger(g, "apple");
		Trigger(g, "cup");
		granny.itemsMustGet.AddRange(new[] { "apple", "cup" });
		granny.itemsToGive = new[] { "pie" };
		granny.defaultMessages = new[] { "Chatter" };
		granny.exitPoint = World.Add<Transform>("Out");
		granny.exitPoint.position = new Vector3(12, 0, 0);
		granny.bubblePref = BubblePrefab();
		granny.inventoryTweenItem = Scene.Prefab("Fly", null, typeof(UI2DSprite), typeof(CTweenPosition)).GetComponent<CTweenPosition>();
		g.SetActive(true);
		Host.RunFrames(1);

		g.SendMessage("showInfoPopup");
		Assert.True(PicturePopup.current.container.activeSelf);
		Assert.Equal("Knock Knock", Bar().info);
		g.SendMessage("DoorOpenned");
		Host.RunUntil(() => g.transform.position.x == 4, 300);
		Assert.Equal("CanYouHelpMe", Said(NpcBubble()));
		Tap(g);
		Assert.Equal("LookForThisItems", Said(NpcBubble()));
		Assert.Equal("HelpGranny", Bar().info);
		Assert.Equal(new[] { "apple", "cup" }, Bar().items.Keys);
		Inventory.instance.addToInventory("apple");
		Inventory.instance.addToInventory("cup");
		DropOn("apple", g);
		foreach (var l in Host.Logs) System.Console.WriteLine("LOG " + l); System.Console.WriteLine("POS " + Scene.Player.transform.position + " icon " + Inventory.instance.getItemById("apple")?.transform.position + " g " + g.transform.position);
		Assert.True(Bar().items["apple"]);
		Assert.Equal(1, Bar().grid.transform.Find("1-apple(Clone)").childCount);
		Assert.Null(Inventory.instance.getItemById("apple"));
		DropOn("cup", g);
		Host.RunFrames(200);
		Assert.NotNull(Inventory.instance.getItemById("pie"));
		Assert.Empty(TaskBarManager.instance.tasks);
		Assert.True(g == null);
		World.NoErrors();
	}
}
