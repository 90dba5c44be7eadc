/*
 * After a one-second wait, subscribes to the task popup and shows the localized Tutorial5 text in
 * the player's bubble whenever that popup closes.
 */
using UnityEngine;
using System.Collections;

public class Tutorial_5 : MonoBehaviour
{

    GameObject player;

    BubbleWindow bubble;

    void Awake()
    {
        player = GameObject.Find("Player");
    }

    // Use this for initialization
    IEnumerator Start()
    {
        // The wait comes before the popup and bubble lookups, so neither is used before then.
        yield return new WaitForSeconds(1);

        FindObjectOfType<TaskPopup>().OnPopupClosed += onTaskPopupClosed;
        bubble = player.GetComponent<CharacterController>().messageBubble;
    }

    void onTaskPopupClosed()
    {
        bubble.showTextNow(Localization.Get("Tutorial5"), 10000);
    }
}
