/*
 * Shows a short text toast. showText sets the label's text and font size, fades every child
 * TweenAlpha in, and restarts hideLoop, which waits stayDuration and then fades them back out. The
 * label starts transparent in Awake.
 */
using System.Collections;
using UnityEngine;

public class HudDialog : Singleton<HudDialog>
{
    public float stayDuration;
    public float showAlphaTime;
    public float hideAlpaTime;

    UISprite back;
    UILabel lbl;
    TweenAlpha[] tweens;
    int fontSize;

    protected override void Awake()
    {
        base.Awake();
        lbl = GetComponentInChildren<UILabel>();
        fontSize = lbl.fontSize;
        tweens = GetComponentsInChildren<TweenAlpha>();
        lbl.alpha = 0;
    }

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if(Input.GetKeyDown(KeyCode.J)) showText("Pstik papan gnac banak het@ tarav mi sur danak");
	}

    /// <summary>
    /// A fontSize of -1 means the label's size as captured in Awake.
    /// </summary>
    public void showText(object txt, int fontSize = -1)
    {
        if (fontSize == -1)
        {
            fontSize = this.fontSize;
        }
        // Stopping by name works because hideLoop is also started by name. A second call therefore
        // restarts the stay timer instead of letting an older fade-out cut the new text short.
        StopCoroutine("hideLoop");
        lbl.fontSize = fontSize;
        lbl.text = txt.ToString();
        resetAndPlay(true);
        StartCoroutine("hideLoop");
    }

    public void hideText()
    {
        lbl.text = string.Empty;
    }

    IEnumerator hideLoop()
    {
        yield return new WaitForSeconds(stayDuration);
        resetAndPlay(false);
    }

    void resetAndPlay(bool forward)
    {
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].ResetToBeginning();
            // The fade-out reuses PlayForward with from and to swapped, going from 1 to 0 over
            // hideAlpaTime.
            tweens[i].from = forward ? 0 : 1;
            tweens[i].to = forward ? 1 : 0;
            tweens[i].duration = forward ? showAlphaTime : hideAlpaTime;
            tweens[i].PlayForward();
        }
    }
}
