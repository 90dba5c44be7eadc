/*
 * One task row: it lists inventory item icons in a grid, tracks which ones have been found,
 * strikes each found one out with a cross and raises onTaskComplete when all are found. Items are
 * added by id through AddItem and marked through RemoveItem. destroy removes the row through
 * TaskBarManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TaskBar : MonoBehaviour
{
    public UIGrid grid;
    public UISprite gridBack;
    public UI2DSprite ownerSprite;

    public UILabel infoLbl;

    public UI2DSprite crossPref;

    public string info;

    public event Action onTaskComplete;

    /// <summary>
    /// Item id mapped to a found flag; ids must be unique, since Dictionary.Add throws on a
    /// duplicate.
    /// </summary>
    public Dictionary<string, bool> items = new Dictionary<string, bool>();

    Dictionary<string, GameObject> tasks = new Dictionary<string, GameObject>();

    void Awake()
    {
        gridBack.enabled = false;
    }

	void Update ()
    {   
	}

    public void AddItem(string itemId)
    {
        GameObject itemPref = Resources.Load<GameObject>("Inventory/" + itemId);
        GameObject task = NGUITools.AddChild(grid.gameObject, itemPref);
        items.Add(itemId, false);
        tasks.Add(itemId, task);

        // Gives each icon its add order as a name prefix, e.g. the third item becomes "3-" plus
        // the prefab name.
        task.name = tasks.Count.ToString() + '-' + task.name;

        // Icons in the bar cannot be dragged.
        task.GetComponent<UIDragDropEventTrigger>().enabled = false;
        reposition();
    }

    public void AddItemRange(IEnumerable<string> itemRange)
    {
        foreach (var itemId in itemRange)
        {
            AddItem(itemId);
        }
    }

    public void RemoveItem(string itemId)
    {
        // The entry stays and is marked true, so the icon remains under a cross; an unknown id
        // throws KeyNotFoundException.
        items[itemId] = true;
        strikeOut(tasks[itemId].transform);
        checkComplete();
    }

    /// <summary>
    /// An empty bar counts as complete; onTaskComplete fires on every call while all items are
    /// found, not only the first.
    /// </summary>
    public bool checkComplete()
    {
        bool complete = true;
        foreach (var item in items.Values)
        {
            if (!item)
            {
                complete = false;
                break;
            }
        }

        if (complete && onTaskComplete != null)
        {
            onTaskComplete();
        }
        return complete;
    }

    #region Destroy
    public void destroy( float delay = 0)
    {
        // A zero delay removes the row now; otherwise Invoke calls _destroy after delay seconds.
        if (delay == 0)
        {
            _destroy();
        }
        else
        {
            Invoke("_destroy", delay);
        }
    }

    #endregion

    #region Info
    public void OnOwnerButtonClicked()
    {
        ShowInfo();
    }

    public void ShowInfo(float hideAfter = 2f)
    {
        StartCoroutine(_showInfo(hideAfter));
    }

    /// <summary>
    /// The info label's parent is shown for hideAfter seconds, 2 by default.
    /// </summary>
    IEnumerator _showInfo(float hideAfter = 2f)
    {
        infoLbl.text = info;
        infoLbl.transform.parent.gameObject.SetActive(true);
        yield return new WaitForSeconds(hideAfter);

        infoLbl.transform.parent.gameObject.SetActive(false);

    }
    #endregion

    #region one liners

    void _destroy()
    {
        Singleton<TaskBarManager>.instance.RemoveTask(this);
    }

    void strikeOut(Transform target)
    {
        NGUITools.AddChild(target.gameObject, crossPref.gameObject);
    }

    void reposition()
    {
        grid.repositionNow = true;
        if (!gridBack.enabled)
        {
            gridBack.enabled = true;
        }
        // Background width is cell width times child count: 3 icons at 80 px give 240.
        gridBack.width = (int)grid.cellWidth * grid.GetChildList().Count;
    }
    #endregion
}
