/*
 * Rating prompt shown before the end-of-level popup: each button opens the store page or not and
 * records the choice under the "rating" PlayerPrefs key. Whichever button is pressed, the choice
 * is saved and the GameEndPopup on winPopup is shown.
 */
using UnityEngine;
using GA;
public class RatingDialog : MonoBehaviour
{
    public GameObject winPopup;
    void Start()
    {

    }

    void OnEnable()
    {
        API.Design.NewEvent("DialogOpen:RatingDialog");
    }

    void OnDisable()
    {
    }

    public void OnButtonDown()
    {
        if (UIButton.current.name == "RateButton")
        {
            // The store page depends on the store type set on BaseInitializer; any other type
            // opens a web page.
            switch (Singleton<BaseInitializer>.instance.storeType)
            {
                case StoreType.GooglePlay:
                    Application.OpenURL("market://details?id=com.TalladexGames.Playroom");
                    break;
                case StoreType.Amazon:
                    Application.OpenURL("amzn://apps/android?p=com.TalladexGames.Playroom");
                    break;
                default:
                    Application.OpenURL("http://www.game-studio.example");
                    break;
            }
            // 1 means rated, 0 remind later, -1 declined; one Save below covers all three buttons.
            PlayerPrefs.SetInt("rating", 1);
            API.Design.NewEvent("DialogClose:RatingDialog:Rate");
            API.Design.NewEvent("RatingDialog:Rate");
        }
        else if (UIButton.current.name == "RemindLaterButton")
        {
            PlayerPrefs.SetInt("rating", 0);
            API.Design.NewEvent("DialogClose:RatingDialog:RemindLater");
            API.Design.NewEvent("RatingDialog:RemindLater");
        }
        else if (UIButton.current.name == "NoButton")
        {
            PlayerPrefs.SetInt("rating", -1);
            API.Design.NewEvent("DialogClose:RatingDialog:DontRate");
            API.Design.NewEvent("RatingDialog:DontRate");
        }
        PlayerPrefs.Save();

        // Every button, even one with another name, goes on to the end popup, which appears after
        // its one-second delay.
        winPopup.GetComponent<GameEndPopup>().show();

    }
    public void disableSelf()
    {
        if (UITweener.current.direction == AnimationOrTween.Direction.Reverse)
        {
            gameObject.SetActive(false);
        }
    }

    public void show()
    {
        gameObject.SetActive(true);
        GetComponent<TweenScale>().PlayForward();
    }
}
