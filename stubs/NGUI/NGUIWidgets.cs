// Stand-in for NGUI's widgets and layout components (UIRect, UIWidget, UILabel, sprites, UITexture, UIPanel, UIRoot,
// UIStretch, UIGrid, UIScrollView, UIDragScrollView); NGUI is not available on .NET. Nothing is drawn: they keep state.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of everything with an alpha (widgets and panels).</summary>
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;

    public override float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
    public Vector2 localSize { get { return new Vector2(width, height); } }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    public int fontSize = 16;
    /// <summary>Null reads back as "", as in NGUI.</summary>
    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UIBasicSprite : UIWidget { }

public class UISprite : UIBasicSprite
{
    public string spriteName;
    /// <summary>Sizes the widget to the sprite's pixels; there are no atlases here, so nothing changes.</summary>
    public void MakePixelPerfect() { }
}

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UIPanel : UIRect
{
    float mAlpha = 1f;
    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

public class UIRoot : MonoBehaviour
{
    /// <summary>Sends the message to every active root object of the world and all their children.</summary>
    public static void Broadcast(string funcName)
    {
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t != null && t.parent == null) t.gameObject.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>Stretches a widget relative to the screen; only the setting is kept (there is no screen layout here).</summary>
public class UIStretch : MonoBehaviour
{
    public Vector2 relativeSize = Vector2.one;
}

public class UIScrollView : MonoBehaviour
{
    Vector3 mStartPos;
    protected void Awake() { mStartPos = transform.localPosition; }
    /// <summary>Scrolls back to the start (the position the view had when it woke up).</summary>
    public void ResetPosition() { transform.localPosition = mStartPos; }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

/// <summary>Lays its active children out in one row of cellWidth-wide cells, in local positions.</summary>
public class UIGrid : MonoBehaviour
{
    public enum Sorting { None, Custom }

    public Sorting sorting = Sorting.None;
    public float cellWidth = 200f;
    public Comparison<Transform> onCustomSort;

    /// <summary>Setting true repositions on the next Update.</summary>
    public bool repositionNow { set { if (value) enabled = true; } }

    /// <summary>The active children, sorted by onCustomSort when sorting is Custom (else in sibling order).</summary>
    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (t != null && t.gameObject.activeSelf) list.Add(t);
        }
        if (sorting == Sorting.Custom && onCustomSort != null) list.Sort(onCustomSort);
        return list;
    }

    public void AddChild(Transform trans)
    {
        if (trans == null) return;
        trans.parent = transform;
        ResetPosition(GetChildList());
    }

    public void Reposition() { ResetPosition(GetChildList()); }

    void ResetPosition(List<Transform> list)
    {
        for (int x = 0; x < list.Count; x++) list[x].localPosition = new Vector3(cellWidth * x, 0f, list[x].localPosition.z);
    }

    protected void Start() { Reposition(); enabled = false; }
    protected void Update() { Reposition(); enabled = false; }
}
