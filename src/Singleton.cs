/*
 * Gives each MonoBehaviour subclass T one static instance: the last object to run Awake or
 * OnEnable claims it, and OnDisable clears it. When it is empty, the getter searches the scene; if
 * nothing is found, it creates an object named "__dummy_" plus the type name, calls setDummyValues
 * on it and marks it isDummy.
 */
using UnityEngine;

public abstract class Singleton<T> :  MonoBehaviour where T : MonoBehaviour {

	private static T _instance;

	public bool isDummy { get; private set; }

	public static T instance {
		get {
			if (_instance == null) {
				_instance = (T) FindObjectOfType(typeof(T));
				
				// If several objects are found, an error is logged and the first one found is
				// still returned.
				if (FindObjectsOfType(typeof(T)).Length > 1)
				{
					Debug.LogError("[Singleton] Something went really wrong " +
					               " - there should never be more than 1 singleton!" +
					               " Reopenning the scene might fix it.");
					return _instance;
				}
				if (_instance == null)
				{
					Debug.Log (typeof(T).Name + " instance is null, createing dummy instance");

					GameObject singleton = new GameObject ("__dummy_" + typeof(T).Name, new System.Type[] { typeof(T) });
					_instance = (T) singleton.GetComponent (typeof(T));
					(_instance as Singleton<T>).setDummyValues ();
					(_instance as Singleton<T>).isDummy = true;
				}
			}
			
			return _instance;
		}
	}

	public static bool HasInstance {
		get {
			return _instance != null;
		}
	}

	protected virtual void Awake() {
		_instance = this as T;
	}

	protected virtual void OnEnable() {
		_instance = this as T;
	}

	protected virtual void OnDisable() {
		_instance = null;
	}

	protected virtual void setDummyValues () {
	
	}
}
