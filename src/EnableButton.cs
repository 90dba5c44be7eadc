/*
 * Clicking activates every object in enable and deactivates every object in disable; with isSwitch
 * set, each click swaps which group is activated. Pressing T logs the localized Paragraph text.
 */
using UnityEngine;

public class EnableButton : MonoBehaviour 
{
	
	public GameObject[] enable;
	public GameObject[] disable;
	
	public bool isSwitch;
	
	bool state = true;
	

	void  Awake () 
	{
	
	}

	void  Start () 
	{
	
	}

	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.T))
		{
			Debug.Log(Localization.Get("Paragraph"));
		}
	}

	public void OnClick () 
	{
		for(int i=0; i<enable.Length;i++)
			enable[i].SetActive(state);

		for(int i=0; i<disable.Length;i++)
			disable[i].SetActive(!state);

		if(isSwitch)
			state = !state;
	}
}
