using UnityEngine;

public class ShootSound : MonoBehaviour {

	// our source audiofile
	public AudioClip source;

	//Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// PlayClipAtPoint uses a temporary source, so repeated shots can overlap.
	/// </summary>
	public void play () {
	  AudioSource.PlayClipAtPoint (source, transform.position);	
	}
}
