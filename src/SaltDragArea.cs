using UnityEngine;

public class SaltDragArea : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Only logs the name of whatever stays in contact with this area.
    /// </summary>
    void OnCollisionStay2D(Collision2D col)
    {
        Debug.Log(col.gameObject.name);
    }
}
