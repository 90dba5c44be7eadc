/*
 * Holds the player's saved progress as a singleton that is created lazily and loaded from
 * userData.xml in the persistent data folder. The nested UserDataContainer is the XML form. Level
 * states are stored there as two parallel lists, which the constructor turns into the levelStats
 * dictionary and saveLocal flattens back. The constructor also builds a LevelData for each scene
 * in the LevelsData asset and merges in the saved state. Methods that change a level's state save
 * at once, while the reward, distance and opened-safe members change only the container and reach
 * the file at the next saveLocal.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;

public class UserData
{
	#region Singleton

	static UserData _instance;

	public static UserData instance
	{
		get
		{

				// The first read loads from disk, or starts empty when no file exists; later reads
				// return that same object.
				if (_instance == null)
				{
					_instance = loadFromLocal();
				}
				return _instance;

		}
	}

	#endregion

	#region Serialization

	private UserDataContainer data;

	private static string _userDataFolder;

	private static string userDataFolder
	{
		get
		{
			if (string.IsNullOrEmpty(_userDataFolder))
				_userDataFolder = Path.Combine(Application.persistentDataPath, "userData");
			return _userDataFolder;
		}
		set
		{
			_userDataFolder = value;
		}
	}

    private static UserData loadFromLocal()
    {
        UserDataContainer container;
        try
        {
            using (FileStream stream = new FileStream(Path.Combine(userDataFolder, "userData.xml"), FileMode.Open))
            {
                XmlTextReader reader = new XmlTextReader(stream);
                reader.XmlResolver = null;
                XmlSerializer serializer = new XmlSerializer(typeof(UserDataContainer));
                container = (UserDataContainer)serializer.Deserialize(reader);
                stream.Close();
            }
        }
        catch (Exception e)
        {
            // A missing file or folder means a first run, so an empty container is used; any other
            // error, such as a malformed file, goes out through instance.
            if (e is DirectoryNotFoundException || e is FileNotFoundException || e is IsolatedStorageException)
            {
                container = new UserDataContainer();
            }
            else
                throw;
        }
        return new UserData(container);
    }

	public void saveLocal()
	{
		FileInfo fileInfo = new FileInfo(Path.Combine(userDataFolder, "userData.xml"));
		fileInfo.Directory.Create();
		// Rebuilds the parallel lists from levelStats before writing, so the file holds every
		// state set through this object; FileMode.Create replaces the whole file.
		data.init(levelStats);
        using (FileStream stream = new FileStream(Path.Combine(userDataFolder, "userData.xml"), FileMode.Create))
		{
			XmlWriter writer = new XmlTextWriter(stream, new System.Text.ASCIIEncoding());

			XmlSerializer serializer = new XmlSerializer(data.GetType());
			serializer.Serialize(writer, data);
			writer.Flush();
			stream.Close();
		}
	}

    private UserData() : this(new UserDataContainer()) { }

    /// <summary>
	/// Последняя записанная дата получения денег.
	/// Вернет NULL при первом запуске
	/// </summary>
	/// <value>The last reward time.</value>
	public DateTime? lastRewardTime { get { return data.lastRewardTime; } set { data.lastRewardTime = value; } }

	/// <summary>
	/// Сколько денег игрок уже получил за офлайн до последнего входа
	/// </summary>
	/// <value>The long session reward.</value>
	public int givenRewardCount { get { return data.givenRewardCount; } set { data.givenRewardCount = value; } }

    #endregion

    public int totalChapters
    {
        get;
        private set;
    }
    Dictionary<string, LevelState> levelStats = new Dictionary<string, LevelState>();
    Dictionary<string, LevelData> levelsData = new Dictionary<string, LevelData>();
    public List<LevelData> AllLevels
    {
        get
        {
            return new List<LevelData>(levelsData.Values);
        }
    }
    public int lastPlayedChapter = -1;
    public int lastPlayedLevel = -1;
    #region Constructors
    private UserData(UserDataContainer data)

    {
        this.data = data;
        // The lists are paired by index, so they must be the same length, and a repeated name
        // makes Add throw ArgumentException.
        for (int i = 0; i < data.levelNames.Count; i++)
            levelStats.Add(data.levelNames[i], data.levelStates[i]);

        // Needs a LevelsData asset at Resources/Data/LevelsData.
        initLevels(Resources.Load<LevelsData>("Data/LevelsData").AllChapters);
    }
    #endregion
    /// <summary>
    /// Numbers levels from 1 within each chapter and from 1 across all chapters. Example: chapters
    /// [[A, B], [C]] give A (chapter 0, number 1, total 1), B (0, 2, 2) and C (1, 1, 3). The state
    /// passed to GetOrAdd is Unlocked for chapter 0 and Locked for every other chapter. levelsData
    /// is never cleared, so a scene name that appears twice, or a second call, throws
    /// ArgumentException from Add.
    /// </summary>
    public void initLevels(string[][] chapters)
    {
        int totalLevel = 1;
        totalChapters = chapters.Length;
        for(int c = 0; c < chapters.Length; c++)
        {
            string[] chapter = chapters[c];
            for(int l = 0; l < chapter.Length; l++)
            {
                levelsData.Add(chapter[l], new LevelData(chapter[l], c, l + 1, totalLevel, getRequirementForLevel(totalLevel, c, l+1), levelStats.GetOrAdd(chapter[l], c == 0 ? LevelState.Unlocked : LevelState.Locked)));
                totalLevel++;
            }
        }
    }

    public void CurrentLevelCompleted()
    {
        LevelCompleted(Application.loadedLevelName);
    }

    public void LevelCompleted(string levelName)
    {

        // levelStats is updated first; if levelName is not in LevelsData, the next line throws
        // KeyNotFoundException and nothing is saved.
        levelStats.SetOrAdd(levelName, LevelState.Completed);
        levelsData[levelName].isComplete = true;
        levelsData[levelName].levelState = LevelState.Completed;
        saveLocal();
    }

    public void LevelUnlocked(string levelName)
    {
        levelStats.SetOrAdd(levelName, LevelState.Unlocked);
        // isComplete is left as it is; only LevelCompleted sets it.
        levelsData[levelName].levelState = LevelState.Unlocked;
        saveLocal();
    }

    public LevelState GetLevelState(int chapter, int levelNumber)
    {
        // Scans all levels in turn; a chapter and number pair that matches no level reads as
        // Locked instead of throwing.
        foreach(KeyValuePair<string, LevelData> pair in levelsData)
        {
            if (pair.Value.chapter == chapter && pair.Value.number == levelNumber)
                return pair.Value.levelState;
        }
        return LevelState.Locked;
    }

    public LevelState GetLevelState(int totalLevelNumber)
    {
        // Builds the name "Level" plus the number; a name missing from levelStats throws
        // KeyNotFoundException in the overload below.
        return GetLevelState("Level" + totalLevelNumber);
    }

    public LevelState GetLevelState(string levelName)
    {
        return levelStats[levelName];
    }

    public int TotalCompletedLevels
    {
        get
        {
            int totalCompleted = 0;
            // Counts every completed entry in levelStats, including saved names that LevelsData no
            // longer lists.
            foreach(LevelState state in levelStats.Values)
            {
                if (state == LevelState.Completed)
                    totalCompleted++;
            }
            return totalCompleted;
        }
    }
    

    public int getRequirementForLevel(int totalLevelNumber, int chapter, int number)
    {
        // Only the number within the chapter is used: level 3 of any chapter needs 2.
        return number - 1;
    }

    /// <summary>
    /// Как может розничного игрока интересует в первую очередь 
    /// сколько сейфов он сохранил - и это можно показать в 
    /// дополнительном индикаторе в виде:
    /// счетчика или с надписью 100% при всех открытых сейфах
    /// </summary>
    public int openedSafeCount
    {
        get { return data.openedSafes.Count; }
    }
    
    /// <summary>
    /// При каждом отыгрыше анимации заноси в UserData id выпавшего сейфа и возвращай result=true
    /// результат работы метода для отображения/не отображения контента в визуалиищии
    /// </summary>
    public bool safeOpened(string id)
    {
        // Returns true only the first time an id is added and false for repeats; the list reaches
        // the file only at the next saveLocal.
        if (!data.openedSafes.Contains(id))
        {
            data.openedSafes.Add(id);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Collect sum scores from all raning screen visits
    /// </summary>
    public float totalRunDistance
    {
        get { return data.totalRunDistance; }
        set { data.totalRunDistance = value; }
    }

    public class UserDataContainer
    {
        [XmlElement("LastRewardTime")]
        public DateTime? lastRewardTime;
        [XmlAttribute("givenRewardCount")]
        public int givenRewardCount;

        [XmlAttribute("totalRunDistance")]
        public float totalRunDistance;

        [XmlArray("level_names")]
        [XmlArrayItem("name")]
        public List<string> levelNames = new List<string>();
        [XmlArray("level_states")]
        [XmlArrayItem("state")]
        public List<LevelState> levelStates = new List<LevelState>();

        [XmlArray("opened_safes")]
        [XmlArrayItem("safe_id")]
        public List<string> openedSafes = new List<string>();


        public UserDataContainer()
        {
           
        }

        /// <summary>
        /// Keys and Values of one Dictionary enumerate in matching order, so index i in both new
        /// lists still refers to the same level.
        /// </summary>
        public void init(Dictionary<string, LevelState> states)
        {
            levelNames = new List<string>(states.Keys);
            levelStates = new List<LevelState>(states.Values);
        }

    }


}

public class LevelData
{
    /// <summary>
    /// Level name
    /// </summary>
    public string name;

    /// <summary>
    /// Level chapter starting from 0
    /// </summary>
    public int chapter;

    /// <summary>
    /// Number of level in chapter
    /// </summary>
    public int number;

    /// <summary>
    /// Total level number
    /// </summary>
    public int totalNumber;

    /// <summary>
    /// Number of completed levels before this level
    /// </summary>
    public int requirement;
    /// <summary>
    /// Whether level is comleted by user
    /// </summary>
    public bool isComplete;

    /// <summary>
    /// The constructor derives isComplete from this value, but later changes to levelState do not
    /// update isComplete.
    /// </summary>
    public LevelState levelState;

    public LevelData(string name, int chapter, int number, int totalNumber, int requirement, LevelState levelState)
    {
        this.name = name;
        this.chapter = chapter;
        this.number = number;
        this.totalNumber = totalNumber;
        this.requirement = requirement;
        this.levelState = levelState;
        isComplete = levelState == LevelState.Completed;
    }
}
