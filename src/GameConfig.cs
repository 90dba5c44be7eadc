/*
 * Loads game settings at startup from remote CSV exports and keeps them for the running game. The
 * component starts three coroutines in Start: one fills map with key/value settings, one builds a
 * RatioConfig of screen-ratio values, and one passes localization bytes to Localization. Each
 * download polls a WWW request every frame until it finishes or its timeout passes. Settings and
 * ratio data then fall back to bundled Resources text assets, while a failed localization download
 * is only logged. Callers read settings through Get<T> and learn that settings have loaded through
 * newConfigDataLoaded or the callback passed to download(Action<bool>, float).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

public class GameConfig : Singleton<GameConfig>
{
    public const string url = "https://docs.google.com/spreadsheets/d/SPREADSHEET_ID/export?format=csv&id=SPREADSHEET_ID&gid=0"; 
    public const string localizationUrl = "https://docs.google.com/spreadsheets/d/LOCALIZATION_SPREADSHEET_ID/export?format=csv&id=LOCALIZATION_SPREADSHEET_ID&gid=1222251816";
    public const string ratioConfigUrl = "https://docs.google.com/spreadsheets/d/SPREADSHEET_ID/export?format=csv&id=SPREADSHEET_ID&gid=1209993663";

	/// <summary>
	/// message: [true, if completed]
	/// </summary>
	public event Action<bool> newConfigDataLoaded;

	private string _configFolder;
	private string configFolder
	{
		get
		{
			// An empty backing field triggers updatePaths, so reading the folder before Awake has
			// run still gives a path.
			if (string.IsNullOrEmpty(_configFolder)) updatePaths();
			return _configFolder;
		}
		set
		{
			_configFolder = value;
		}
	}

	private string gameConfigPath, localizationPath, ratioDataPath;

	/// <summary>
	/// This is a single shared slot. A second download(Action&lt;bool&gt;, float) call before the
	/// first one ends replaces the earlier callback, and any settings download that ends, including
	/// the one started in Start, invokes whatever callback is stored at that moment.
	/// </summary>
	private Action<bool> onComplete;
    private RatioConfig _ratioConfig;
    public RatioConfig ratioConfig
    {
        get
        {
            // Until downloadRatioConfig finishes, the first read builds the config from the
            // bundled RatioData asset; a later download replaces the field, so references taken
            // earlier keep the bundled values.
            if(_ratioConfig == null)
            {
                _ratioConfig = new RatioConfig(Resources.Load<TextAsset>("RatioData").bytes);
            }
            return _ratioConfig;
        }
    }

	/// <summary>
	/// Словарь тегов и значений
	/// </summary>
	public Dictionary<string, string> map = new Dictionary<string, string>();

	protected override void Awake()
	{
		base.Awake();
		updatePaths();
	}

	private void updatePaths()
	{
		configFolder = Path.Combine(Application.persistentDataPath, "config");
		gameConfigPath = Path.Combine(configFolder, "GameConfig.csv");
		localizationPath = Path.Combine(configFolder, "Localization.csv");
		ratioDataPath = Path.Combine(configFolder, "RatioData.csv");
	}

	void Start()
	{
		DontDestroyOnLoad(gameObject);

		// The three downloads run side by side with no order between them: settings wait at most 5
		// seconds, ratio and localization data 10.
		StartCoroutine(download(5f));
        StartCoroutine(downloadRatioConfig(10f));
        StartCoroutine(downloadLocalization(10f));
	}


	/// <summary>
	///  typical download form WWW.
	/// </summary>
	/// <param name="onComplete">onComplete.</param>
	/// <param name="timeout">Request timeout.</param>
	public void download(Action<bool> onComplete, float timeout = 10f)
	{
		this.onComplete = onComplete;
		StartCoroutine(download(timeout));
    }

    public IEnumerator download(float timeout = 10f)
	{
		// The timeout is measured in Time.time, which is scaled game time, so it stretches when
		// Time.timeScale is lowered and stops while it is zero.
		float startTime = Time.time;
		WWW www = new WWW(url);

		while (!www.isDone && Time.time - startTime < timeout) yield return null;
		// A timeout and a request error both take the fallback path: map is still filled, from the
		// bundled GameConfig asset, but listeners are told false.
		if (!www.isDone || !string.IsNullOrEmpty(www.error))
		{
			www.Dispose();
			map = ParceCSV(Resources.Load<TextAsset>("GameConfig").text);
			if (onComplete != null) onComplete(false);
			if (newConfigDataLoaded != null) newConfigDataLoaded(false);
			yield break;
		}
		map = ParceCSV(www.text);
		www.Dispose();

		if (onComplete != null) onComplete(true);
		if (newConfigDataLoaded != null) newConfigDataLoaded(true);
		// The callback is cleared after success so that it fires once for this download.
		onComplete = null;
	}

	public IEnumerator downloadLocalization(float timeout = 10f)
	{
		float startTime = Time.time;
		WWW www = new WWW(localizationUrl);

		while (!www.isDone && Time.time - startTime < timeout) yield return null;
		if (!www.isDone || !string.IsNullOrEmpty(www.error))
		{
			Debug.Log("Localization download failed: " + www.error);
			www.Dispose();
			yield break;
		}
		Localization.LoadCSV(www.bytes);
		www.Dispose();

    }

    public IEnumerator downloadRatioConfig(float timeout = 10f)
    {
        float startTime = Time.time;
        WWW www = new WWW(ratioConfigUrl);

        while (!www.isDone && Time.time - startTime < timeout) yield return null;
        if (!www.isDone || !string.IsNullOrEmpty(www.error))
        {
            www.Dispose();
            _ratioConfig = new RatioConfig(Resources.Load<TextAsset>("RatioData").bytes);
            yield break;
        }
        _ratioConfig = new RatioConfig(www.bytes);
        www.Dispose();

    }


    void Update()
    {
        // E logs one localized entry, and R fetches localization again while the game runs.
        if (Input.GetKeyDown(KeyCode.E))
            Debug.Log(Localization.Get("Find"));
        else if (Input.GetKeyDown(KeyCode.R))
        {
            StartCoroutine(downloadLocalization(10));
        }
    }

	public T Get<T>(string key, T defaultValue)
	{
		if (map.ContainsKey(key))
		{ 
			// The branch is chosen by the runtime type of defaultValue, not by T, so a null
			// default matches none of the tests and a key that exists then throws. Floats are
			// parsed with the invariant culture and ints with the current one. Example: with
			// map["speed"] = "2.5", Get("speed", 1f) returns 2.5f; a missing key returns 1f.
			if (defaultValue is int) return (T)System.Convert.ChangeType(map[key], typeof (T));
			if (defaultValue is float) return (T)System.Convert.ChangeType(map[key], typeof(T), System.Globalization.CultureInfo.InvariantCulture);
			if (defaultValue is string) return (T)System.Convert.ChangeType(map[key], typeof(T));
			if (defaultValue is JSONObject) return (T) System.Convert.ChangeType(new JSONObject(map[key]), typeof(T));
			throw new System.Exception("Type " + typeof(T) + " is not supported in GameConfig");
		}
		else
            return defaultValue;
	}

	/// <summary>
	/// Each line is split at its first comma: the part before it is the key, and the rest, with
	/// surrounding double quotes trimmed, is the value, so commas inside the value survive.
	/// Example: title,"Hello, world" gives key title and value Hello, world. A repeated key makes
	/// Dictionary.Add throw ArgumentException. A line with no comma, including an empty line, runs
	/// index past its end and throws IndexOutOfRangeException, as does an empty csv at the
	/// last-character check.
	/// </summary>
	public static Dictionary<string, string> ParceCSV(string csv)
    {
        int index = 0;
        string line, key, value;
        Dictionary<string, string> dict = new Dictionary<string, string>();
        // deats \n если нету
        if (csv[csv.Length - 1] != '\n')
            csv += '\n';
        while (csv.Length > 0)
        {
            index = 0;
            line = csv.Split('\n')[0];
            while (line[index] != ',')
            {
                index++;
            }
            key = line.Substring(0, index);
            value = line.Substring(index + 1, line.Length - index - 1);
            value = value.Trim(new char[] { '"' });
            dict.Add(key, value);
            // Removes the line just read plus its newline; the newline appended above lets the
            // last line be removed the same way, so the loop ends with the text used up.
            csv = csv.Remove(0, line.Length + 1);
        }
        return dict;
    }
}
