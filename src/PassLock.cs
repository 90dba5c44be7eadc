/*
 * Runs a keypad lock. Button names give the key after their first "n". Digits are appended up to
 * digitsCount, "c" deletes the last character and "enter" checks the entry. externalData can
 * override the password. isChecked blocks input during the fail blink and after success.
 */
using UnityEngine;
using System.Collections;

public class PassLock : PuzzleBase
{
	public string password;
	public SpriteSwitcher stateLight;
	public TextMesh screentext;
	public int digitsCount = 6;

	private bool isChecked;

	public override bool IsComplete
	{
		// Needs isChecked, so typing the right digits does nothing until enter is pressed.
		get { return isChecked && password == screentext.text; }
	}

	void Start()
	{
		if (showPuzzle.externalData.HasKey("password"))
			password = (string)showPuzzle.externalData["password"];

		if (getState("isComplete"))
		{
			isChecked = true;
			screentext.text = "SUCCESS";
			screentext.color = Color.green;
			screentext.fontSize = 64;
			stateLight.Switch();
		}
		else
			screentext.text = getState<string>("text");
	}

	public override void prepareToSave()
	{
		// "FAIL" is saved as an empty entry.
		saveState("text", (screentext.text != "FAIL") ? screentext.text : string.Empty);
	}

	public void OnBtnDown()
	{
		if (IsComplete || isChecked)
			return;

		string key = PuzzleButton.current.name;
		// For example, "btn7" gives "7" and "btnenter" gives "enter".
		key = key.Substring(key.IndexOf("n") + 1);
		string text = screentext.text;

		if (key == "enter")
		{
			isChecked = true;
			if (IsComplete)
			{
				puzzleComplete ();
				stateLight.Switch();
				StartCoroutine(tweenSuccess());
			}
			else
			{
				StartCoroutine(tweenFail());
			}
		}
		else if (key == "c")
		{
			if (text.Length > 0)
				screentext.text = text.Substring(0,text.Length - 1);
		}
		else if (text.Length < digitsCount)
			screentext.text = text + key;

	}

	IEnumerator tweenSuccess()
	{
		screentext.color = Color.green;
		screentext.fontSize = 64;

		for (int i = 0; i < 3; ++i)
		{
			screentext.text = "SUCCESS";
			yield return new WaitForSeconds(0.4f);
			screentext.text = string.Empty;
			yield return new WaitForSeconds(0.4f);
		}
		screentext.text = "SUCCESS";
	}

	IEnumerator tweenFail()
	{
		for (int i = 0; i < 3; ++i)
		{
			screentext.text = "FAIL";
			yield return new WaitForSeconds(0.4f);
			screentext.text = string.Empty;
			yield return new WaitForSeconds(0.4f);
		}
		// Input reopens after about 2.4 s of blinking, with the screen left empty.
		isChecked = false;
	}
}
