/*
 * Each frame, in the editor as well, moves LineRenderer vertex i to points[i] plus offsets[i], and
 * applies the sorting layer and order on enable.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LineRendererPosition : MonoBehaviour
{
    public string sortingLayer;
    public int orderInLayer;
    public Transform[] points;
    public Vector3[] offsets;

    public void OnEnable()
    {
        GetComponent<LineRenderer>().sortingLayerName = sortingLayer;
        GetComponent<LineRenderer>().sortingOrder = orderInLayer;
    }

    void Update()
    {
        try
        {
            // If offsets is shorter than points, the exception stops the loop and later vertices
            // keep their old positions.
            for (var i = 0; i < points.Length; i++)
            {
                GetComponent<LineRenderer>().SetPosition(i, points[i].position + offsets[i]);
            }
        }
        catch (System.IndexOutOfRangeException)
        {
            
        }
    }
}
