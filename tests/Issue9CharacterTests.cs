using System.Linq;
using UnityEngine;
using Xunit;
using static Issue9Helpers;

public class Issue9CharacterTests
{
	// Triggers: tap (one time), chatter (on), one per wanted item.
	static GameObject Npc<T>(float x, params string[] wanted) where T : Component
	{
		foreach (string id in new[] { "apple", "cup", "pie", "soup" }) Item(id, typeof(InteractWith));
		GameObject g = Thing(typeof(T).Name, x);
		new GameObject("Model", typeof(Animator)).transform.parent = g.transform;
		int i = 0;
		// Two player triggers come first, then one per wanted item. Only index 1 is enabled, and
		// it alone is not one-time, so every other trigger fires at most once.
		foreach (string id in new[] { "Player", "Player" }.Concat(wanted))
		{
			ApplyTrigger t = g.AddComponent<ApplyTrigger>();
			t.interactWith = id;
			t.enabled = i++ == 1;
			t.OneTime = !t.enabled;
		}
		// Each call builds a fresh bubble root and registers it as "prefabs/NpcBubble". NpcSaid
		// looks for the clone that lands under the GUI camera.
		K<UILabel>(Pref = Root("NpcBubble", typeof(BubbleWindow)).GetComponent<BubbleWindow>(), "Text");
		Prefab(Pref.gameObject);
		return g;
	}

	static BubbleWindow Pref;

	static string NpcSaid() { return Said(Scene.GuiCamera.transform.Find("NpcBubble(Clone)").GetComponent<BubbleWindow>()); }

	static TaskBar Bar() { return TaskBarManager.instance.tasks.Single(); }

	static void Give(string id, GameObject to)
	{
		Inventory.instance.addToInventory(id);
		// The drag offset is measured from the icon's position, so one frame passes first to let
		// the inventory place the new icon.
		Host.RunFrames(1);
		DropOn(id, to.transform);
	}

	static bool WalkIn(GameObject g)
	{
		g.SendMessage("DoorOpenned");
		// The walk destination is x 4. This returns false if she has not arrived within 300
		// frames.
		return Host.RunUntil(() => g.transform.position.x == 4, 300);
	}

	static GameObject Granny(params string[] wanted)
	{
		Pictures();
		World.Add<Transform>("ItemGivePoint", Scene.GuiCamera.transform);
		GameObject g = Npc<GrannyLogic>(9, wanted);
		(g.AddComponent<WalkBehaviour>().destination = World.Add<Transform>("In")).position = new Vector3(4, 0, 0);
		GrannyLogic granny = g.AddComponent<GrannyLogic>();
		granny.tapTrigger = g.GetComponents<ApplyTrigger>()[1];
		granny.itemsMustGet.AddRange(wanted);
		granny.itemsToGive = new[] { "pie" };
		granny.defaultMessages = new[] { "Chatter" };
		(granny.exitPoint = World.Add<Transform>("Out")).position = new Vector3(12, 0, 0);
		granny.bubblePref = Pref;
		granny.inventoryTweenItem = Prefab(Root("Fly", typeof(UI2DSprite), typeof(CTweenPosition))).GetComponent<CTweenPosition>();
		// Everything stays inactive until all fields are set, so her startup logic sees a complete
		// setup.
		g.SetActive(true);
		Host.RunFrames(1);
		return g;
	}

	[Fact]
	public void GrannyAsksTakesItemsGivesHersAndLeaves()
	{
		Level();
		GameObject g = Granny("apple", "cup");
		g.GetComponent<ApplyTrigger>().OneTime = false;
		g.SendMessage("showInfoPopup");
		Assert.Equal("Knock Knock", Bar().info);
		Assert.True(WalkIn(g));
		Assert.Equal("CanYouHelpMe", NpcSaid());
		Tap(g);
		Assert.Equal("LookForThisItems", NpcSaid());
		// Task items keep the order in which they were wanted.
		Assert.Equal(new[] { "apple", "cup" }, Bar().items.Keys);
		Tap(g);
		Assert.Equal("Chatter", NpcSaid());
		Give("apple", g);
		Assert.True(Bar().items["apple"]);
		Give("cup", g);
		// The reward only appears after the last wanted item is handed over.
		Assert.True(Host.RunUntil(() => Icon("pie") != null, 120));
		Assert.Equal("ThankYou", NpcSaid());
		// She walks to the exit at x 12 and is destroyed, and her task bar goes with her.
		Assert.True(Host.RunUntil(() => g == null, 600));
		Assert.Empty(TaskBarManager.instance.tasks);
		World.NoErrors();
	}

	[Fact]
	public void GrannyRefusesItemsUnaskedOrUnwanted()
	{
		Level();
		GameObject g = Granny("apple");
		WalkIn(g);
		// Giving before tapping is refused. The item stays in the inventory and the player answers
		// instead.
		Give("apple", g);
		Assert.NotNull(Icon("apple"));
		Assert.Equal("CantDoThat", Said());
		Tap(g);
		// An item she never wanted is refused too, and it leaves the wanted apple unticked.
		Give("cup", g);
		Assert.NotNull(Icon("cup"));
		Assert.False(Bar().items["apple"]);
		World.NoErrors();
	}

	static GameObject Lady()
	{
		GameObject g = Npc<LunchLadyLogic>(3, "cup");
		LunchLadyLogic lady = g.AddComponent<LunchLadyLogic>();
		lady.tapTrigger = g.GetComponents<ApplyTrigger>()[1];
		lady.itemsMustGet.Add("cup");
		lady.itemsToGive = new[] { "soup", "pie" };
		lady.iconSprite = Pic();
		lady.bubblePref = Pref;
		return g;
	}

	[Fact]
	public void LunchLadyAsksTakesItemsAndGivesRewards()
	{
		Level();
		GameObject g = Lady();
		g.SetActive(true);
		Host.RunFrames(40);
		Assert.Equal("CanYouHelpMe", NpcSaid());
		Tap(g);
		Assert.Equal("LookForThisItems", NpcSaid());
		Assert.Same(g.GetComponent<LunchLadyLogic>().iconSprite, Bar().ownerSprite.sprite2D);
		Give("cup", g);
		Assert.NotNull(Icon("soup"));
		Assert.NotNull(Icon("pie"));
		Assert.Equal("ThankYou", NpcSaid());
		Host.RunFrames(70);
		Assert.Empty(TaskBarManager.instance.tasks);
		World.NoErrors();
	}

	[Fact]
	public void LunchLadyWalkedInTakesOneTap()
	{
		Level();
		GameObject g = Lady();
		(g.AddComponent<WalkBehaviour>().destination = World.Add<Transform>("In")).position = new Vector3(4, 0, 0);
		g.SetActive(true);
		Host.RunFrames(40);
		g.SendMessage("DoorOpenned");
		// After walking in, a single tap is enough to hand out the task.
		Host.RunFrames(60);
		Tap(g);
		Assert.Equal(new[] { "cup" }, Bar().items.Keys);
		World.NoErrors();
	}
}
