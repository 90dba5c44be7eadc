/*
 * Puts every renderer under tr on one sorting layer from the Rearrange context menu; a renderer's
 * order counts the renderer-bearing ancestors below tr, so siblings share an order.
 */
using UnityEngine;

public class OrderSortingLayer : MonoBehaviour {

	public string SortingLayer;
	public Transform tr;

	void Start () {
	
	}
	
	void Update () {
	
	}
	[ContextMenu("Rearrange")]
	public void Order () {
		int depth = 0;
		foreach (Transform t in tr) {
			ChangeSortingLayer(t, depth, SortingLayer);
			
		}
	}
	void ChangeSortingLayer (Transform tr, int depth, string layer) {
		if (tr.renderer != null) {
			tr.renderer.sortingLayerName = SortingLayer;
			tr.renderer.sortingOrder = depth++;
		}
		foreach (Transform t in tr) {
			ChangeSortingLayer(t, depth, SortingLayer);
			
		}
	}
}
