using UnityEngine;

/// <summary>
/// Simple script that ensures that the background camera's rectangle is always calculated exactly to match the foreground
/// camera's specified rectangle, even if that rectangle itself isn't proportional to the screen itself.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 pos = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 sz = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so bottomRight supplies the rect's y. Corners (100,500) and
			// (300,200) on 1000x800 give (0.1, 0.25, 0.2, 0.375).
			Rect rect = new Rect(pos.x / Screen.width, sz.y / Screen.height,
				(sz.x - pos.x) / Screen.width, (pos.y - sz.y) / Screen.height);
			// Keeps the scale of a full-screen camera of size fullSize.
			float aspect = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != aspect) mCam.orthographicSize = aspect;
		}
	}
}
