/*
 * Each frame this clamps the object's height between minPos and maxPos and passes the normalized
 * height to the view's material.
 */
using UnityEngine;

public class Focuser : MonoBehaviour {

	public Transform minPos;

    public Transform maxPos;

    public SpriteRenderer view;

	void Start () {
	
	}
	
	void Update () {
        Vector3 pos = transform.position;
        pos.y = Mathf.Clamp(pos.y, minPos.position.y, maxPos.position.y);
        transform.position = pos;
        // The value is 0 at minPos and 1 at maxPos, so a point halfway up gives 0.5, which is
        // written to the "_Scale" shader float.
        setValue((transform.position.y - minPos.position.y) / (maxPos.position.y - minPos.position.y));
    }

    private void setValue(float value) {
        view.material.SetFloat("_Scale", value);
        check(value);
    }

    private void check(float v) {
        
    }
}
