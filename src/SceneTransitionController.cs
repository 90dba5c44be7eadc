/*
 * Fades a loading sprite in, loads a scene, then fades it out once that scene arrives; the object
 * survives the loads itself. LoadScene records the target and starts the fade-in coroutine.
 * OnLevelWasLoaded maps the level index through ReadSceneNames and starts the fade-out only when
 * the name matches the target.
 */
using UnityEngine;
using System.Collections;

public class SceneTransitionController : MonoBehaviour 
{
	public UILabel loadingLabel;
	public UI2DSprite loadingSprite;

	string _targetScene;
	float _speed;
	float _alpha;
	
	void Awake() 
	{
		DontDestroyOnLoad(this.gameObject);
	}
	
	//  Use this for initialization
	void Start() 
	{

	}
	
	//  Update is called once per frame
	void Update() 
	{

	}
	
	void OnLevelWasLoaded(int level)
	{
		string[] scenes = GameObject.FindObjectOfType<ReadSceneNames>().scenes;
		if(level<scenes.Length)
			if(scenes[level] == _targetScene)
				StartCoroutine(_fade(-1));
	}
	
	public float LoadScene(string  sceneName, float speed = 1)
	{
		_targetScene = sceneName;
		_speed = speed;
		StartCoroutine(load(sceneName));
		return _speed;
	}
	
	public float LoadScene(int  sceneNumber, float speed = 1)
	{
		string[] scenes = GameObject.FindObjectOfType<ReadSceneNames>().scenes;
		if(sceneNumber >= 0 && sceneNumber<scenes.Length)
		{
			_targetScene = scenes[sceneNumber];
			_speed = speed;
			StartCoroutine(load(_targetScene));
			return _speed;
		}
		// Indices outside the name list load at once with no fade and return 0.
		Application.LoadLevel(sceneNumber);
		return 0;
	}
	
	public float fade(int dir, float speed = 1)
	{ 
		_speed = speed;
		StartCoroutine(_fade(dir));
		return _speed;
	}
	
	IEnumerator load(string level)
	{
		yield return StartCoroutine(_fade(1));
		Application.LoadLevel(level);
	}
	
	IEnumerator _fade(int dir)
	{
		do 
		{
			// Alpha moves by dir*speed per second and is clamped; the loop stops at exactly 0 or
			// 1, so speed 1 takes about one second.
			_alpha += dir * _speed *Time.deltaTime;
			_alpha = Mathf.Clamp01(_alpha);


			loadingSprite.alpha = _alpha;
			yield return null;
		}while(_alpha!=0 && _alpha!=1);
	}
}
