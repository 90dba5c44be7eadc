/*
 * Static helpers for transforms, components, dictionaries and lists; each one reads or changes
 * only the object it is called on.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Extension methods: single world-position coordinates, null-safe activation, dictionary upserts and
/// in-place shuffling.
/// </summary>
public static class Extensions {
	public static void SetPositionX(this Transform t, float x) {
		// Transform.position returns a copy of the struct, so the changed copy has to be assigned
		// back or the move is lost.
		Vector3 position = t.position;
		position.x = x;
		t.position = position;
	}

	public static void SetPositionZ(this Transform t, float z) {
		Vector3 position = t.position;
		position.z = z;
		t.position = position;
	}

	public static float GetPositionX(this Transform t) {
		return t.position.x;
	}

	public static float GetPositionY(this Transform t) {
		return t.position.y;
	}

	public static void SetActiveSafe(this Component c, bool active) {
		if (c != null) {
			c.gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// The stored value, or def after adding it.
	/// </summary>
	public static TValue GetOrAdd<TKey, TValue>(this Dictionary<TKey, TValue> d, TKey key, TValue def) {
		TValue value;
		if (d.TryGetValue(key, out value)) {
			return value;
		}
		// Add cannot throw for a duplicate here, because TryGetValue has just shown the key is
		// missing.
		d.Add(key, def);
		return def;
	}

	public static void SetOrAdd<TKey, TValue>(this Dictionary<TKey, TValue> d, TKey key, TValue value) {
		d[key] = value;
	}

	public static void Shuffle<T>(this IList<T> list) {
		for (int i = list.Count - 1; i > 0; i--) {
			// Unity's int Random.Range excludes its maximum, so j runs from 0 to i; for three
			// items, i=2 picks j from 0 to 2, then i=1 picks j from 0 to 1.
			int j = Random.Range(0, i + 1);
			T tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
	}
}
