/*
 * Mute toggle that keeps the button's normal sprite in step with AudioManager's muted flag:
 * SoundOn while sound plays and SoundOff while muted. The sprite is set at start and flipped on
 * each click.
 */
using UnityEngine;

public class SoundMuteController : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        if (!Singleton<AudioManager>.instance.muted)
        {
            gameObject.GetComponent<UIButton>().normalSprite = "SoundOn";
        }
        else
        {
            gameObject.GetComponent<UIButton>().normalSprite = "SoundOff";
        }
	}

    public void OnClick()
    {
        // The sprite follows the state before the toggle: unmuted becomes muted and shows
        // SoundOff.
        if (!Singleton<AudioManager>.instance.muted)
        {
            Singleton<AudioManager>.instance.toggleMute();
            gameObject.GetComponent<UIButton>().normalSprite = "SoundOff";
        }
        else
        {
            Singleton<AudioManager>.instance.toggleMute();
            gameObject.GetComponent<UIButton>().normalSprite = "SoundOn";
        }
    }

}
