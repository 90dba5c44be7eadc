/*
 * Scene names that SceneTransitionController looks up by level number.
 */
using UnityEngine;

public class ReadSceneNames : MonoBehaviour 
{
	public string[] scenes;
}
