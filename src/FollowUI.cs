/*
 * Each frame, places this object over a GUI element. It maps the element's position through the
 * GUI camera's viewport into main-camera world space, adds an offset and keeps the object's
 * starting z.
 */
using UnityEngine;

public class FollowUI : MonoBehaviour {

    public Transform uiElement;
    public Vector2 offset;

    private float originalZ;

	// Use this for initialization
	void Start () {
        originalZ = transform.position.z;
	}
	 Vector3 newPos;

	// Update is called once per frame
	void Update () {
        

        if (uiElement == null) return;

        newPos = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUI")).WorldToViewportPoint(uiElement.position);
        // Viewport coordinates are shared between the two cameras, so an element at viewport (0.5,
        // 0.5) lands at the main camera's centre.
        newPos = Camera.main.ViewportToWorldPoint(newPos);
        newPos += (Vector3)offset;
        
        newPos.z = originalZ;
        transform.position = newPos;
        

	}
}
