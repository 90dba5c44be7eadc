// Stand-in for NGUI's Localization (CSV-based dictionary) and UILocalize; NGUI is not available on .NET.
// Like NGUI, loads the bundled "Localization" text asset (Resources) on first use when no CSV is loaded yet.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
    static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
    static string[] mLanguages;
    static string mLanguage;
    static int mLanguageIndex = -1;

    /// <summary>Clears the loaded text whenever the host resets the world.</summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void HookReset()
    {
        Host.Resetting += () => { mDictionary = new Dictionary<string, string[]>(); mLanguages = null; mLanguage = null; mLanguageIndex = -1; };
    }

    /// <summary>Key → one value per known language (column order of the CSV header).</summary>
    public static Dictionary<string, string[]> dictionary { get { LoadBundled(); return mDictionary; } }

    /// <summary>Language names from the CSV header (after the "KEY" column).</summary>
    public static string[] knownLanguages { get { LoadBundled(); return mLanguages; } }

    static void LoadBundled()
    {
        if (mLanguages != null) return;
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset != null) LoadCSV(asset.bytes);
    }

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
            int index = Array.IndexOf(mLanguages, value);
            if (index < 0 || (index == mLanguageIndex && value == mLanguage)) return;
            mLanguage = value;
            mLanguageIndex = index;
            PlayerPrefs.SetString("Language", value);
            UIRoot.Broadcast("OnLocalize");
        }
    }

    /// <summary>Loads a CSV whose first row is "KEY,Language1,Language2..." in place of the loaded text.</summary>
    public static void LoadCSV(byte[] bytes)
    {
        if (bytes == null) return;
        var reader = new ByteReader(bytes);
        BetterList<string> header = reader.ReadCSV();
        if (header == null || header.size < 2) return;
        mLanguages = new string[header.size - 1];
        Array.Copy(header.buffer, 1, mLanguages, 0, mLanguages.Length);
        mDictionary.Clear();
        for (BetterList<string> row = reader.ReadCSV(); row != null && row.size > 0; row = reader.ReadCSV())
        {
            if (string.IsNullOrEmpty(row[0]) || row.size < 2) continue;
            string[] vals;
            if (!mDictionary.TryGetValue(row[0], out vals)) vals = new string[mLanguages.Length];
            Array.Copy(row.buffer, 1, vals, 0, Math.Min(row.size - 1, vals.Length));
            mDictionary[row[0]] = vals;
        }
        mLanguageIndex = Array.IndexOf(mLanguages, language);
        if (mLanguageIndex < 0) { mLanguageIndex = 0; mLanguage = mLanguages[0]; }
    }

    /// <summary>The key's text in the current language (the first language's if empty); the key itself when missing.</summary>
    public static string Get(string key)
    {
        string[] vals;
        LoadBundled();
        if (key == null || mLanguages == null || !mDictionary.TryGetValue(key, out vals)) return key;
        if (mLanguageIndex < 0) mLanguageIndex = Math.Max(0, Array.IndexOf(mLanguages, language));
        string s = mLanguageIndex < vals.Length ? vals[mLanguageIndex] : null;
        return string.IsNullOrEmpty(s) && vals.Length > 0 ? vals[0] : s;
    }
}

/// <summary>Sets its object's UILabel text (or UISprite name) to Localization.Get(key) on start, enable and "OnLocalize".</summary>
public class UILocalize : MonoBehaviour
{
    public string key;
    bool mStarted;

    protected void OnEnable() { if (mStarted) OnLocalize(); }
    protected void Start() { mStarted = true; OnLocalize(); }

    protected void OnLocalize()
    {
        if (string.IsNullOrEmpty(key)) { UILabel lbl = GetComponent<UILabel>(); if (lbl != null) key = lbl.text; }
        string value = string.IsNullOrEmpty(key) ? null : Localization.Get(key);
        if (string.IsNullOrEmpty(value)) return;
        UIWidget w = GetComponent<UIWidget>();
        if (w is UILabel) ((UILabel)w).text = value;
        else if (w is UISprite) { ((UISprite)w).spriteName = value; ((UISprite)w).MakePixelPerfect(); }
    }
}
