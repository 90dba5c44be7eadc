// Stand-in for NGUI's helpers (NGUITools, BetterList, ByteReader); NGUI is not available on .NET.
using System;
using System.Text;
using UnityEngine;

public static class NGUITools
{
    /// <summary>Instantiates the prefab under the parent with local position/rotation reset, scale one and the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>
    /// Destroys the object; a GameObject (or a Transform, meaning its GameObject) is detached from its parent at once,
    /// so the parent's childCount drops now. Other components are destroyed on their own.
    /// </summary>
    public static void Destroy(UnityEngine.Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go == null && obj is Transform) go = ((Transform)obj).gameObject;
        if (go != null)
        {
            go.transform.parent = null;
            UnityEngine.Object.Destroy(go);
        }
        else UnityEngine.Object.Destroy(obj);
    }

    /// <summary>The camera drawing the layer: the main camera if it does, else the first enabled camera whose culling mask has it.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        Camera main = Camera.main;
        if (main != null && main.enabled && (main.cullingMask & mask) != 0) return main;
        foreach (Camera cam in UnityEngine.Object.FindObjectsOfType<Camera>())
            if (cam != null && cam.enabled && (cam.cullingMask & mask) != 0) return cam;
        return null;
    }

    /// <summary>Tells widgets their parent changed; nothing is cached here.</summary>
    public static void MarkParentAsChanged(GameObject go) { }

    /// <summary>Marks the object dirty for the editor; nothing to do at run time.</summary>
    public static void SetDirty(UnityEngine.Object obj) { }
}

/// <summary>NGUI's growable list: `buffer` holds `size` items.</summary>
public class BetterList<T>
{
    public T[] buffer = new T[0];
    public int size;

    public T this[int i] { get { return buffer[i]; } }

    public void Add(T item)
    {
        if (size == buffer.Length) Array.Resize(ref buffer, Math.Max(8, buffer.Length * 2));
        buffer[size++] = item;
    }
}

/// <summary>Reads UTF-8 text rows; ReadCSV splits one CSV row (quoted fields may hold commas, line breaks and "" quotes).</summary>
public class ByteReader
{
    readonly string mText;
    int mPos;

    public ByteReader(byte[] bytes)
    {
        mText = bytes == null ? "" : Encoding.UTF8.GetString(bytes);
        if (mText.Length > 0 && mText[0] == '\uFEFF') mPos = 1;
    }

    /// <summary>The next non-empty row's fields (a literal \n in a field becomes a line break, as in NGUI); null at the end.</summary>
    public BetterList<string> ReadCSV()
    {
        while (mPos < mText.Length && mText[mPos] < ' ') mPos++;   // skip blank lines
        if (mPos >= mText.Length) return null;
        var row = new BetterList<string>();
        var field = new StringBuilder();
        bool quoted = false;
        for (; mPos < mText.Length; mPos++)
        {
            char c = mText[mPos];
            if (quoted)
            {
                if (c != '"') { if (c != '\r' || mPos + 1 >= mText.Length || mText[mPos + 1] != '\n') field.Append(c == '\r' ? '\n' : c); }
                else if (mPos + 1 < mText.Length && mText[mPos + 1] == '"') { field.Append('"'); mPos++; }
                else quoted = false;
            }
            else if (c == '"') quoted = true;
            else if (c == ',') { row.Add(field.ToString().Replace("\\n", "\n")); field.Length = 0; }
            else if (c == '\n' || c == '\r') break;
            else field.Append(c);
        }
        row.Add(field.ToString().Replace("\\n", "\n"));
        return row;
    }
}
