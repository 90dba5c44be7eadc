using UnityEngine;
using System;

public class LanguageChangeController : MonoBehaviour
{

    private int index;
    private string[] flagsName;
    public UISprite flag;

    // Use this for initialization
    void Start()
    {
        flagsName = Localization.dictionary["Flag"];
        // Index of the current language in knownLanguages; the same index is used into Flag, so
        // both lists share one order.
        index = Array.IndexOf(Localization.knownLanguages, Localization.language);
        flag.spriteName = flagsName[index];

    }

    public void ChangeLanguageOnClick()
    {
        // The arrows wrap around at both ends of the list.
        if (UIButton.current.name == "RightArrow")
        {
            if (index == flagsName.Length - 1)
            {
                index = 0;
            }
            else
            {
                index++;
            }
        }
        else if (UIButton.current.name == "LeftArrow")
        {
            if (index == 0)
            {
                index = flagsName.Length - 1;
            }
            else
            {
                index--;
            }
        }
        Localization.language = Localization.knownLanguages[index];
        flag.spriteName = flagsName[index];
    }

}
