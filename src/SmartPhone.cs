/*
 * Runs a phone keypad whose buttons, named after their characters, call OnNumberTouched. "erase"
 * removes the last character. "ok" compares the text with rightPassword and, on a match, shows
 * MessageBox and hides the text. Any other button appends its name, up to maxCountOfSimbols
 * characters. prepareToSave stores the text and a notFirstTime flag, and Start uses them to
 * restore the text and show the message again if the text is correct. IsComplete is always false.
 */
using UnityEngine;

public class SmartPhone : PuzzleBase 
{
    public string rightPassword;
    public TextMesh currentText;
    public Transform MessageBox;
    public int maxCountOfSimbols;

    public override bool IsComplete
    {
        get { return false; }
    }

    void Start()
    {
        // The flag marks that a state was saved, as opposed to a first visit.
        if (getState<bool>("notFirstTime"))
        {
            currentText.text = getState<string>("Text");
            if (CheckPasswordValidation(currentText.text))
            {
                MessageBox.gameObject.SetActive(true);
                currentText.renderer.enabled = false;
            }
        }
    }

    

    
    public bool CheckPasswordValidation(string password)
    {
        // This is an exact, case-sensitive string match.
        if (password == rightPassword)
        {
            return true;
        }
        return false;
    }

    public void OnNumberTouched()
    {
        string tag = PuzzleButton.current.name;
        if (tag == "erase")
        {
            if (currentText.text.Length > 0)
            {
                currentText.text = currentText.text.Substring(0, currentText.text.Length - 1);
            }
        }
        else if (tag == "ok")
        {
            if (CheckPasswordValidation(currentText.text))
            {
                MessageBox.gameObject.SetActive(true);
                currentText.renderer.enabled = false;
            }

        }
        else
        {
            // For example, with a limit of 4, a fifth press is ignored.
            if (currentText.text.Length < maxCountOfSimbols)
                currentText.text += tag;
        }
    }

    public override void prepareToSave()
    {
        saveState("Text", currentText.text);
        saveState("notFirstTime", true);
    }
}
