/*
 * Each frame, while the key is active, keeps its x clamped between fromDrag and toDrag. When the
 * key reaches toDrag, it applies applyWhenOpened and saves boxOpened, which is what IsComplete
 * reads.
 */
using UnityEngine;

public class MusicBox : PuzzleBase
{
	public Transform key;
	public Transform fromDrag;
	public Transform toDrag;
	public InteractiveObjectLogic applyWhenOpened;

    public override bool IsComplete
    {
        get
        {
            return getState("boxOpened");
        }
    }
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (key == null || !key.gameObject.activeSelf)
			return;

		// The IsComplete guard makes the opening apply only once.
		if (!IsComplete && Utils.V3Equal(key.position, toDrag.position)) {
			applyWhenOpened.Apply(objectId);
			saveState("boxOpened", true);
		}

		key.SetPositionX(Mathf.Clamp(key.position.x, fromDrag.position.x, toDrag.position.x));

		checkComplete();
	}
}
