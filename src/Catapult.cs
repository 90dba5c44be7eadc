/*
 * Aims and fires a catapult that lives in the world scene. Start reads the catapult and fire delay
 * from externalData. It then finds an inventory item near the apple place, parents it to the
 * catapult's hand and freezes it. Each frame the slider value adjusts the catapult. Firing frees
 * the apple and fires after the delay. IsComplete always returns true, so the first fire completes
 * the puzzle.
 */
using UnityEngine;

public class Catapult : PuzzleBase {
	public LimitedSlider slider;
	
	private CatapultWorld worldCatapult;
	private Transform applePosition;
	
	private Rigidbody2D apple;
	private Vector3 originalAppleScale;
	private float fireDelay;
	
	// Use this for initialization
	void Start ()
	{
		worldCatapult = showPuzzle.externalData.GetItem<CatapultWorld>("catapult");
		fireDelay = showPuzzle.externalData.GetItem<float>("fireDelay");
		
		applePosition = worldCatapult.applePlace;
		
		Collider2D[] colliders = Physics2D.OverlapCircleAll(applePosition.position, 0.2f);
		
		foreach(Collider2D col in colliders){
			// Any collider with AddToInventoryLogic within 0.2 units qualifies. If several match,
			// the last one found is the one used.
			if(col.GetComponent<AddToInventoryLogic>() != null){
				apple = col.rigidbody2D;
				originalAppleScale = apple.transform.localScale;
				
				apple.transform.parent = worldCatapult.hand.transform;
				// Reparenting changes local scale to keep world scale, so the original local value
				// is applied again here.
				apple.transform.localScale = originalAppleScale;
			}
		}
		
		if(apple != null){
			apple.isKinematic = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		worldCatapult.Adjust(slider.value);
	}
	
	public void OnFireButtonClick ()
	{
		if(apple != null){
			apple.isKinematic = false;
			
			apple.transform.parent = null;
			apple.transform.localScale = originalAppleScale;
		}
		
		worldCatapult.FireAfterSeconds(fireDelay);
		
		checkComplete();
	}
	
	public override void init (object data)
	{
		if(data == null)
			return;
	}
	
	public override object getData ()
	{
		return null;
	}
	
	public override bool IsComplete {
		get {
			return true;
		}
	}
}
