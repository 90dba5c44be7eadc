/*
 * Generic popup: buttons and labels are found by name in the inspector arrays, and clicks are
 * routed to callbacks registered per button name. A key/value table carries data, such as a level
 * name, from the code that opens the popup to its callbacks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Popup : MonoBehaviour 
{
    public UIButton[] buttons = new UIButton[0];
    public UILabel[] labels = new UILabel[0];

    /// <summary>
    /// Callbacks per button name; several callbacks on one name combine into one multicast
    /// delegate.
    /// </summary>
    Dictionary<string, Action<Popup>> listeners = new Dictionary<string, Action<Popup>>();

    private Hashtable dataTable = new Hashtable();

	void Start () {
	}

	void Update () {
	}

    public T getValue<T>(string key)
    {
        // A missing or null key gives default(T); a stored value of another type throws on the
        // cast.
        return this.dataTable[key] != null ? (T)this.dataTable[key] : default(T);
    }

    public void saveValue(string key, System.Object data)
    {
        if (dataTable.ContainsKey(key))
        {
            dataTable[key] = data;
        }
        else
        {
            dataTable.Add(key, data);
        }
    }

    public void RegisterButtonCallback(string button, Action<Popup> callback)
    {
        if (listeners.ContainsKey(button))
        {
            listeners[button] += callback;
        }
        else
        {
            listeners.Add(button, callback);
        }
    }

    public void UnregisterButtonCallback(string button, Action<Popup> callback)
    {
        if (listeners.ContainsKey(button))
        {
            // Removing the last callback leaves a null entry, which OnBtnClick skips.
            listeners[button] -= callback;
        }
    }

    public void OnBtnClick()
    {
        // Click handler of the popup's buttons: the clicked button's name picks the callback,
        // which receives this popup.
        UIButton button = UIButton.current;
        if (listeners.ContainsKey(button.name) 
                    && listeners[button.name] != null)
        {
            listeners[button.name](this);
        }
    }

    public UIButton getButton(string btnName)
    {
        foreach (var btn in buttons)
        {
            if (btn.name == btnName)
            {
                return btn;
            }
        }
        // Returns null when no button in the array has that name.
        return null;
    }

    public UILabel getLabel(string labelName)
    {
        foreach (var label in labels)
        {
            if (label.name == labelName)
            {
                return label;
            }
        }
        return null;
    }
}
