/*
 * Tests GameEnergy from the keyboard: A subscribes to its tick and mana-filled events and calls
 * BeginFromPrefs, S stores a saved descriptor in desc, L saves it as XML into data and logs it,
 * and K restarts it from the XML in data.
 */
using UnityEngine;
using System.Collections.Generic; 

public class Test2 : MonoBehaviour {

	public List<Vector3> points;
	public Vector2[] newUV;
	public Vector3 size;
	public GameEnergyDescriptor desc;

	[Multiline]
	public string data;

	// Use this for initialization
	void Start () {

	}

	void HandleOnTick (GameEnergy obj)
	{
		Debug.Log (obj.TimeLeftPretty + " Mana " + obj.Manas);
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.A)) {
			GameEnergy _en = GetComponent<GameEnergy>();
			_en.OnTick += HandleOnTick;
			_en.OnManaFilled += HandleOnManaFilled;
			// DateTime ticks count 100-nanosecond units, so multiplying by 1e-7 gives seconds.
			_en.BeginFromPrefs(System.DateTime.Now.Ticks * 1e-7);
		}
		if (Input.GetKeyDown(KeyCode.S)) {
			desc = GetComponent<GameEnergy>().saveState(System.DateTime.Now.Ticks * 1e-7);
		}
		if (Input.GetKeyDown(KeyCode.L)) {
			data = GetComponent<GameEnergy>().saveState(System.DateTime.Now.Ticks * 1e-7).ToXml();
			Debug.Log("DATA " + data);
		}
		if (Input.GetKeyDown(KeyCode.K)) {
			GetComponent<GameEnergy>().Begin(System.DateTime.Now.Ticks * 1e-7, GameEnergyDescriptor.CreateFromXml(data));
		}
	}

	void HandleOnManaFilled (int obj)
	{
		Debug.Log ("Manas: " + obj);
	}
}
