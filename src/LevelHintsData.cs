/*
 * Keeps per-level hint content in ScriptableObject assets under Resources/Data, and the player's
 * progress on those hints in one XML file per level under the persistent data folder.
 * GetDataForLevel loads a level's asset and copies the saved bought, skipped and available flags
 * onto it by matching IDs. SaveHintData writes the current flags back. Text, images, prices and
 * localization IDs are marked XmlIgnore, so they never reach the file and come from the asset.
 * LevelHintDataContainer is the XML root that carries the hint lists and the available flag
 * between the two sides.
 */
using System.Collections.Generic;
using System.Text;
using System;
using System.IO;
using System.Xml;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Level hints data.
/// </summary>
public class LevelHintsData : ScriptableObject
{
	/// <summary>
	/// The argument is only the level's suffix: GetLevelCost("3") looks up "Level3". When no data
	/// comes back the cost is 0.
	/// </summary>
	public static int GetLevelCost(string level)
	{
		var levelHintsData = LevelHintsData.GetDataForLevel("Level" + level);
		if (levelHintsData != null)
            return levelHintsData.levelCost;
		return 0;
	}
    //Settings
    public int levelCost = 1;

    private static string dataFolder;

    public string targetItemName;
    public string targetItemId;
    public bool available = false;
    public List<HintData> itemHints = new List<HintData>();
    public List<PuzzleHintData> puzzleHints = new List<PuzzleHintData>();

	static LevelHintsData()
	{
        // The static constructor runs on first use of the type, so the folder is computed once.
        dataFolder = Path.Combine(Application.persistentDataPath, "hintsData");
	}

    public PuzzleHintData getPuzzleHintData(string id)
    {
        return puzzleHints.Find(puzzleHint => puzzleHint.puzzleID == id);
    }

    public HintData getItemHintData(string id)
    {
        return itemHints.Find(itemHint => itemHint.ID == id);
    }


    /// <summary>
    /// Saves data to local folder in file name = Application.loadedLevelName
    /// </summary>
    public void save()
	{
        // The active scene's name serves as both the file name here and the asset name that
        // GetDataForCurrentLevel loads.
        SaveHintData(Application.loadedLevelName, this);
    }
    public void save(string fileName)
    {
        SaveHintData(fileName, this);
    }

	public static LevelHintsData GetDataForCurrentLevel()
	{
		return GetDataForLevel(Application.loadedLevelName);
	}

    public static LevelHintsData GetDataForLevel(string levelName)
	{
        
			try
            {
                using (FileStream stream = new FileStream(Path.Combine(dataFolder, levelName + ".xml"), FileMode.Open))
                {
                    XmlTextReader reader = new XmlTextReader(stream);
                    // With no resolver, the reader does not fetch external DTDs or entities named
                    // in the file.
                    reader.XmlResolver = null;

                    XmlSerializer serializer = new XmlSerializer(typeof(LevelHintDataContainer));
                    LevelHintDataContainer holder = (LevelHintDataContainer)serializer.Deserialize(reader);

                    // Saved flags are written onto the asset loaded from Resources, so the asset
                    // decides which hints exist. Saved entries whose IDs the asset lacks are
                    // dropped, and asset entries with no saved match keep the values they already
                    // hold.
                    var data = Resources.Load<LevelHintsData>("Data/" + levelName);
                    data.available = holder.available;
                    for (int i = 0; i < data.itemHints.Count; i++)
                    {
                        HintData hint = null;
                        hint = holder.itemHints.Find(hint_ => hint_.ID == data.itemHints[i].ID);
                        if (hint != null)
                            data.itemHints[i].bought = hint.bought;
                    }
                    for (int i = 0; i < data.puzzleHints.Count; i++)
                    {
                        PuzzleHintData puzzleHint = null;
                        puzzleHint = holder.puzzleHints.Find(puzzleHint_ => puzzleHint_.puzzleID == data.puzzleHints[i].puzzleID);
                        // A saved puzzle restores its skipped flag and then, matched by hint ID
                        // inside that puzzle, each hint's bought flag.
                        if (puzzleHint != null)
                        {
                            data.puzzleHints[i].skiped = puzzleHint.skiped;
                            for (int j = 0; j < data.puzzleHints[i].hints.Count; j++)
                            {
                                HintData hint = null;
                                hint = puzzleHint.hints.Find(hint_ => hint_.ID == data.puzzleHints[i].hints[j].ID);
                                if (hint != null)
                                    data.puzzleHints[i].hints[j].bought = hint.bought;
                            }
                        }
                    }
                    stream.Close();
                    return data;
                }
            }
            catch (Exception e)
            {
                // A missing folder or file means there is no progress yet, so the bare asset is
                // returned. A malformed file or any other error goes on to the caller.
                if (e is DirectoryNotFoundException || e is FileNotFoundException || e is IsolatedStorageException)
                {
                    return Resources.Load<LevelHintsData>("Data/" + levelName);
                }
                throw;
            }
	}

    public static void SaveHintData(string levelName, LevelHintsData data)
    {
        var fileInfo = new FileInfo(Path.Combine(dataFolder, levelName + ".xml"));
        // Creates the hintsData folder if it is absent; FileMode.Create then replaces any earlier
        // file in full.
        fileInfo.Directory.Create();
        // The container holds the same list instances as data; only their fields without XmlIgnore
        // are written.
        var holder = new LevelHintDataContainer(data.itemHints, data.puzzleHints, data.available);
        using (FileStream stream = new FileStream(Path.Combine(dataFolder, levelName + ".xml"), FileMode.Create))
        {
            XmlWriter writer = new XmlTextWriter(stream, new System.Text.ASCIIEncoding());

            XmlSerializer serializer = new XmlSerializer(holder.GetType());
            serializer.Serialize(writer, holder);
            writer.Flush();
            stream.Close();
        }
    }
}

[System.Serializable]
[XmlRoot("shop")]
public class LevelHintDataContainer
{
    /// <summary>
    /// Gives the shape shop[available] &gt; itemHints &gt; itemHint[id, bought] and puzzleHints
    /// &gt; puzzleHint[id, skipped] &gt; hints &gt; hint.
    /// </summary>
    [XmlAttribute("available")]
    public bool available = false;

    [XmlArray("itemHints")]
    [XmlArrayItem("itemHint")]
    public List<HintData> itemHints = new List<HintData>();
    [XmlArray("puzzleHints")]
    [XmlArrayItem("puzzleHint")]
    public List<PuzzleHintData> puzzleHints = new List<PuzzleHintData>();

    /// <summary>
    /// XmlSerializer needs this parameterless constructor to create the object when reading.
    /// </summary>
    public LevelHintDataContainer()
    {

    }

    public LevelHintDataContainer(List<HintData> itemHints, List<PuzzleHintData> puzzleHints, bool available)
    {
        this.itemHints = itemHints;
        this.puzzleHints = puzzleHints;
        this.available = available;
    }
}

[System.Serializable]
public class HintData
{
	[XmlAttribute("id")]
	public string ID = string.Empty;
	[XmlIgnore]
	public string content;
    [XmlIgnore]
    public string localizationId;
    [XmlIgnore]
	public List<Sprite> images = new List<Sprite>();
    [XmlIgnore]
	public int price;
	[XmlAttribute("bought")]
	public bool bought = false;

	public HintData() { }
    public HintData(string ID)
    {
        this.ID = ID;
    }
}
[System.Serializable]
public class PuzzleHintData
{
    [XmlAttribute("id")]
	public string puzzleID = string.Empty;

	[XmlArray("hints")]
    [XmlArrayItem("hint")]
	public List<HintData> hints = new List<HintData>();
    [XmlIgnore]
	public int skipPrice;
	[XmlAttribute("skipped")]
	public bool skiped = false;

	public PuzzleHintData() { }
    public PuzzleHintData(string ID)
    {
        puzzleID = ID;
    }
}
