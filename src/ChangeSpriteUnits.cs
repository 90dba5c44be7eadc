/*
 * Replaces the SpriteRenderer's sprite with a copy built at the chosen pixels-to-units, on Awake
 * and whenever that value or the sprite's name changes; it runs in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ChangeSpriteUnits : MonoBehaviour {
	string lastSpriteName;

	public float pixelsToUnits = 100;
	/// <summary>
	/// Starts at -1 so the first check differs from any positive pixelsToUnits and triggers a
	/// rebuild.
	/// </summary>
	float lastPUnits = -1;

	// Use this for initialization
	void Awake ()
	{ 
		if (GetComponent<SpriteRenderer>().sprite != null)
		if (lastPUnits != pixelsToUnits || GetComponent<SpriteRenderer>().sprite.name != lastSpriteName)
			updateUnits();
	}
	
	void Start () 
	{
	
	}

	void Update()
	{
		if (GetComponent<SpriteRenderer>().sprite == null)
			return;
		
		if (lastPUnits != pixelsToUnits || GetComponent<SpriteRenderer>().sprite.name != lastSpriteName)
			updateUnits();
	}

	public void updateUnits()
	{
		if (GetComponent<SpriteRenderer>().sprite == null)
			return;

		SpriteRenderer renderer = GetComponent<SpriteRenderer>();
		Sprite sprite = renderer.sprite;

		Sprite NewSprite = Sprite.Create(sprite.texture, sprite.rect, calcPivot(sprite.bounds), pixelsToUnits);
		NewSprite.name = sprite.name;

		renderer.sprite = NewSprite;

		lastPUnits = pixelsToUnits;
		lastSpriteName = NewSprite.name;
	}

	Vector2 calcPivot(Bounds bounds)
	{
		Vector2 pivot = Vector2.zero;
		// Recovers the sprite's existing normalized pivot from its bounds: bounds centred on the
		// origin give center 0, so the pivot is 0.5.
		pivot.x = - bounds.center.x / bounds.extents.x / 2 + 0.5f;
		pivot.y = - bounds.center.y / bounds.extents.y / 2 + 0.5f;

		return pivot;
	}

}
