// Stand-in for NGUI's Localization (CSV-based dictionary) and UILocalize; NGUI is not available on .NET.
// Starts empty: text is only there once a CSV is loaded with LoadCSV.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
    static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
    static string[] mLanguages;
    static string mLanguage;
    static int mLanguageIndex = -1;

    internal static void Clear() { mDictionary = new Dictionary<string, string[]>(); mLanguages = null; mLanguage = null; mLanguageIndex = -1; }

    /// <summary>Key → one value per known language (column order of the CSV header).</summary>
    public static Dictionary<string, string[]> dictionary { get { return mDictionary; } set { mDictionary = value ?? new Dictionary<string, string[]>(); } }

    /// <summary>Language names from the CSV header (after the "KEY" column).</summary>
    public static string[] knownLanguages { get { return mLanguages; } }

    /// <summary>
    /// Current language. Setting a known one selects its column, saves PlayerPrefs "Language" and broadcasts "OnLocalize";
    /// an unknown one keeps the current language.
    /// </summary>
    public static string language
    {
        get
        {
            if (string.IsNullOrEmpty(mLanguage))
                mLanguage = PlayerPrefs.GetString("Language", mLanguages != null && mLanguages.Length > 0 ? mLanguages[0] : "English");
            return mLanguage;
        }
        set
        {
            if (mLanguages == null || value == null) return;
            int index = System.Array.IndexOf(mLanguages, value);
            if (index < 0 || (index == mLanguageIndex && value == mLanguage)) return;
            mLanguage = value;
            mLanguageIndex = index;
            PlayerPrefs.SetString("Language", value);
            UIRoot.Broadcast("OnLocalize");
        }
    }

    /// <summary>Loads a CSV whose first row is "KEY,Language1,Language2..."; merge keeps the loaded keys.</summary>
    public static bool LoadCSV(byte[] bytes, bool merge = false)
    {
        if (bytes == null) return false;
        var reader = new ByteReader(bytes);
        BetterList<string> header = reader.ReadCSV();
        if (header == null || header.size < 2) return false;
        header.RemoveAt(0);
        string[] languages = header.ToArray();
        if (!merge || mLanguages == null)
        {
            mDictionary.Clear();
            mLanguages = languages;
        }
        // Column of each new language in the known list (new languages are appended when merging).
        var columns = new int[languages.Length];
        for (int i = 0; i < languages.Length; i++)
        {
            columns[i] = System.Array.IndexOf(mLanguages, languages[i]);
            if (columns[i] < 0)
            {
                columns[i] = mLanguages.Length;
                System.Array.Resize(ref mLanguages, mLanguages.Length + 1);
                mLanguages[columns[i]] = languages[i];
                foreach (string key in new List<string>(mDictionary.Keys))
                {
                    string[] vals = mDictionary[key];
                    System.Array.Resize(ref vals, mLanguages.Length);
                    mDictionary[key] = vals;
                }
            }
        }
        for (BetterList<string> row = reader.ReadCSV(); row != null && row.size > 0; row = reader.ReadCSV())
        {
            if (string.IsNullOrEmpty(row[0]) || row.size < 2) continue;
            string[] vals;
            if (!mDictionary.TryGetValue(row[0], out vals) || vals.Length < mLanguages.Length)
                vals = new string[mLanguages.Length];
            for (int i = 1; i < row.size && i - 1 < columns.Length; i++) vals[columns[i - 1]] = row[i];
            mDictionary[row[0]] = vals;
        }
        mLanguageIndex = System.Array.IndexOf(mLanguages, language);
        if (mLanguageIndex < 0) { mLanguageIndex = 0; mLanguage = mLanguages[0]; }
        return true;
    }

    /// <summary>The key's text in the current language (the first language's if empty); the key itself when missing.</summary>
    public static string Get(string key)
    {
        string[] vals;
        if (key == null || mLanguages == null || !mDictionary.TryGetValue(key, out vals)) return key;
        if (mLanguageIndex < 0) mLanguageIndex = System.Math.Max(0, System.Array.IndexOf(mLanguages, language));
        string s = mLanguageIndex < vals.Length ? vals[mLanguageIndex] : null;
        return string.IsNullOrEmpty(s) && vals.Length > 0 ? vals[0] : s;
    }
}

/// <summary>Sets its object's UILabel text (or UISprite name) to Localization.Get(key) on start, enable and "OnLocalize".</summary>
public class UILocalize : MonoBehaviour
{
    public string key;
    bool mStarted;

    public string value
    {
        set
        {
            if (string.IsNullOrEmpty(value)) return;
            UIWidget w = GetComponent<UIWidget>();
            if (w is UILabel) ((UILabel)w).text = value;
            else if (w is UISprite) { ((UISprite)w).spriteName = value; ((UISprite)w).MakePixelPerfect(); }
        }
    }

    protected void OnEnable() { if (mStarted) OnLocalize(); }
    protected void Start() { mStarted = true; OnLocalize(); }

    protected void OnLocalize()
    {
        if (string.IsNullOrEmpty(key)) { UILabel lbl = GetComponent<UILabel>(); if (lbl != null) key = lbl.text; }
        if (!string.IsNullOrEmpty(key)) value = Localization.Get(key);
    }
}
