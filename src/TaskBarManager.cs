/*
 * Singleton that creates task bars from taskPref as children of its grid, names them by add order,
 * sets the owner sprite when one is given, and removes and destroys them on request.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskBarManager : Singleton<TaskBarManager>
{
    public UIGrid grid;
    public TaskBar taskPref;
    public List<TaskBar> tasks = new List<TaskBar>();
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public TaskBar AddTask(Sprite ownerSprite = null)
    {
        TaskBar task = NGUITools.AddChild(grid.gameObject, taskPref.gameObject).GetComponent<TaskBar>();
        tasks.Add(task);
        // The prefix uses the count after Add, so the first bar is "1-"; after a removal a later
        // bar can repeat a number.
        task.gameObject.name = tasks.Count.ToString() + '-' + task.gameObject.name;
        grid.repositionNow = true;
        if (ownerSprite != null)
        {
            task.ownerSprite.sprite2D = ownerSprite;
        }
        return task;
    }

    public void RemoveTask(TaskBar task)
    {
        tasks.Remove(task);
        Destroy(task.gameObject);
        // The grid repositions so the remaining bars close the gap.
        grid.repositionNow = true;
    }
}
