/*
 * Copies the chosen sorting layer and order onto the TextMesh renderer. In the editor this runs
 * every frame so edits show at once; in play it runs once in Awake, and then the component removes
 * itself.
 */
using UnityEngine;

[RequireComponent (typeof (TextMesh))]
[ExecuteInEditMode]
public class TextMeshUtil : MonoBehaviour {

	[SelectFromList(SelectFromListOptions.SortingLayerNames)]
	public string sortingLayer;
	public int orderInLayer;
	
	void Awake () {
		if(Application.isPlaying)
		{
			renderer.sortingLayerName = sortingLayer;
			renderer.sortingOrder = orderInLayer;
			Destroy(this);
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(!Application.isPlaying)
		{
			renderer.sortingLayerName = sortingLayer;
			renderer.sortingOrder = orderInLayer;
		}
	}
}
