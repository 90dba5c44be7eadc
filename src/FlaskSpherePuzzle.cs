using UnityEngine;

public class FlaskSpherePuzzle : MonoBehaviour {

    public Collider2D sphere;
    public ParticleSystem particle;
    public Transform salt;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Called when the tween ends: the sphere becomes clickable and the effects are hidden.
    /// </summary>
    public void onTweenEnd() {
        sphere.collider2D.enabled = true;
        particle.gameObject.SetActive(false);
        salt.gameObject.SetActive(false);
    }
}
