/*
 * Shows a popup asking for the product of two random numbers from 1 to 9 and reports to the
 * caller's callback: (false, false) on cancel, (true, true) for a correct answer and (true, false)
 * otherwise.
 */
using UnityEngine;

public class ParentalGate : Singleton<ParentalGate>
{
	public GameObject parentGatePopup;
	public UILabel answerLbl;
	public UILabel question;

	int rightAnswer;

	System.Action<bool, bool> callback;

	void Start ()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
	}

	public void ShowDialog(System.Action<bool, bool> function)
	{
		callback = function;
		parentGatePopup.SetActive(true);
		parentGatePopup.GetComponentInChildren<UIInput>().value = string.Empty;

		int num1 = UnityEngine.Random.Range (1, 10);
		int num2 = UnityEngine.Random.Range (1, 10);
		
		rightAnswer = num1 * num2;
		
		question.text = num1 + " x " + num2 + " = ";
	}

	public void onCancelBtnClick()
	{
		callback (false, false);
		parentGatePopup.SetActive(false);
	}

	public void onAnswerBtnClick()
	{
		parentGatePopup.SetActive(false);
		int answer;
		// Text that does not parse as an integer counts as a wrong answer.
		if (int.TryParse(answerLbl.text, out answer) && answer == rightAnswer)
		{
			callback (true, true);
			return; 
		}
		
		callback (true, false);
	}
}
