/*
 * Turns game events into achievement reports through the service fetched in Awake. Safe openings
 * and run distance feed incremental achievements and are saved with UserData, puzzle completions
 * are counted in PlayerPrefs, and chapter progress unlocks achievements at fixed counts of
 * completed levels.
 */
using UnityEngine;

public class PlayroomAchievements : Singleton<PlayroomAchievements>
{
    public const string SafeCracker = "YOUR_SAFE_CRACKER_ACHIEVEMENT_ID";
    public const string MarathonChampion = "YOUR_MARATHON_CHAMPION_ACHIEVEMENT_ID";
    public const string GrannyRescue = "YOUR_GRANNY_RESCUE_ACHIEVEMENT_ID";

    public const string FeelAtHomeAchievementID = "YOUR_FEEL_AT_HOME_ACHIEVEMENT_ID";
    public const string NewComerAchivementID = "YOUR_NEW_COMER_ACHIEVEMENT_ID";
    public const string NewAtSchoolAchivementID = "YOUR_NEW_AT_SCHOOL_ACHIEVEMENT_ID";
    public const string DoingGreatAchivementID = "YOUR_DOING_GREAT_ACHIEVEMENT_ID";
    public const string TutorialCompletedAchievementID = "YOUR_TUTORIAL_COMPLETED_ACHIEVEMENT_ID";
    public const string HouseCompletedAchievementID = "YOUR_HOUSE_COMPLETED_ACHIEVEMENT_ID";
    public const string SchoolCompletedAchievementID = "YOUR_SCHOOL_COMPLETED_ACHIEVEMENT_ID";

    public const string FirstPuzzleAchievementID = "YOUR_FIRST_PUZZLE_ACHIEVEMENT_ID";
    public const string PuzzleExpertAchievementID = "YOUR_PUZZLE_EXPERT_ACHIEVEMENT_ID";

    /// <summary>
    /// Divisor for run progress: with the factors of 10 and 100 in SubmitRunDistance, a total of
    /// 4200 maps to 100 steps.
    /// </summary>
    public const float marathonDistance = 42000f;

    Achievements achievements;

	void Awake ()
	{
		achievements = ServiceLocator.getAchievementService();
    }

	void Update ()
	{
	}

    public void SafeOpened(string safeID)
    {
        // The safe ID is qualified by the loaded scene's name, and the increment and save happen
        // only when UserData.safeOpened returns true.
        string id = Application.loadedLevelName + "_" + safeID;
        if (UserData.instance.safeOpened(id))
        {
            achievements.IncrementAchievement(SafeCracker, 1);
            UserData.instance.saveLocal();
        }
    }

    public void SubmitRunDistance(float totalDistance)
    {
        // Both totals map to whole steps; for example, a stored 2100 gives 50 and a new 4200 gives
        // 100, adding 50. The increment is skipped unless progress grows, but the new total is
        // stored either way.
        int prevPercentage = (int)(UserData.instance.totalRunDistance * 10 / marathonDistance * 100);
        int percentage = (int)(totalDistance * 10 / marathonDistance * 100);
        if (percentage - prevPercentage > 0)
            achievements.IncrementAchievement(MarathonChampion, percentage - prevPercentage);
        UserData.instance.totalRunDistance = totalDistance;
        UserData.instance.saveLocal();
    }
    public void UnlockAchievement(string id)
    {
        achievements.ReportProgress(id, 100.0f);
    }


    public void UnlockPuzzleExpertAchievement(string puzzleId)
    {
        // Puzzle IDs containing safe or Safe also count as safe openings.
        if (puzzleId.Contains("safe") || puzzleId.Contains("Safe")) 
            SafeOpened(puzzleId);
        int completedPuzzles = PlayerPrefs.GetInt("completedPuzzles", 0);
        completedPuzzles += 1;
        PlayerPrefs.SetInt("completedPuzzles", completedPuzzles);
        Debug.Log("yes!!!");
        // The counter persists across sessions; the first-puzzle achievement unlocks at exactly 1
        // completion and the expert one at exactly 7.
        if (PlayerPrefs.GetInt("completedPuzzles", 0) == 1)
            ServiceLocator.getAchievementService().ReportProgress(FirstPuzzleAchievementID, 100.0f);
        if (PlayerPrefs.GetInt("completedPuzzles", 0) == 7)
            ServiceLocator.getAchievementService().ReportProgress(PuzzleExpertAchievementID, 100.0f);
    }

    public void UnlockAchievementsInEachChapter()
    {
        // Counts completed levels of the last played chapter in AllLevels order and checks
        // thresholds after each such level: chapter 1 unlocks at 5 and 10, chapter 2 at 3 and 6,
        // and other chapters at none.
        int completedLevelsCount = 0;
        foreach (var level in UserData.instance.AllLevels)
        {
            if (level.chapter == UserData.instance.lastPlayedChapter)
            {
                if (level.isComplete)
                {
                    completedLevelsCount += 1;
                }
                Debug.Log("completedLevelsCount: " + completedLevelsCount);
                if (level.chapter == 1)
                {
                    if (completedLevelsCount == 5)
                    {
                        Debug.Log("Hello");
                        UnlockAchievement(NewComerAchivementID);
                    }
                    else if (completedLevelsCount == 10)
                        UnlockAchievement(FeelAtHomeAchievementID);
                }
                else if (level.chapter == 2)
                {
                    if (completedLevelsCount == 3)
                        UnlockAchievement(NewAtSchoolAchivementID);
                    else if (completedLevelsCount == 6)
                        UnlockAchievement(DoingGreatAchivementID);
                }
            }
        }
    }
}
