/*
 * Keeps a static handle to the last awakened shop button, which stays active only in the scene
 * "LevelsScene", and opens the assigned shop object on click.
 */
using UnityEngine;

public class ShopButton : MonoBehaviour {

	private static ShopButton _instance;
	public static ShopButton instance {
		get {
			if (_instance == null) {
				Debug.LogError("ShopButton is NULL");
			}
			return _instance;
		}
	}
	public GameObject shop;

	// Use this for initialization
	void Awake () {
		_instance = this;

		if (Application.loadedLevelName == "LevelsScene") {
			gameObject.SetActive(true);
		} else {
			gameObject.SetActive(false);
		}
	}
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void onClick () {
		shop.SetActive(true);
	}
}
