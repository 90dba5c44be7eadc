/*
 * Exercises UI pieces in a fresh level: the task bars kept by TaskBarManager, the timed text queue
 * and side flip of MessageBubble, chained camera targets, and the player's BubbleWindow. Each test
 * ends by failing on any logged script error.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Issue9Helpers;

public class Issue9UiTests
{
	[Fact]
	public void TaskBarsAddCrossOutCompleteInformAndGo()
	{
		Level();
		foreach (string id in new[] { "key", "map" }) Item(id, typeof(InteractWith));
		TaskBar a = TaskBarManager.instance.AddTask(), b = TaskBarManager.instance.AddTask();
		// Bars are named with a 1-based prefix in the order they are added.
		Assert.Equal(new[] { "1-TaskBar(Clone)", "2-TaskBar(Clone)" }, TaskBarManager.instance.tasks.Select(t => t.name));
		a.AddItemRange(new[] { "key", "map" });
		// With two items, the back width is two cells.
		Assert.Equal(2 * (int)a.grid.cellWidth, a.gridBack.width);
		Transform icon = a.grid.transform.Find("2-map(Clone)");
		// Task icons have their drag trigger disabled.
		Assert.False(icon.GetComponent<UIDragDropEventTrigger>().enabled);
		int completed = 0;
		a.onTaskComplete += () => completed++;
		// Removing "map" only marks its icon, which gains one child. Completion fires once, after
		// the last item goes.
		a.RemoveItem("map");
		Assert.Equal(0, completed);
		Assert.Equal(1, icon.childCount);
		a.RemoveItem("key");
		Assert.Equal(1, completed);
		a.info = "Find them";
		Btn(a, "Owner", a, "OnOwnerButtonClicked").SendMessage("OnClick");
		GameObject panel = a.infoLbl.transform.parent.gameObject;
		Host.RunFrames(1);
		Assert.True(panel.activeSelf && a.infoLbl.text == "Find them");
		Host.RunFrames(120);
		Assert.False(panel.activeSelf);
		// A delayed destroy leaves b as the only task after 70 frames. Without a delay, b is
		// removed at once.
		a.destroy(1f);
		Host.RunFrames(70);
		Assert.Same(b, TaskBarManager.instance.tasks.Single());
		b.destroy();
		Assert.Empty(TaskBarManager.instance.tasks);
		World.NoErrors();
	}

	/// <summary>
	/// One frame is run so the new bubble is set up before use.
	/// </summary>
	static MessageBubble Bubble(float x)
	{
		MessageBubble m = Speech(new GameObject("Speaker"));
		m.transform.position = new Vector3(x, 0, 0);
		Host.RunFrames(1);
		return m;
	}

	[Fact]
	public void MessageBubbleQueuesWaitsForNextAndFlips()
	{
		Level();
		MessageBubble m = Bubble(0);
		m.ShowText("one", 1);
		m.ShowText("two", 2);
		m.ShowText("");
		Assert.Equal("one", m.textMesh.text);
		// "one" shows first. After 65 frames "two" replaces it, and after 120 more the bubble is
		// hidden.
		Host.RunFrames(65);
		Assert.Equal("two", m.textMesh.text);
		Host.RunFrames(120);
		Assert.False(m.bubble.activeSelf);
		// The button bubble stays up for 300 frames until OnNextButtonClick hides it.
		m.StartCoroutine(m.ShowTextWithButton("next?"));
		Host.RunFrames(300);
		Assert.True(m.bubble.activeSelf);
		m.OnNextButtonClick();
		Host.RunFrames(2);
		Assert.False(m.bubble.activeSelf);
		// A speaker at x = 8 gets the bubble and its text mirrored, with scale x equal to -1.
		MessageBubble right = Bubble(8);
		Host.RunFrames(3);
		Assert.Equal(-1, right.bubble.transform.localScale.x);
		Assert.Equal(-1, right.textMesh.transform.localScale.x);
		World.NoErrors();
	}

	[Fact]
	public void CameraPansAlongItsTimedChain()
	{
		Level();
		Transform a = World.Add<Transform>("A"), b = World.Add<Transform>("B");
		a.position = new Vector3(6, 2, 0);
		b.position = new Vector3(-6, 0, 0);
		// The first target waits one second, then the camera follows A and afterwards the chained
		// second target B. The camera keeps the z of -10 it started with.
		ChangeCameraTarget first = New<ChangeCameraTarget>(), second = first.gameObject.AddComponent<ChangeCameraTarget>();
		first.InvokeOnStart = true;
		first.timeToChange = 1;
		first.newTarget = a;
		first.next = second;
		second.newTarget = b;
		first.transform.position = new Vector3(0, 0, -10);
		first.gameObject.SetActive(true);
		Camera2DFollow follow = first.GetComponent<Camera2DFollow>();
		Host.RunFrames(55);
		Assert.Null(follow.target);
		Host.RunFrames(120);
		Assert.True(Vector3.Distance(follow.transform.position, a.position - 10 * Vector3.forward) < 0.2f);
		Host.RunFrames(120);
		Assert.True(Vector3.Distance(follow.transform.position, b.position - 10 * Vector3.forward) < 0.2f);
		World.NoErrors();
	}

	[Fact]
	public void SpeechBubbleFollowsQueuesAndAWalkClearsIt()
	{
		Level();
		BubbleWindow b = Scene.Player.messageBubble;
		Scene.Player.transform.position = new Vector3(2, 1, 0);
		b.showText("a", 1);
		b.showText("b", 1);
		// The bubble sits at the player's position mapped into GUI space.
		b.showTextNow("now", 0.5f);
		Host.RunFrames(1);
		Assert.Equal("now", Said());
		Assert.Equal((Vector2)Utils.MainToGui(new Vector3(2, 1, 0)), (Vector2)b.transform.position);
		Host.RunFrames(31);
		Assert.Equal("b", Said());
		b.showText("c", 100);
		// A tap on "1F" clears the long-running line, and text queued afterwards shows at once.
		Tap(GameObject.Find("1F"));
		Assert.Equal("", Said());
		b.showText("d", 1);
		Assert.Equal("d", Said());
		World.NoErrors();
	}
}
