/*
 * Keeps a dragged slider between minPos and maxPos on the enabled axes every frame and reports its
 * position as a 0 to 1 fraction. While enabled, it forwards the slider's drag start and drag end
 * as parameterless events.
 */
using System;
using UnityEngine;

public class LimitedSlider : MonoBehaviour
{
    
    public Transform minPos;
    public Transform maxPos;
    public bool limitX;
    public bool limitY;
    public Drag slider;

    public event Action OnDragStart;
    public event Action OnDragEnd;

    public float value 
    {
        get {
            // Y takes precedence when both axes are limited; for example, min 0, max 4 and slider
            // at 1 gives 0.25. With neither axis limited, the value is -1.
            if (limitY)
                return Mathf.Clamp((slider.transform.position.y - minPos.position.y) / (maxPos.position.y - minPos.position.y), 0, 1);
            else if(limitX)
                return Mathf.Clamp((slider.transform.position.x - minPos.position.x) / (maxPos.position.x - minPos.position.x), 0, 1);
            return -1; 
        }
    }

    void OnEnable()
    {
        slider.OnDragStart += onDragStart;
        slider.OnDragEnd += onDragEnd;
    }

    void OnDisable()
    {
        slider.OnDragStart -= onDragStart;
        slider.OnDragEnd -= onDragEnd;
    }
    // Update is called once per frame
	void Update () {
        var pos = slider.transform.position;
        if (limitY)
            pos.y = Mathf.Clamp(pos.y, minPos.position.y, maxPos.position.y);
        if (limitX)
            pos.x = Mathf.Clamp(pos.x, minPos.position.x, maxPos.position.x);
        slider.transform.position = pos;
	}

    private void onDragStart(Drag drag)
    {
        if (OnDragStart != null)
            OnDragStart();
    }

    private void onDragEnd(Drag drag)
    {
        if (OnDragEnd != null)
            OnDragEnd();
    }
}
