using UnityEngine;

/// <summary>
/// Plays named sound effects (Resources "Sounds/name") unless muted; the mute flag is kept in
/// PlayerPrefs "muted".
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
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
		if (muted) return;
		AudioClip clip = Resources.Load<AudioClip>("Sounds/" + name);
		if (clip == null)
		{
			Debug.LogWarning("Sound not found: " + name);
			return;
		}
		Vector3 position = Camera.main != null ? Camera.main.transform.position : transform.position;
		AudioSource.PlayClipAtPoint(clip, position, volume);
	}
}
