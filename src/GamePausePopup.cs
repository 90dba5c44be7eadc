/*
 * Pause popup that reports pause state through OnPouseButtonClick: true when it is shown, false
 * when Resume is pressed. The Menu button goes to the menu without raising the event.
 */
using UnityEngine;
using GA;

public class GamePausePopup : MonoBehaviour
{
    /// <summary>
    /// Subscribers receive true on show and false on Resume; there may be none, so each raise
    /// checks for null.
    /// </summary>
    public event System.Action<bool> OnPouseButtonClick;

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }
    void Start()
    {

    }

    void Update()
    {
    }

    public void OnButtonDown()
    {
        if (UIButton.current.name == "ResumeBtn")
        {
            API.Design.NewEvent("DialogClose:GamePausePopup:Resume");
            if (OnPouseButtonClick != null)
            {
                OnPouseButtonClick(false);
            }
        }
        else if (UIButton.current.name == "MenuBtn")
        {
            Singleton<GameController>.instance.goToMenu();
            API.Design.NewEvent("DialogClose:GamePausePopup:Menu");
        }
    }

    public void disableSelf()
    {
        // Only the closing (reverse) tween hides it.
        if (UITweener.current.direction == AnimationOrTween.Direction.Reverse)
        {
            gameObject.SetActive(false);
        }  
    }

    public void show()
    {
        API.Design.NewEvent("DialogOpen:GamePausePopup");
        gameObject.SetActive(true);
        GetComponent<TweenScale>().PlayForward();
        if (OnPouseButtonClick!=null)
        {
            OnPouseButtonClick(true);
        }
        
    }
}
