/*
 * Reports whether a screen point is clear of GUI-layer colliders. It casts a ray from the GUI
 * camera up to 20 units. It returns true when nothing is hit, or when every hit collider is in
 * ignore, and keeps the camera and ray in static fields.
 */
using UnityEngine;

public class TouchCollider : MonoBehaviour {

	public static RaycastHit hit;
	public static Ray nguiRay; 
	public static Camera nguiCam;

	public static bool inFreePoint(Vector3 screen, params Collider[] ignore){

		nguiCam = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUI"));
		nguiRay = nguiCam.ScreenPointToRay(screen);
		
		RaycastHit[] hits = Physics.RaycastAll(nguiRay, 20, LayerMask.GetMask("GUI"));
		
		bool overlap = false;
		if(ignore.Length > 0)
		{
			for(int i = 0; i < hits.Length; i++)
				if(System.Array.IndexOf(ignore, hits[i].collider) < 0)
					overlap = true;
		}else{
			overlap = hits.Length > 0;
		}
		
		return !overlap;
	}

	// Use this for initialization
	void Awake () {
	
	}
	
	void Start () {
	
	}

	void Update () {
	
	}
}
