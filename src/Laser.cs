/*
 * Traces a 2D laser beam each frame from this object toward its local left. The beam reflects off
 * colliders tagged "MirrorFace", and reachedTarget is set when it strikes target while target is
 * tagged "LaserTarget". The traced segments are subdivided and written to the LineRenderer. When
 * the flag changes from the previous frame, the target's colour tween plays forward or in reverse.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{

    public Transform target;
    public LayerMask raycastMask;
    public float offset;
    public bool reachedTarget;

    bool prevFrameReachedTarget;
    LineRenderer lineRenderer;
    Vector3 currentPoint;
    Vector3 direction;
    RaycastHit2D hit;
    Collider2D currentCollider;
    int currentPointIndex;
    int pointsCount;

    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.sortingLayerName = "Zoomed";
        lineRenderer.sortingOrder = 1;
    }

    void Update()
    {
        reachedTarget = false;
        currentCollider = null;
        currentPoint = transform.position;
        direction = -transform.right;
        currentPointIndex = 0;
        pointsCount = 0;

        System.Collections.Generic.List<Vector3> points = new System.Collections.Generic.List<Vector3>();

        do
        {

            pointsCount += 2;

            // The collider just hit is disabled during the next cast, so a ray that starts on its
            // surface does not hit it again at distance zero.
            if (currentCollider != null)
                currentCollider.enabled = false;
            hit = Physics2D.Raycast(currentPoint, direction, float.PositiveInfinity, raycastMask.value);
            if (currentCollider != null)
                currentCollider.enabled = true;

            currentCollider = hit.collider;
            // Nothing in the mask ahead: the beam runs on out of view and the trace ends.
            if (currentCollider == null)
            {
                points.Add(currentPoint);
                points.Add(currentPoint + direction * 1000f);
                break;
            }

            // Vertices written here are replaced by the subdivided list after the loop.
            lineRenderer.SetVertexCount(pointsCount);
            lineRenderer.SetPosition(currentPointIndex, currentPoint);
            lineRenderer.SetPosition(currentPointIndex + 1, (Vector3)hit.point + (direction * -offset + Vector3.forward * transform.position.z));

            points.Add(currentPoint);
            points.Add((Vector3)hit.point + Vector3.forward * transform.position.z);

            if (hit.collider.tag == "LaserTarget" && hit.transform == target)
                reachedTarget = true;

            // A face hit head on, with direction opposite the normal, would send the beam straight
            // back, so the trace stops there.
            if (((Vector2)direction + hit.normal).sqrMagnitude < 0.001f)
            {
                break;
            }

            currentPointIndex += 2;

            currentPoint = hit.point;
            direction = Vector3.Reflect(direction, hit.normal);

        } while (hit.collider.tag == "MirrorFace");

        // Tweens play only on the frame the flag flips, not on every frame it holds.
        if (reachedTarget != prevFrameReachedTarget)
        {
            if (reachedTarget)
            {
                target.GetComponent<CTweenColor>().playForward();
            }
            else
            {
                target.GetComponent<CTweenColor>().playReverse();
            }
        }

        // Each consecutive pair of traced points becomes 11 evenly spaced points at t = 0, 0.1,
        // ..., 1, so a list of 4 points yields 33 vertices.
        points = setPositions(points, 10);

        lineRenderer.SetVertexCount(points.Count);
        for (int i = 0; i < points.Count; i++)
        {
            lineRenderer.SetPosition(i, points[i]);
        }
        prevFrameReachedTarget = reachedTarget;
    }

    System.Collections.Generic.List<Vector3> setPositions(System.Collections.Generic.List<Vector3> points, int pointsCount)
    {
        System.Collections.Generic.List<Vector3> newPoints = new System.Collections.Generic.List<Vector3>();
        for (int p = 0; p < points.Count - 1; p++)
        {
            Vector3 currentPoint = points[p];
            Vector3 nextPoint = points[p + 1];
            // i runs up to pointsCount inclusive, so both endpoints of every pair are emitted.
            for (int i = 0; i <= pointsCount; i++)
            {
                newPoints.Add(Vector3.Lerp(currentPoint, nextPoint, (float)i / pointsCount));
            }

        }
        return newPoints;
    }
}
