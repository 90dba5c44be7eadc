using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays named sound effects (inspector clips, else Resources "Sounds/name") unless muted; the mute
/// flag is kept in PlayerPrefs "muted".
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
	public List<AudioClip> clips = new List<AudioClip>();

	Dictionary<string, AudioClip> loaded = new Dictionary<string, AudioClip>();

	public bool muted
	{
		get { return PlayerPrefs.GetInt("muted", 0) == 1; }
	}

	public void toggleMute()
	{
		PlayerPrefs.SetInt("muted", muted ? 0 : 1);
		PlayerPrefs.Save();
	}

	public void playSound(string name, float volume = 1f)
	{
		if (muted || string.IsNullOrEmpty(name)) return;
		AudioClip clip;
		if (!loaded.TryGetValue(name, out clip))
		{
			clip = clips.Find(c => c != null && c.name == name);
			if (clip == null) clip = Resources.Load<AudioClip>("Sounds/" + name);
			loaded[name] = clip;
		}
		if (clip == null)
		{
			Debug.LogWarning("Sound not found: " + name);
			return;
		}
		Vector3 position = Camera.main != null ? Camera.main.transform.position : transform.position;
		AudioSource.PlayClipAtPoint(clip, position, volume);
	}
}
