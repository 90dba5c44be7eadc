/*
 * Serializable data holding two strings, interactsWith and resultObject, that can be edited in the
 * Unity inspector.
 */
using UnityEngine;

[System.Serializable]
public class CombineInfo {
	public string interactsWith;
	public string resultObject;
}
