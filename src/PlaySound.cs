/*
 * Plays a named sound through AudioManager on 2D collisions with the chosen layer, skipping the
 * first ignoreFirstNCollisions of them.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
	public enum Trigger{
		OnCollisionEnter2D
	}
	public string soundName;
	public Trigger trigger;
	public LayerMask layer;
	public int ignoreFirstNCollisions;
	private int collisionCount;
	[Range(0f,1f)]
	public float volume =1f;


	void Start ()
	{
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if (trigger == Trigger.OnCollisionEnter2D) {
			// Matches only a mask that holds exactly this layer; with 2 ignored, the third match
			// is the first to play.
			if (layer.value == 1 << coll.gameObject.layer) {
				collisionCount++;
				if (collisionCount>ignoreFirstNCollisions){
					play();
				}
			}
		}

	}

	public void play(){
		AudioManager.instance.playSound(soundName, volume);
	}
}
