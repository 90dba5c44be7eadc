/*
 * Shows "completed/total" for one chapter and shows its medallion once every level is done. The
 * first time a chapter is seen complete, its number is added to the "comletedChapters" PlayerPrefs
 * string, the medallion's scale tween plays and the chapter's achievement unlocks.
 */
using UnityEngine;

public class LevelsCount : MonoBehaviour {

  

    public UISprite medallion;
    int chapter;
	// Use this for initialization
	void Start () {

        // The last character of the parent's name minus one gives a zero-based chapter: a name
        // ending in "3" gives 2.
        chapter = int.Parse(transform.parent.name.Substring(transform.parent.name.Length - 1))-1;
        int levelOnChapter = 0;
        int completedLevels = 0;
        foreach (var item in UserData.instance.AllLevels)
        {
            if (item.chapter == chapter)
            {
                levelOnChapter++;
                if (item.isComplete)
                {
                    completedLevels++;
                }
            }
            
        }

        gameObject.GetComponent<UILabel>().text = string.Format("{0}/{1}", completedLevels, levelOnChapter);

        string complChap;
        if (PlayerPrefs.GetString("comletedChapters") != null)
        {
            complChap = PlayerPrefs.GetString("comletedChapters");
        }
        else
        {
            complChap = string.Empty;
        }
        if (completedLevels == levelOnChapter)
        {
            medallion.gameObject.GetComponent<TweenScale>().enabled = false;
            medallion.gameObject.SetActive(true);
            // Completed chapters are stored as a string of their numbers, e.g. "01" after chapters
            // 0 and 1; a chapter already in it shows the medallion without the tween or
            // achievement.
            if (!complChap.Contains(chapter.ToString()))
            {
                medallion.gameObject.GetComponent<TweenScale>().enabled = true;
                complChap += chapter.ToString();
                PlayerPrefs.SetString("comletedChapters", complChap);
                PlayerPrefs.Save();

                // Only chapters 0, 1 and 2 have achievements.
                if (chapter == 0)
                {
                    Singleton<PlayroomAchievements>.instance.UnlockAchievement("ACHIEVEMENT_ID_CHAPTER_1");
                }
                if (chapter == 1)
                {
                    Singleton<PlayroomAchievements>.instance.UnlockAchievement("ACHIEVEMENT_ID_CHAPTER_2");

                }
                if (chapter == 2)
                {
                    Singleton<PlayroomAchievements>.instance.UnlockAchievement("ACHIEVEMENT_ID_CHAPTER_3");
                }
            }
        }
	}
}
