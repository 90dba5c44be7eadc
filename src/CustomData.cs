/*
 * A ScriptableObject asset holding one value and one array each of string, int and float.
 */
using UnityEngine;

public class CustomData : ScriptableObject {
	public string customString;
	public int customInt;
	public float customFloat;
	public string[] customStringArray;
	public int[] customIntArray;
	public float[] customFloatArray;
}
