/*
 * These tests build small level scenes in code and drive them frame by frame through Host and
 * Scene.Tap. They check interactive-object logic components, inventory pickup, coin hiding and
 * collection, delegate-driven scene scripts and visual helper components. Each test starts from
 * Scene.Level or World.Fresh, builds its objects and wires fields by hand, runs frames or
 * simulated taps, asserts the resulting scene state and ends with World.NoErrors. The pickup test
 * removes the GameEvents handler it adds in a finally block, so a failed assert cannot leave it
 * attached for later tests.
 */
using UnityEngine;
using Xunit;
using static Issue3Helpers;

public class Issue3SceneTests
{
	[Fact]
	public void TapAppliesEveryLogicOfTheObject()
	{
		Scene.Level();
		Scene.ItemPrefab<InteractWith>("key");
		Scene.ItemPrefab<InteractWithZoomed>("scale");
		// This item data is what SetTextFromDict reads later. The key "kg" with the value 3
		// formatted through "{0} kg" gives the expected "3 kg".
		Dict weight = new Dict();
		weight.Add("kg", 3);
		GameObject key = Item("key"), scale = Item("scale", weight);
		InteractiveObject box = Io("box", 0, 0, true);
		GameObject lid = new GameObject("lid"), glow = new GameObject("glow"), marker = new GameObject("marker");
		lid.SetActive(false);
		marker.transform.position = new Vector3(3, 1, 0);
		EnableObject show = Logic<EnableObject>(box);
		show.target = lid;
		// The toggle is added while its object is inactive and is disabled before the object is
		// activated, so activation does not trigger it. It can only run when the tap enables it
		// through enableAfterApply, which is why glow is asserted active before the tap and
		// inactive after it.
		GameObject off = new GameObject("off");
		off.SetActive(false);
		ToggleActiveOnEnable toggle = off.AddComponent<ToggleActiveOnEnable>();
		toggle.enabled = false;
		off.SetActive(true);
		toggle.deactivate = new[] { glow };
		BoxCollider glowBox = glow.AddComponent<BoxCollider>();
		toggle.deactivateComponent = new Component[] { glowBox };
		// Activating auto lets first apply by itself because ApplyOnEnable is set. That should
		// switch on next, which was disabled before activation; the test expects next to be
		// enabled once the tap has run.
		GameObject auto = new GameObject("auto");
		auto.SetActive(false);
		ApplyTrigger first = auto.AddComponent<ApplyTrigger>(), next = auto.AddComponent<ApplyTrigger>();
		first.ApplyOnEnable = true;
		first.enableAfterApply = new InteractiveObjectLogic[] { next };
		next.enabled = false;
		auto.SetActive(true);
		show.enableAfterApply = new InteractiveObjectLogic[] { toggle };
		SpriteRenderer hidden = World.Add<SpriteRenderer>("hidden");
		hidden.enabled = false;
		Logic<EnableOnApply>(box).componentsToEnable = new Component[] { hidden };
		InstantiateObject spawn = Logic<InstantiateObject>(box);
		// The spawned copy is looked up afterwards as "spark(Clone)" and must sit at the marker's
		// position (3, 1, 0).
		spawn.prefab = Scene.Prefab("spark", null).transform;
		spawn.position = marker.transform;
		Logic<RemoveFromInventory>(box).objectToRemove = "key";
		// The label object reacts to the "scale" item. Interacting with it is expected to return
		// true and to write the formatted dictionary value into its TextMesh.
		SetTextFromDict label = Logic<SetTextFromDict>(Io("label", 4, 0, true), "scale");
		label.gameObject.AddComponent<TextMesh>();
		label.keys = new[] { "kg" };
		label.format = "{0} kg";
		// One frame lets the new components run their startup before the tap; glow is still active
		// at this point because the toggle has not been enabled yet.
		Host.RunFrames(1);
		Assert.True(glow.activeSelf);
		Scene.Tap(box);
		Assert.True(lid.activeSelf);
		Assert.False(glow.activeSelf || glowBox.enabled);
		Assert.True(next.enabled);
		Assert.True(hidden.enabled);
		Assert.Equal(new Vector3(3, 1, 0), GameObject.Find("spark(Clone)").transform.position);
		// The key item object is expected to be gone right after the tap and its inventory entry
		// removed.
		Assert.True(key == null);
		Assert.Null(Singleton<Inventory>.instance.getItemById("key"));
		Assert.Empty(box.GetComponents<InteractiveObjectLogic>());
		Assert.True(label.GetComponent<InteractiveObject>().InteractWith("scale"));
		Assert.Equal("3 kg", label.GetComponent<TextMesh>().text);
		// Unlike the key, the used scale item is only expected to be null after one more frame.
		Host.RunFrames(1);
		Assert.True(scale == null);
		World.NoErrors();
	}

	[Fact]
	public void PickUpAddsTheIconOnceWithKeepOne()
	{
		Scene.Level();
		Scene.ItemPrefab<InteractWith>("coin");
		string collected = null;
		System.Action<string> onCollected = id => collected = id;
		// The handler writes the collected id into a local; the finally block unsubscribes it even
		// when an assert throws.
		GameEvents.onItemCollected += onCollected;
		try
		{
			InteractiveObject jar = Io("jar", 0, 0, true);
			// Default messages are cleared so the message checked afterwards can only come from
			// the keepOne path.
			jar.defaultMessages = new string[0];
			AddToInventoryLogic add = Logic<AddToInventoryLogic>(jar);
			add.objectToAdd = "coin";
			add.keepOne = true;
			add.OneTime = false;
			Host.RunFrames(1);
			Scene.Tap(jar);
			GameObject icon = Singleton<Inventory>.instance.getItemById("coin");
			Assert.Equal("coin", collected);
			Assert.Same(Singleton<Inventory>.instance.grid.transform, icon.transform.parent);
			Assert.Equal("coin", icon.GetComponent<InventoryItem>().itemName);
			Assert.Equal("I already have one", jar.defaultMessage);
			Assert.False(jar.InteractWith("Player"));
			Assert.Single(Singleton<Inventory>.instance.inventory);
			World.NoErrors();
		}
		finally { GameEvents.onItemCollected -= onCollected; }
	}

	[Fact]
	public void HiddenCoinsSpillFromATappedObjectAndAreCollected()
	{
		Scene.Level();
		// The store is initialised so the currency_coin balance can be read before and after
		// collecting.
		Soomla.Store.SoomlaStore.Initialize(new PlayroomStoreAssets());
		int before = Soomla.Store.StoreInventory.GetItemBalance("currency_coin");
		Scene.Prefab("Coin", "Interactive/Coin", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(AddCoin));
		InteractiveObject vase = Io("vase", 2, 0);
		vase.addCoin = true;
		Logic<EnableObject>(Io("shelf", 4, 0));
		CoinSpawner spawner = World.Add<CoinSpawner>();
		Host.RunFrames(1);
		spawner.start();
		// A frame time of 1 makes the 185 frames pass 185 simulated seconds. Only then is the
		// frame time put back to 1/60 s for the throwing phase.
		Host.FrameTime = 1;
		Host.RunFrames(185);
		Host.FrameTime = 1 / 60f;
		ThrowCoins hidden = vase.GetComponent<ThrowCoins>();
		Assert.InRange(hidden.coins, 2, 8);
		Assert.Equal(hidden.coins, spawner.coinsToCollect);
		Assert.Null(GameObject.Find("shelf").GetComponent<ThrowCoins>());
		vase.InteractWith("Player");
		// At 1/60 s per frame, 600 frames give the thrown coins ten simulated seconds to move; the
		// first coin is then expected above y = 1.
		Host.RunFrames(600);
		AddCoin[] coins = Object.FindObjectsOfType<AddCoin>();
		Assert.Equal(spawner.coinsToCollect, coins.Length);
		Assert.True(coins[0].transform.position.y > 1);
		foreach (AddCoin coin in coins) Scene.Tap(coin);
		Assert.Empty(Object.FindObjectsOfType<AddCoin>());
		Assert.Equal(before + coins.Length, Soomla.Store.StoreInventory.GetItemBalance("currency_coin"));
		Assert.Equal(0, spawner.coinsToCollect);
		Assert.Null(vase.GetComponent<ThrowCoins>());
		World.NoErrors();
	}

	[Fact]
	public void ALevelLeftRunningHidesCoinsWithoutTheDebugKey()
	{
		Scene.Level();
		InteractiveObject vase = Io("vase", 2, 0);
		vase.addCoin = true;
		World.Add<CoinSpawner>();
		World.Add<GameController>();
		Host.FrameTime = 1;
		Host.RunFrames(185);
		Assert.InRange(vase.GetComponent<ThrowCoins>().coins, 2, 8);
		World.NoErrors();
	}

	[Fact]
	public void SceneScriptsRunTheirDelegatesAndMoves()
	{
		World.Fresh();
		GameObject shown = new GameObject("shown"), hidden = new GameObject("hidden");
		hidden.SetActive(false);
		EnableButton button = World.Add<EnableButton>();
		button.enable = new[] { hidden };
		button.disable = new[] { shown };
		button.isSwitch = true;
		ColliderTrigger gate = World.Add<ColliderTrigger>();
		gate.target = "Player";
		gate.delay = 0.5f;
		gate.oneTime = true;
		gate.trigger = new EventDelegate(button, "OnClick");
		// The first collider is named "Ball", not the target "Player", so only the second collider
		// should start the delayed trigger.
		gate.SendMessage("OnTriggerEnter2D", World.Add<BoxCollider2D>("Ball"));
		gate.SendMessage("OnTriggerEnter2D", World.Add<BoxCollider2D>("Player"));
		// The first 20 frames must fall short of the 0.5 s delay and the next 20 must pass it.
		// Because oneTime is set, the gate is expected to be destroyed after firing.
		Host.RunFrames(20);
		Assert.False(hidden.activeSelf);
		Host.RunFrames(20);
		Assert.True(hidden.activeSelf && !shown.activeSelf);
		Assert.True(gate == null);
		// isSwitch makes a second click reverse the first, so shown is active again and hidden
		// inactive.
		button.OnClick();
		Assert.True(shown.activeSelf && !hidden.activeSelf);

		CurveMovement curve = World.Add<CurveMovement>();
		curve.start = World.Add<Transform>("from");
		curve.dest = World.Add<Transform>("to");
		curve.dest.position = new Vector3(4, 0, 0);
		curve.controll = World.Add<Transform>("bend");
		// With the start at height 0, the curve's y at parameter t is 2t(1−t)·4. This peaks at t =
		// 0.5 with y = 2, hence the asserted range 1.8 to 2.1.
		curve.controll.position = new Vector3(2, 4, 0);
		curve.target = World.Add<Transform>("ball");
		curve.speed = 6;
		bool arrived = false;
		float highest = 0;
		curve.OnMoveComplete += () => arrived = true;
		curve.OnMove += p => highest = Mathf.Max(highest, p.y);
		ForwardEvents forward = World.Add<ForwardEvents>();
		// Tapping the forwarder invokes curve.play through its onMouseDown delegate.
		forward.onMouseDown.Add(new EventDelegate(curve, "play"));
		Scene.Tap(forward);
		Assert.True(Host.RunUntil(() => arrived, 300));
		Assert.True(Utils.V3Equal(new Vector3(4, 0, 0), curve.target.position));
		Assert.InRange(highest, 1.8f, 2.1f);
		World.NoErrors();
	}

	[Fact]
	public void VisualHelpersRunOverFrames()
	{
		Scene.Level();
		Transform ui = World.Add<Transform>("ui", Scene.GuiCamera.transform);
		// The element is offset 0.5 to the right of the GUI camera. The follower is expected at
		// 0.5 times the main camera's orthographic size on x.
		ui.position = Scene.GuiCamera.transform.position + new Vector3(0.5f, 0, 10);
		FollowUI follow = World.Add<FollowUI>();
		follow.uiElement = ui;
		LineRenderer rope = World.Add<LineRenderer>("line");
		rope.SetVertexCount(2);
		LineRendererPosition line = rope.gameObject.AddComponent<LineRendererPosition>();
		line.points = new[] { ui, follow.transform };
		line.offsets = new Vector3[2];
		RepeatScaleObject pulse = World.Add<RepeatScaleObject>();
		pulse.fluctRadius = 0.5f;
		pulse.speed = 3;
		World.Add<SpriteRenderer>("glow").gameObject.AddComponent<ChangeParticleAlfa>();
		World.Add<SpriteRenderer>("letter").gameObject.AddComponent<ZRoxLetter>();
		SetShaderValue shader = World.Add<SpriteRenderer>("shader").gameObject.AddComponent<SetShaderValue>();
		shader.UpdateValues.Add(new SetShaderValue.ShaderPair { Key = "_Cut", delta = 1 });
		GameObject hemoglobin = Scene.Prefab("cell", null, typeof(HemoglobinMovement));
		hemoglobin.GetComponent<HemoglobinMovement>().coefficient = 0.2f;
		GenerateHemoglobins blood = World.Add<GenerateHemoglobins>();
		blood.count = 5;
		blood.radius = 1;
		blood.hemoglobin = hemoglobin.transform;
		// A stray mover placed far away at x = 100 only has to run without logging errors.
		World.Add<HemoglobinMovement>("stray").transform.localPosition = new Vector3(100, 0, 0);
		ChangeSortingLayer sort = Hidden<SpriteRenderer>("sorted").gameObject.AddComponent<ChangeSortingLayer>();
		sort.orderInLayer = 3;
		sort.gameObject.SetActive(true);
		World.Add<Renderer>("text").gameObject.AddComponent<TextMeshUtil>();
		World.Add<LineRenderer>("rope").gameObject.AddComponent<SetRendererLayer>();
		World.Add<SpriteSwitcher>().Switch();
		// The frames run on a worker task with a 30 s wait, so a hang fails the test instead of
		// blocking the run.
		Assert.True(System.Threading.Tasks.Task.Run(() => Host.RunFrames(120)).Wait(30000));
		Assert.Equal(new Vector3(0.5f * Scene.MainCamera.orthographicSize, 0, 0), follow.transform.position);
		Assert.NotEqual(Vector3.one, pulse.transform.localScale);
		Assert.Equal(5, blood.transform.childCount);
		Assert.Equal(ui.position, rope.GetPosition(0));
		Assert.True(shader.renderer.material.GetFloat("_Cut") > 1.9f);
		Assert.Equal(3, GameObject.Find("sorted").renderer.sortingOrder);
		World.NoErrors();
	}
}
