using UnityEngine;
using System.Collections;

/// <summary>
/// Persistent screen fader: loadLevel waits, fades to opaque and loads the scene; after a scene load
/// it fades back in.
/// </summary>
public class Fading : MonoBehaviour
{
	public UI2DSprite fadeSprite;
	public float fadeSpeed = 2f;
	float alpha;
	int direction;

	void Awake()
	{
		// The fader from an earlier scene stays; a newer copy removes itself.
		if (FindObjectsOfType<Fading>().Length > 1)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		alpha = Mathf.Clamp01(alpha + direction * fadeSpeed * Time.deltaTime);
		if (fadeSprite != null) fadeSprite.alpha = alpha;
	}

	public void loadLevel(string scene, float delay)
	{
		StartCoroutine(load(scene, delay));
	}

	IEnumerator load(string scene, float delay)
	{
		yield return new WaitForSeconds(delay);
		direction = 1;
		while (alpha < 1f) yield return null;
		Application.LoadLevel(scene);
	}

	/// <summary>
	/// Sent by Unity with the level index and by HudController with 0.2f; either way it fades in.
	/// </summary>
	void OnLevelWasLoaded(float level)
	{
		direction = -1;
	}
}
