/*
 * Key maze in which the key must stay inside four border transforms while being dragged. If it
 * leaves them, its holder is put back at holderPos and canDrag is set false on its Drag. The third
 * lock-removal event pushes the right border far away. OnKeyRemoved saves the "key" flag, destroys
 * the holder and checks completion, and if that flag is already saved, Start destroys the holder
 * at once.
 */
using UnityEngine;

public class KeyLabirint : PuzzleBase {

    public InteractiveObjectLogic[] interactives;
    public Transform keyHolder;
    public Transform holderPos;
    public Transform left;
    public Transform right;
    public Transform bottom;
    public Transform top;

    private Transform key;
    private bool keyRemoved;
    private int count;
    // Use this for initialization
	void Start () {
        key = keyHolder.FindChild("finalkey");
        for (int i = 0; i < interactives.Length; i++)
        {
            interactives[i].OnApply += onLockRemoved;
        }
        if (getState("key"))
        {
            keyRemoved = true;
            Destroy(keyHolder.gameObject);
        }
	}

    void onLockRemoved(InteractiveObjectLogic obj)
    {
        count++;
        // Only the third apply moves the border; later applies raise count past 3 and do nothing
        // further.
        if (count == 3)
        {
           //move right border away
            right.position = new Vector3(10f, right.position.y, right.position.z);
        }
    }

	// Update is called once per frame
	void Update () {
        if (!keyRemoved)
        {
            // The comparisons are strict, so a key lying exactly on a border still counts as
            // inside.
            if (key.position.x < left.position.x || key.position.y < bottom.position.y || key.position.x > right.position.x || key.position.y > top.position.y)
            {
                OnKeyCollision();
            }
         }

	}

    public  void OnKeyCollision()
    {
        keyHolder.GetComponent<Drag>().canDrag = false;
        keyHolder.position = holderPos.position;
    }

    public void OnKeyRemoved()
    {
        saveState("key", true);
        keyRemoved = true;
        
        Destroy(keyHolder.gameObject);
        checkComplete();
    }

    public override bool IsComplete
    {
        get
        {
            return getState("key");
        }
    }
}
