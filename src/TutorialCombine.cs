/*
 * Plays a short scripted intro. The character is frozen while four bubble messages play, then a
 * picture popup shows the combine example, and the script waits until the popup reports it was
 * hidden. After a closing message and two seconds the character can move again and the popup
 * handler is removed. TutorialTexts, also declared here, is an asset holding one string array per
 * tutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialCombine : MonoBehaviour {

    private CharacterController character;

    public Sprite combineExample;

    private MessageBubble msgBubble;

    private bool waitForEvent = false;

    void Awake()
    {
        character = FindObjectOfType<CharacterController>();
        msgBubble = character.GetComponent<MessageBubble>();
    }

    IEnumerator Start()
    {
        
        character.canMove = false;


        msgBubble.ShowText("Hello!\nnice to see you\nagain", 3f);
        msgBubble.ShowText("I hope that\nyou liked our\nlittle adventure", 3f);
        msgBubble.ShowText("I have a\nsurprise for you", 2f);
        msgBubble.ShowText("Now you can\ncombine items\nplaced in\nyour inventory", 3f);

        // The 11 seconds equal the four message durations added together: 3 + 3 + 2 + 3.
        yield return new WaitForSeconds(11f);

        PicturePopup.current.popupAction += OnPopupAction;
        PicturePopup.current.show(combineExample);

        yield return StartCoroutine(waitForEndOffEvent());

        msgBubble.ShowText("Good luck!", 2f);

        yield return new WaitForSeconds(2f);

        character.canMove = true;

        PicturePopup.current.popupAction -= OnPopupAction;
    }

	void Update () 
    {}

    void OnPopupAction(bool show)
    {
        // Only a hide notification ends the wait; a show notification is ignored.
        if (!show) waitForEvent = false;
    }

    /// <summary>
    /// Yields once per frame until OnPopupAction clears the flag.
    /// </summary>
    IEnumerator waitForEndOffEvent()
    {

        waitForEvent = true;

        while (waitForEvent)
        {
            yield return null;
        }

        waitForEvent = false;
    }
}

public class TutorialTexts : ScriptableObject
{
    public string[] Tutorial1;
    public string[] Tutorial2;
    public string[] Tutorial3;
    public string[] Tutorial4;
    public string[] Tutorial5;
}
