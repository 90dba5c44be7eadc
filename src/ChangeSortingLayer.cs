/*
 * Applies the chosen sorting layer and order to the renderer: every frame in the editor, and once
 * on Awake in play mode before the component removes itself.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Renderer))]
public class ChangeSortingLayer : MonoBehaviour {
	public string sortingLayer;
	public int orderInLayer;

	// Use this for initialization
	void Awake () 
	{
		if (Application.isPlaying)
		{
			renderer.sortingLayerName = sortingLayer;
			renderer.sortingOrder = orderInLayer;
			Destroy(this);
		}
	}
	
	void Start () 
	{
		
	}

	void Update()
	{
		if (!Application.isPlaying)
		{
			renderer.sortingLayerName = sortingLayer;
			renderer.sortingOrder = orderInLayer;
		}
	}
}
