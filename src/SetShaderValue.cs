/*
 * Sets float shader properties on one material slot, using the shared material or the instance
 * depending on useShared. OneTimeValues are applied once in Start. UpdateValues are applied every
 * frame, and each then advances by delta per second.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetShaderValue : MonoBehaviour 
{
	public int material;

	public bool useShared =false;

	[System.Serializable]
	public struct ShaderPair
	{
		public string Key;
		public float Value;
		public float delta;
	}

	public List<ShaderPair> OneTimeValues = new List<ShaderPair>();
	public List<ShaderPair> UpdateValues = new List<ShaderPair>();

	// Use this for initialization
	void Start () 
	{
		foreach(ShaderPair pair in OneTimeValues)
		{

			if(useShared)
				renderer.sharedMaterials[material].SetFloat(pair.Key,pair.Value);
			else
				renderer.materials[material].SetFloat(pair.Key,pair.Value);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		for (int i = 0; i < UpdateValues.Count; i++)
		{
			ShaderPair pair = UpdateValues[i];
			if(useShared)
				renderer.sharedMaterials[material].SetFloat(pair.Key,pair.Value);
			else
				renderer.materials[material].SetFloat(pair.Key,pair.Value);
			pair.Value += pair.delta * Time.deltaTime;
			// ShaderPair is a struct, so the changed copy must be written back, or the list would
			// keep the old value.
			UpdateValues[i] = pair;
		}
	}
}
