/*
 * Checks what inventory items do when an NGUI drag releases them over scene objects, inside the
 * zoom view, on other items or on the floor. It also covers clicks that show an item's zoomed view
 * and a disabled icon that must not drag. Each test builds a level with Scene.Level, registers
 * item prefabs and adds items through the inventory singleton. The Issue3Helpers drop helpers then
 * send the press, drag and release messages. Afterwards frames are run and the scene, the bag and
 * the logged analytics lines are checked.
 */
using UnityEngine;
using Xunit;
using static Issue3Helpers;

public class Issue3ItemTests
{
	/// <summary>
	/// The one inventory every test adds to and queries.
	/// </summary>
	static Inventory Bag { get { return Singleton<Inventory>.instance; } }

	[Fact]
	public void ItemDroppedOnTheSceneIsCarriedThereAndUsedUp()
	{
		Scene.Level();
		Floor();
		UILabel said = BubbleLabel();
		// Item prefabs are registered before Item() adds them to the bag.
		Scene.ItemPrefab<InteractWith>("hammer");
		Scene.ItemPrefab<InteractWith>("rag");
		GameObject hammer = Item("hammer"), rag = Item("rag");
		// An InteractWith made directly under the GUI camera takes its itemName from its object
		// name.
		Assert.Equal("nails", World.Add<InteractWith>("nails", Scene.GuiCamera.transform).itemName);
		GameObject board = new GameObject("board");
		board.SetActive(false);
		InteractiveObject nail = Io("nail", 3, 0);
		// The nail accepts only the hammer, and its action enables the hidden board.
		Logic<EnableObject>(nail, "hammer").target = board;
		Host.RunFrames(1);
		// The rag is the wrong item: the player says CantDoThat, a Fail event is logged and the
		// rag stays in the bag.
		Drop(rag, new Vector3(3, 0, 0));
		Assert.Equal("CantDoThat", said.text);
		Assert.True(Logged("GA design ItemUsed:Fail:rag:InteractWith:nail"));
		// With the right item the player first walks to the nail. The board appears only once they
		// arrive, hence the wait and the check for x near 3.
		Drop(hammer, new Vector3(3, 0, 0));
		Assert.True(Logged("GA design ItemUsed:Success:hammer:InteractWith:nail"));
		Assert.True(Host.RunUntil(() => board.activeSelf, 600));
		Assert.InRange(Scene.Player.transform.position.x, 2.9f, 3.1f);
		Host.RunFrames(1);
		// The hammer is used up one frame after the action.
		Assert.True(hammer == null);
		Assert.NotNull(Bag.getItemById("rag"));
		World.NoErrors();
	}

	[Fact]
	public void ItemDroppedInTheZoomAppliesThereAndWhileDragging()
	{
		Scene.Level();
		GameObject hint = new GameObject("hint"), keyPrefab = Scene.ItemPrefab<InteractWithZoomed>("key");
		// While the key is dragged the hint shows and the icon shrinks to 50 × 20. Both revert on
		// release (the width goes back to 100).
		SetEnableDuringDrag show = keyPrefab.AddComponent<SetEnableDuringDrag>();
		show.target = hint;
		show.enabledOnDragStart = true;
		keyPrefab.AddComponent<ChangeTransformDuringDrag>().widgetSize = new Vector2(50, 20);
		Scene.ItemPrefab<ApplyOnDrag>("brush");
		GameObject key = Item("key"), brush = Item("brush");
		// A zoom must be open for the zoomed objects below to respond.
		ZoomObjectContainer.instance.zoomedObject = new GameObject("zoom");
		InteractiveObject lockIo = Io("lock", 1, 0, true);
		ApplyTrigger opened = Logic<ApplyTrigger>(lockIo, "key");
		InteractiveObject dust = Io("dust", -2, 0, true);
		DestroyOnApply wiped = Logic<DestroyOnApply>(dust, "brush");
		Host.RunFrames(1);
		// The dust at -2 accepts only the brush, so the key is refused with a toast on the HUD
		// dialog and stays in the bag.
		Drop(key, new Vector3(-2, 0, 0), () => Assert.True(hint.activeSelf && key.GetComponent<UIWidget>().width == 50));
		Assert.False(hint.activeSelf);
		Assert.Equal(100, key.GetComponent<UIWidget>().width);
		Assert.Equal("CantDoThat", HudDialog.instance.GetComponentInChildren<UILabel>().text);
		Assert.NotNull(Bag.getItemById("key"));
		int applied = 0;
		opened.OnApply += l => applied++;
		// On the lock the key fires OnApply once and is consumed.
		Drop(key, new Vector3(1, 0, 0));
		Assert.Equal(1, applied);
		Assert.True(key == null);
		// ApplyOnDrag acts during the drag with no release: the dust and the brush are both gone
		// after one frame.
		brush.SendMessage("OnDragStart");
		brush.transform.position = Utils.MainToGui(new Vector3(-2, 0, 0));
		brush.SendMessage("OnDrag", Vector2.zero);
		Host.RunFrames(1);
		Assert.True(dust == null);
		Assert.True(brush == null);
		World.NoErrors();
	}

	[Fact]
	public void CombinedItemsMakeTheResultAndUnknownPairsAreRefused()
	{
		Scene.Level();
		// Every item here is a Combine item tagged InventoryItem.
		foreach (string id in new[] { "knife", "bread", "stone", "sandwich" })
			Scene.ItemPrefab<Combine>(id).tag = "InventoryItem";
		GameObject knife = Item("knife"), bread = Item("bread"), stone = Item("stone");
		// Only knife plus bread is listed, so knife on stone is refused, logged as Fail and leaves
		// all three items.
		knife.GetComponent<Combine>().combines.Add(new CombineInfo { interactsWith = "bread", resultObject = "sandwich" });
		DropAt(knife, stone.transform.position);
		Assert.Equal(3, Bag.inventory.Count);
		Assert.True(Logged("GA design ItemUsed:Fail:knife:Combine:stone"));
		// The pair is consumed and the result appended, giving stone, sandwich. The missing
		// CombineItems sound is logged but does not count as an error.
		DropAt(knife, bread.transform.position);
		Assert.True(knife == null && bread == null);
		Assert.Equal(new[] { "stone", "sandwich" }, Bag.inventory.ConvertAll(p => p.Key));
		Assert.True(Logged("Sound not found: CombineItems"));
		World.NoErrors();
	}

	[Fact]
	public void PlacedItemsAppearOnTheFloorOnly()
	{
		Scene.Level();
		Floor();
		GameObject wall = new GameObject("wall");
		// A wall on the Ground layer at x = -4. Dropping there, or in the air at y = 5, places
		// nothing.
		wall.layer = Layer("Ground");
		wall.transform.position = new Vector3(-4, 0, 0);
		wall.AddComponent<BoxCollider2D>();
		// The placed copy keeps this prefab's z of 2 and takes x and y from the drop point.
		Scene.Prefab("plank", "Interactive/plank").transform.position = new Vector3(0, 0, 2);
		Scene.ItemPrefab<PlaceFromInventory>("plank").GetComponent<PlaceFromInventory>().resultObject = "plank";
		Scene.ItemPrefab<PlaceFromInventoryOnDragEnd>("chalk").GetComponent<PlaceFromInventoryOnDragEnd>().resultObject = "plank";
		GameObject plank = Item("plank"), chalk = Item("chalk");
		Drop(plank, new Vector3(-4, 0, 0));
		Drop(plank, new Vector3(2, 5, 0));
		Assert.Null(GameObject.Find("plank(Clone)"));
		Drop(plank, new Vector3(2, 0.5f, 0));
		Assert.True(Utils.V3Equal(new Vector3(2, 0.5f, 2), GameObject.Find("plank(Clone)").transform.position));
		Assert.True(plank == null);
		// This item places on every release and stays in the bag, so two drops make two planks,
		// one of them at x = 6.
		Drop(chalk, new Vector3(5, 0, 0));
		Drop(chalk, new Vector3(6, 0, 0));
		Transform[] spawned = System.Array.FindAll(Object.FindObjectsOfType<Transform>(), t => t.name == "plank(Clone)");
		Assert.Equal(2, spawned.Length);
		Assert.Equal(6, spawned[1].position.x, 3);
		Assert.NotNull(Bag.getItemById("chalk"));
		World.NoErrors();
	}

	[Fact]
	public void ClickedItemShowsItsZoomedViewUntilClickedAgain()
	{
		Scene.Level();
		// The zoomed-view prefab needs a sprite child and a text child. A click fills them with
		// the item's zoomSprite and localized name.
		GameObject view = Scene.Prefab("zoomedObject", "zoomedObject", typeof(ZoomedObject), typeof(CenterOnScreen));
		new GameObject("sprite", typeof(SpriteRenderer)).transform.parent = view.transform;
		new GameObject("text", typeof(TextMesh)).transform.parent = view.transform;
		Sprite picture = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
		Scene.ItemPrefab<InteractWith>("note").GetComponent<InventoryItemDescriptor>().zoomSprite = picture;
		GameObject note = Item("note");
		note.SendMessage("OnClick");
		Host.RunFrames(1);
		ZoomedObject zoomed = ZoomObjectContainer.instance.zoomedObject.GetComponent<ZoomedObject>();
		Assert.Equal("note", zoomed.objName);
		Assert.Same(picture, zoomed.spRend.sprite);
		Assert.Equal(Localization.Get("note"), zoomed.GetComponentInChildren<TextMesh>().text);
		// A second click closes the view and clears the container's reference.
		note.SendMessage("OnClick");
		Host.RunFrames(1);
		Assert.True(zoomed == null);
		Assert.Null(ZoomObjectContainer.instance.zoomedObject);
		World.NoErrors();
	}

	[Fact]
	public void DisabledIconIsNotDraggedAndEachDragIsReleasedOnce()
	{
		Scene.Level();
		Scene.ItemPrefab<InteractWith>("cup");
		UIDragDropEventTrigger cup = Item("cup").GetComponent<UIDragDropEventTrigger>();
		int released = 0;
		cup.DragDropRelease += s => released++;
		// A disabled trigger ignores the whole drag, so no release event fires.
		cup.enabled = false;
		Drop(cup.gameObject, Vector3.zero);
		Assert.Equal(0, released);
		cup.enabled = true;
		// Releasing the press and ending the drag both end the same drag, yet the release fires
		// only once and the collider is back on.
		cup.SendMessage("OnDragStart");
		cup.SendMessage("OnPress", false);
		cup.SendMessage("OnDragEnd");
		Assert.Equal(1, released);
		Assert.True(cup.GetComponent<Collider>().enabled);
		World.NoErrors();
	}
}
