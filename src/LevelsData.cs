/*
 * Lists the scenes of each chapter as objects assigned in the inspector and keeps their names as
 * strings for lookup at runtime. The Update command in the context menu copies each object's name
 * into the hidden string array of the same chapter. AllChapters returns those arrays in the order
 * tutorial, chapter 1, 2, 3, and callers use that order as chapter indexes 0 to 3.
 */
using UnityEngine;
using System.Linq;

public class LevelsData : ScriptableObject
{
    [Header("Select Update from context menu after changes")]
    public Object[] tutorialChapter, chapter1, chapter2, chapter3;
    [HideInInspector]
    public string[] sTutorialChapter, sChapter1, sChapter2, sChapter3;
	public string[][] AllChapters { 
		get
		{ 
			return new string[4][]
			{
			sTutorialChapter, sChapter1, sChapter2, sChapter3
			};
		}
    }


    [ContextMenu("Update")]
    public void update()
    {
        sTutorialChapter = getStringsFromScenes(tutorialChapter);
        sChapter1 = getStringsFromScenes(chapter1);
        sChapter2 = getStringsFromScenes(chapter2);
        sChapter3 = getStringsFromScenes(chapter3);
        Debug.Log("Updated");
    }

    private string[] getStringsFromScenes(Object[] scenes)
    {
        string[] result = new string[scenes.Length];
        for(int i = 0; i < result.Length; i++)
        {
            // A null entry in the list throws NullReferenceException here and stops the update.
            result[i] = scenes[i].name;
        }
        return result;
    }
}
