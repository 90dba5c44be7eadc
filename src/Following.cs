/*
 * Opens a Facebook or Twitter page and logs an analytics event, depending on the name of the
 * button that fired the click; any other name does nothing.
 */
using UnityEngine;

public class Following : MonoBehaviour
{

    public void OnButtonDown()
    {
        // This reads UIButton.current, so the method only works when called from a button click
        // handler.
        if (UIButton.current.name == "Facebook")
        {
            GA.API.Design.NewEvent("Follow:Facebook");
            Application.OpenURL("https://www.facebook.com/sample.studio.page");
        }
        else if (UIButton.current.name == "Twitter")
        {
            GA.API.Design.NewEvent("Follow:Twitter");
            Application.OpenURL("https://twitter.com/SampleStudio");
        }
    }
}
