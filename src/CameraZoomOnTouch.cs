using UnityEngine;

/// <summary>
/// Toggles the main camera between its normal size (FREE) and a zoomed size (ZOOMED), easing the
/// orthographic size; every state change is passed to the player (OnCameraStateChanged).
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

			CharacterController player = CharacterController.instance;
			if (player == null) {
				player = FindObjectOfType<CharacterController>();
			}
			if (player != null) {
				player.OnCameraStateChanged(value);
			}
		}
	}

	private void Awake() {
		this.cam = GetComponent<Camera>();
		this.freeSize = this.cam.orthographicSize;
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
