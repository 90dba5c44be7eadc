/*
 * Copies the sorting layer and order onto the renderer and any LineRenderer on it. In the editor
 * this happens every frame; in play it happens once in Awake, after which the component removes
 * itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetRendererLayer : MonoBehaviour 
{
	public string sortingLayer;
	public int orderInLayer;
	LineRenderer lineRenderer;

	void Awake () 
	{
		if(Application.isPlaying)
		{
			setRendererLayer();
			Destroy(this);
		}
	}

	void Update()
	{
		if(!Application.isPlaying)
			setRendererLayer();
	}

	void setRendererLayer()
	{
		if(renderer !=null)
		{
			renderer.sortingLayerName = sortingLayer;
			renderer.sortingOrder = orderInLayer;
		}
		if(renderer != null && renderer.GetComponent<LineRenderer>()!=null)
		{
			lineRenderer = renderer.GetComponent<LineRenderer>();
			lineRenderer.sortingLayerName = sortingLayer;
			lineRenderer.sortingOrder = orderInLayer;
		}
	}
}
