using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

/// <summary>
/// Helper character: asks for itemsMustGet, then hands out itemsToGive one by one in array order.
/// </summary>
public class LunchLadyLogic : MonoBehaviour
{
    public Sprite iconSprite;
    public List<string> itemsMustGet = new List<string>();

    public string[] itemsToGive;
    private Queue<string> itemsToGiveQueue = new Queue<string>();
    public ApplyTrigger tapTrigger;
    TaskBar taskBar;

    public BubbleWindow bubblePref;
    BubbleWindow bubble;

    [Multiline]
    public string[] defaultMessages;

    /// <summary>
    /// Start waits half a second before creating the bubble under the GUI camera, so the camera and
    /// bubble are created first.
    /// </summary>
    IEnumerator Start()
    {
        foreach (var item in itemsToGive)
        {
            itemsToGiveQueue.Enqueue(item);
        }

        yield return new WaitForSeconds(0.5f);
        var guiCam = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUI"));
        bubble = NGUITools.AddChild(guiCam.gameObject, bubblePref.gameObject).GetComponent<BubbleWindow>();
        bubble.Target = transform;

        // Tapping with the player only shows a random default message, and stays off until the
        // task is given.
        tapTrigger.OnApply += showMessage;
        tapTrigger.enabled = false;

        GetComponent<ApplyTrigger>().enabled = true;

        GetComponent<ApplyTrigger>().OnApply += TappedOnGranny;

        bubble.showText(Localization.Get("CanYouHelpMe"), 10000f);
    }

    public void showInfoPopup()
    {
        taskBar = TaskBarManager.instance.AddTask(iconSprite);
        taskBar.info = Localization.Get("HelpBarmaid");
    }

    public void DoorOpenned()
    {
        GetComponent<WalkBehaviour>().walk();
        GetComponent<WalkBehaviour>().OnWalkComplete += OnWalkComplete;
    }

    void OnWalkComplete()
    {
        GetComponent<ApplyTrigger>().enabled = true;

        bubble.showText(Localization.Get("CanYouHelpMe"), 10000f);
        GetComponent<BlinkObject>().blink(12);
    }

    /// <summary>
    /// The first tap gives the task: itemsMustGet go to the task bar and each item trigger gets
    /// OnItemApply once.
    /// </summary>
    void TappedOnGranny(InteractiveObjectLogic obj)
    {
        obj.OnApply -= TappedOnGranny;
        if (taskBar == null)
        {
            taskBar = TaskBarManager.instance.AddTask(iconSprite);
        }
        taskBar.info = Localization.Get("HelpBarmaid");
        taskBar.AddItemRange(itemsMustGet);
        bubble.showTextNow(Localization.Get("LookForThisItems"), 3f);

        tapTrigger.enabled = true;

        ApplyTrigger[] triggers = this.gameObject.GetComponents<ApplyTrigger>();
        foreach (var trigger in triggers)
        {
            // Triggers that react to other objects are the item deliveries; the player trigger is
            // left alone.
            if (trigger.interactWith != "Player")
            {
                trigger.enabled = true;
                trigger.OnApply += OnItemApply;
            }
        }
    }

    public void OnGrannyExit()
    {
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// The applied object's interactWith names the item to strike off the task bar.
    /// </summary>
    void OnItemApply(InteractiveObjectLogic item)
    {
        taskBar.RemoveItem(item.interactWith);
        if (taskBar.checkComplete())
        {
            if (itemsToGiveQueue.Count > 0)
            {
                giveItemWithTween(itemsToGiveQueue.Peek());
            }
            else
            {
                goBack();
            }

            // Once everything is delivered, random chatter on tap is removed for good.
            Destroy(tapTrigger);
        }
    }

    void showMessage(InteractiveObjectLogic obj)
    {
        if (defaultMessages.Length > 0)
        {
            bubble.showTextNow(Localization.Get(defaultMessages[UnityEngine.Random.Range(0, defaultMessages.Length)]), 2f);
        }
    }

    void Update()
    {
        // In the editor, key T hands out the next reward at once; Peek throws if the queue is already empty.
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.T))
        {
            giveItemWithTween(itemsToGiveQueue.Peek());
        }
#endif
    }

    void goBack()
    {

        bubble.showTextNow(Localization.Get("ThankYou"), 1.5f);
        taskBar.destroy(1f);
    }

    /// <summary>
    /// Dequeues only here, so each reward is added exactly once, then the next is given until the
    /// queue empties and the helper thanks the player.
    /// </summary>
    public void itemTweenComplete()
    {
        Inventory.instance.addToInventory(itemsToGiveQueue.Dequeue());
        if (itemsToGiveQueue.Count > 0)
        {
            giveItemWithTween(itemsToGiveQueue.Peek());
        }
        else
        {
            goBack();
        }
    }

    /// <summary>
    /// Calls the completion directly, so all rewards arrive in the same frame; itemId is not used.
    /// </summary>
    void giveItemWithTween(string itemId)
    {
        itemTweenComplete();
    }
}
