/*
 * Shows a checklist panel. On enable it ticks the checkmark and strikes through the label of each
 * completed level. Half a second after start it slides into place, and the close button destroys
 * it and raises onCheckListClosed.
 */
using UnityEngine;
using System;
using System.Collections;

public class CheckList : MonoBehaviour {

	public GameObject[] checkMarks;
	public UILabel[] labels;

	public event Action onCheckListClosed;

	IEnumerator Start () {
		yield return new WaitForSeconds(0.5f);
		CoolestTween.moveTo(transform, new Vector2(-332, -30), 1, new CTweenConfig().setLocal(true));
	}

	void Update () {
	
	}

	void OnEnable()
	{
		initCheckList();
	}

	public void onCLoseBtnClicked()
	{
		Destroy(gameObject);
		if(onCheckListClosed != null)
			onCheckListClosed();
	}

	public void initCheckList()
	{
		for(int i = 0; i < checkMarks.Length; i++)
		{
			// Entry i maps to level i + 1, and checkMarks and labels are read in parallel. The
			// "[s]" prefix is NGUI strikethrough markup.
			if(UserData.instance.GetLevelState(0, i + 1) == LevelState.Completed)
			{
				checkMarks[i].SetActive(true);
				labels[i].text = "[s]" + labels[i].text;
			}
		}
	}
}
