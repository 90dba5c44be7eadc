using System;
using UnityEngine;

public static class Issue6Helpers
{
	static int count;

	/// <summary>The root of a prefab being built: inactive, so nothing in it wakes until Done registers it as an asset.</summary>
	public static T Root<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	public static ShowPuzzle Done(Component root, string id = "1", Dict externalData = null)
	{
		Host.RegisterPrefab("prefabs/" + root.name + count++, root.gameObject);
		root.gameObject.SetActive(true);
		return Scene.Shower((PuzzleBase)root, id, externalData);
	}

	public static T Part<T>(Component parent, string name, float x = 0, float y = 0) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>A zoomed interactive spot (tag, layer, collider) whose logic T takes the item id.</summary>
	public static T Spot<T>(Component parent, string name, string id, float x = 0, float y = 0) where T : InteractiveObjectLogic
	{
		Transform t = Part<Transform>(parent, name, x, y);
		t.tag = "Interactive";
		t.gameObject.layer = LayerMask.NameToLayer("Interactive");
		t.gameObject.AddComponent<BoxCollider2D>();
		t.gameObject.AddComponent<InteractiveObject>().zoomed = true;
		return Add<T>(t, id);
	}

	public static T Add<T>(Component spot, string id) where T : InteractiveObjectLogic
	{
		T logic = spot.gameObject.AddComponent<T>();
		logic.interactWith = id;
		return logic;
	}

	public static Sprite Sprite()
	{
		return UnityEngine.Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
	}

	/// <summary>Puts the item into the inventory, with its icon prefab.</summary>
	public static GameObject Give(string id, Dict values = null)
	{
		Scene.ItemPrefab<InteractWithZoomed>(id);
		Inventory.instance.addToInventory(id, values);
		Host.RunFrames(1);
		return Inventory.instance.getItemById(values != null && values.HasKey("inventoryItemId") ? values.GetItem<string>("inventoryItemId") : id);
	}

	/// <summary>Drags the inventory icon over the target's screen spot and releases it there.</summary>
	public static void Drop(string id, Component target)
	{
		GameObject icon = Inventory.instance.getItemById(id);
		icon.SendMessage("OnDragStart");
		icon.transform.position = Utils.MainToGui(target.transform.position);
		icon.SendMessage("OnDragEnd");
		Host.RunFrames(1);
	}

	public static string Toast { get { return HudDialog.instance.GetComponentInChildren<UILabel>().text; } }

	public static int[] Counter(ShowPuzzle show)
	{
		int[] n = new int[1];
		show.PuzzleComplete += () => n[0]++;
		return n;
	}
}
