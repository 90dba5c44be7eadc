/*
 * Makes the player pass through this object's layer from the start, and lets callers switch
 * collision between the Ignore Raycast layer and this layer on or off; the player leaving contact,
 * or this object being destroyed, switches it off again.
 */
using UnityEngine;

public class AddHeightObject : MonoBehaviour {

    public float height {
        get
        {
            // Box collider height times local Y scale, e.g. 2 × 1.5 = 3; fails if the collider is
            // not a BoxCollider2D.
            return (this.collider2D as BoxCollider2D).size.y * this.transform.localScale.y;
        }
    }
	// Use this for initialization
	void Start () {
	    GameObject player = GameObject.FindGameObjectWithTag("Player");
        Physics2D.IgnoreLayerCollision(player.layer, this.gameObject.layer,true);
        

	}

     void Update()
    {


    }

    public void EnableCollision()
    {
        int ignoreLayer = LayerMask.NameToLayer("Ignore Raycast");
        Physics2D.IgnoreLayerCollision(ignoreLayer, this.gameObject.layer, false);
    }

    public void DisableCollision()
    {
        int ignoreLayer = LayerMask.NameToLayer("Ignore Raycast");
        Physics2D.IgnoreLayerCollision(ignoreLayer, this.gameObject.layer, true);
    }

    void OnCollisionExit2D(Collision2D col)
    {
        if (col.collider.tag == "Player")
        {
            this.DisableCollision();

        }
    }

    void OnDestroy()
    {
        this.DisableCollision();
    }
    
}
