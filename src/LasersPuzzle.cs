/*
 * Laser-and-mirror puzzle that completes once every laser reports reachedTarget, checked each
 * frame until puzzleComplete runs. Mirrors are enabled through apply events from
 * enableObjectArray, and when all of them have fired, the lasers' LineRenderers are switched on.
 * Save data is a Hashtable of mirror local positions and enabled flags. init restores it,
 * destroying the used enablers, and also removes the drag area when all were enabled.
 */
using UnityEngine;
using System.Collections;

public class LasersPuzzle : PuzzleBase
{
    public Laser[] lasers;
    public Transform[] mirrors;
    public EnableObject[] enableObjectArray;
    public GameObject[] mirrorsDisabled;
    public GameObject mirrorDragArea;

    private bool[] enabledMirrors;
    private bool puzzleCompleteCalled;
    private int count;

    public override bool IsComplete
    {
        get
        {
            for (int i = 0; i < lasers.Length; i++)
            {
                if (!lasers[i].reachedTarget)
                    return false;
            }
            return true;
        }
    }

    void Awake()
    {
        enabledMirrors = new bool[enableObjectArray.Length];
        count = 0;
        for (int i = 0; i < enableObjectArray.Length; ++i)
        {
            enableObjectArray[i].OnApply += objectEnabled;
        }

    }

    void objectEnabled(InteractiveObjectLogic obj)
    {
        // The slot is chosen by count rather than by the sender, so flags fill in the order events
        // arrive, not by which enabler fired.
        enabledMirrors[count] = true;
        count++;
        if (count == enableObjectArray.Length)
        {
            foreach (var item in lasers)
            {
                item.GetComponent<LineRenderer>().enabled = true;
            }
        }
    }
    public override void init(object data)
    {
        if (data == null)
        {
            return;
        }

        // The keys "possitions" and "enabled" must match the ones written by getData.
        System.Collections.Hashtable configData = (System.Collections.Hashtable)data;

        count = 0;
        Vector3[] positions = (Vector3[])configData["possitions"];
        bool[] isEnabled = (bool[])configData["enabled"];
        for (int i = 0; i < positions.Length; i++)
        {
                mirrors[i].localPosition = positions[i];
        }

        for (int j = 0; j < isEnabled.Length; j++)
        {
            enabledMirrors[j] = isEnabled[j];
            if (isEnabled[j])
            {
                ++count;
                // Destroys the used enabler component, enables the next one in the array, and
                // activates mirrorsDisabled[j] for that slot.
                Destroy(enableObjectArray[j]);
                enabledMirrors[j] = true;

                if (j+1 <= (enableObjectArray.Length - 1 ))
                {
                    enableObjectArray[j + 1].enabled = true;
                }

                mirrorsDisabled[j].SetActive(true);
            }

        }
     
        // Compared against the saved array length, so when every saved flag is true (for example 3
        // of 3) the lasers switch on and the drag area is removed.
        if (count == isEnabled.Length)
        {
            Destroy(mirrorDragArea);

            foreach (var item in lasers)
            {
                item.GetComponent<LineRenderer>().enabled = true;
            }
        }
    }

    public override object getData()
    {
        Vector3[] newPositions = new Vector3[mirrors.Length];
        bool[] newIsEnabled = new bool[enabledMirrors.Length];
        for (int i = 0; i < newIsEnabled.Length; i++)
        {
            newIsEnabled[i] = enabledMirrors[i];
        }
        for (int i = 0; i < mirrors.Length; ++i)
        {
            newPositions[i] = mirrors[i].localPosition;
        }

        System.Collections.Hashtable data = new System.Collections.Hashtable();
        data.Add("possitions", newPositions);
        data.Add("enabled", newIsEnabled);
        return data;
    }

    void Update()
    {
        if (!puzzleCompleteCalled)
            checkComplete();
    }

    /// <summary>
    /// Setting the flag after the base call stops Update from checking again once the puzzle has
    /// completed.
    /// </summary>
    protected override void puzzleComplete()
    {
        base.puzzleComplete();
        puzzleCompleteCalled = true;
    }
}
