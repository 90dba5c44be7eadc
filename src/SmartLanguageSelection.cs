/*
 * Empty component that only requires a UIPopupList on its object.
 */
using UnityEngine;

[RequireComponent(typeof(UIPopupList))]
public class SmartLanguageSelection : MonoBehaviour {

	
}
