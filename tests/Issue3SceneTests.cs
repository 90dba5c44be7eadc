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
		GameObject key = Item("key");
		InteractiveObject box = Io("box", 0, 0, true);
		GameObject lid = new GameObject("lid"), glow = new GameObject("glow"), marker = new GameObject("marker");
		lid.SetActive(false);
		marker.transform.position = new Vector3(3, 1, 0);
		EnableObject show = Logic<EnableObject>(box);
		show.target = lid;
		GameObject off = new GameObject("off");
		off.SetActive(false);
		ToggleActiveOnEnable toggle = off.AddComponent<ToggleActiveOnEnable>();
		toggle.enabled = false;
		off.SetActive(true);
		toggle.deactivate = new[] { glow };
		show.enableAfterApply = new InteractiveObjectLogic[] { toggle };
		SpriteRenderer hidden = World.Add<SpriteRenderer>("hidden");
		hidden.enabled = false;
		Logic<EnableOnApply>(box).componentsToEnable = new Component[] { hidden };
		InstantiateObject spawn = Logic<InstantiateObject>(box);
		spawn.prefab = Scene.Prefab("spark", null).transform;
		spawn.position = marker.transform;
		Logic<RemoveFromInventory>(box).objectToRemove = "key";
		Host.RunFrames(1);
		Assert.True(glow.activeSelf);
		Scene.Tap(box);
		Assert.True(lid.activeSelf);
		Assert.False(glow.activeSelf);
		Assert.True(hidden.enabled);
		Assert.Equal(new Vector3(3, 1, 0), GameObject.Find("spark(Clone)").transform.position);
		Assert.True(key == null);
		Assert.Null(Singleton<Inventory>.instance.getItemById("key"));
		Assert.Empty(box.GetComponents<InteractiveObjectLogic>());
		World.NoErrors();
	}

	[Fact]
	public void PickUpAddsTheIconOnceWithKeepOne()
	{
		Scene.Level();
		Scene.ItemPrefab<InteractWith>("coin");
		string collected = null;
		System.Action<string> onCollected = id => collected = id;
		GameEvents.onItemCollected += onCollected;
		try
		{
			InteractiveObject jar = Io("jar", 0, 0, true);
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
}
