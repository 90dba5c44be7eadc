using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class HemoglobinMovement : MonoBehaviour {
	public float coefficient;

	IEnumerator Start()
	{
		while (true) 
		{
			// Each step goes up to 4*coefficient units in a random direction from the current
			// local position.
			Vector2 offset = Random.insideUnitCircle * 4f * coefficient;
			Vector2 tarPos = new Vector2(transform.localPosition.x + offset.x , transform.localPosition.y + offset.y);
			Vector2 center = new Vector2(0, 0);
			
			// A target outside radius 4 of the local origin is dropped and a new one is rolled next frame.
			// Despite its name, this method only tests the point and does not clamp it.
			if(ClampPositionToCircle(center, 4f, tarPos))
			{
				yield return StartCoroutine(MoveObject(transform, transform.localPosition, tarPos, Random.Range(5f, 10f)));
			}
			else yield return null;
		}
	}

	IEnumerator MoveObject (Transform thisTransform, Vector3 startPos, Vector3 endPos, float time)
	{
		float i = 0.0f;
		float rate = 1.0f/time;
		while (i < 1.0f) {
			// This assumes time > 0. The last frame can overshoot to i > 1, which Lerp clamps to
			// the end point.
			i += Time.deltaTime * rate;
			thisTransform.localPosition = Vector3.Lerp(startPos, endPos, i);
			yield return null;
		}
	}

	public bool ClampPositionToCircle(Vector2 center, float radius, Vector2 position)
	{
		float magnitude = (position - center).magnitude;
		if (radius < magnitude)
		{
			return false;
		}
		return true;
	}
}
