using UnityEngine;

/// <summary>
/// Toggles the main camera between its normal size (FREE) and a zoomed size (ZOOMED), easing the
/// orthographic size; every state change, and the closing of a zoomed view, is passed to the player
/// (OnCameraStateChanged).
/// </summary>
public class CameraZoomOnTouch : MonoBehaviour {
	// ZOOMED size = normal size * zoomFactor (above 1 shows more of the scene).
	public float zoomFactor = 2f;
	// Orthographic size units per second.
	public float zoomSpeed = 10f;

	private CameraState _state = CameraState.FREE;
	private Camera cam;
	private float freeSize;

	public CameraState state {
		get {
			return _state;
		}
		set {
			if (_state == value) {
				return;
			}
			_state = value;
			tellPlayer();
		}
	}

	private void tellPlayer() {
		FindObjectOfType<CharacterController>().OnCameraStateChanged(_state);
	}

	private void Awake() {
		this.cam = GetComponent<Camera>();
		this.freeSize = this.cam.orthographicSize;
	}

	// ShowPuzzle freezes the player; closing the zoomed view frees it again unless the camera is zoomed.
	private void OnEnable() {
		Singleton<ZoomObjectContainer>.instance.OnObjectDestroyed += zoomClosed;
	}

	private void OnDisable() {
		if (Singleton<ZoomObjectContainer>.HasInstance) {
			Singleton<ZoomObjectContainer>.instance.OnObjectDestroyed -= zoomClosed;
		}
	}

	private void zoomClosed(GameObject obj) {
		tellPlayer();
	}

	public void switchState() {
		this.state = this.state == CameraState.FREE ? CameraState.ZOOMED : CameraState.FREE;
	}

	private void Update() {
		float size = _state == CameraState.FREE ? this.freeSize : this.freeSize * this.zoomFactor;
		float step = this.zoomSpeed * Time.deltaTime;
		this.cam.orthographicSize += Mathf.Clamp(size - this.cam.orthographicSize, -step, step);
	}
}
