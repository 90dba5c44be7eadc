/// <summary>
/// Camera mode: FREE follows the player normally, ZOOMED is the toggled zoom in which the player
/// stays still.
/// </summary>
public enum CameraState {
	FREE,
	ZOOMED
}
