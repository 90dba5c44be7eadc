using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shared helpers: conversions between the main camera and the NGUI GUI camera, approximate
/// comparisons, Bezier points, GUI instantiation and the key-value Pair used by inventory and queues.
/// </summary>
public static class Utils {
	public class Pair<K, V> {
		public K Key;
		public V Value;

		public Pair(K key, V value) {
			this.Key = key;
			this.Value = value;
		}
	}

	private static Camera guiCamera {
		get { return NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUI")); }
	}

	/// <summary>
	/// Main-camera world point to the GUI-camera world point over the same screen spot (z = 0).
	/// </summary>
	public static Vector3 MainToGui(Vector3 worldPos) {
		Vector3 point = guiCamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(worldPos));
		point.z = 0f;
		return point;
	}

	/// <summary>
	/// GUI-camera world point to the main-camera world point over the same screen spot (z = 0).
	/// </summary>
	public static Vector3 GuiToMain(Vector3 guiWorldPos) {
		Vector3 point = Camera.main.ViewportToWorldPoint(guiCamera.WorldToViewportPoint(guiWorldPos));
		point.z = 0f;
		return point;
	}

	public static bool V3Equal(Vector3 a, Vector3 b) {
		return Vector3.SqrMagnitude(a - b) < 0.0001f;
	}

	/// <summary>
	/// True when red, green and blue each differ by at most tolerance; alpha is not compared.
	/// </summary>
	public static bool ColorCompare(Color a, Color b, float tolerance) {
		return Mathf.Abs(a.r - b.r) <= tolerance && Mathf.Abs(a.g - b.g) <= tolerance && Mathf.Abs(a.b - b.b) <= tolerance;
	}

	/// <summary>
	/// Points of the quadratic Bezier curve from start to dest bent toward control, every step of t;
	/// both ends are included.
	/// </summary>
	public static List<Vector3> curve(Vector3 start, Vector3 dest, Vector3 control, float step) {
		List<Vector3> points = new List<Vector3>();
		for (int i = 0; i * step < 1f - 0.0001f; i++) {
			float t = i * step;
			float u = 1f - t;
			points.Add(start * (u * u) + control * (2f * u * t) + dest * (t * t));
		}
		points.Add(dest);
		return points;
	}

	/// <summary>
	/// Instantiates a prefab as a child of the GUI camera (NGUI layer and local reset).
	/// </summary>
	public static GameObject InstantiateGUI(GameObject prefab) {
		return NGUITools.AddChild(guiCamera.gameObject, prefab);
	}
}
