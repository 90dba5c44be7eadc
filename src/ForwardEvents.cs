/*
 * Relays Unity mouse, 2D physics and drag messages on this object to lists of NGUI event delegates
 * set in the inspector. Other objects can react to these messages without their own scripts on
 * this object. Mouse down also raises a C# event carrying this GameObject. Collision and trigger
 * data is not passed on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ForwardEvents : MonoBehaviour {

    public List<EventDelegate> onMouseDown = new List<EventDelegate>();

    /// <summary>
    /// This event is checked for null before being raised, because it has no subscribers until code
    /// adds one.
    /// </summary>
    public event Action<GameObject> onMouseDownObj;

    public List<EventDelegate> onCollisionEnter2D = new List<EventDelegate>();
    public List<EventDelegate> onCollisionExit2D = new List<EventDelegate>();

    public List<EventDelegate> onTriggerEnter2D = new List<EventDelegate>();

    public List<EventDelegate> onDragStart = new List<EventDelegate>();

    public List<EventDelegate> onDragEnd = new List<EventDelegate>();


    void Start()
    {

    }

    void OnMouseDown()
    {

        EventDelegate.Execute(onMouseDown);

        if (onMouseDownObj != null)
        {
            onMouseDownObj(gameObject);
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        EventDelegate.Execute(onCollisionEnter2D);
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        EventDelegate.Execute(onCollisionExit2D);
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        EventDelegate.Execute(onTriggerEnter2D);
    }

    void OnDragStart()
    {
        EventDelegate.Execute(onDragStart);
    }

    void OnDragEnd()
    {
        EventDelegate.Execute(onDragEnd);
    }
}
