/*
 * Hides coins in randomly chosen interactive objects by adding ThrowCoins components to them.
 * timeRoutine counts seconds and, once the count passes secondsPerSpawn, halts itself and spawns.
 * The timer restarts only after all spawned coins are collected, or right away if no objects
 * qualify. Each round lowers _currentProb, so later rounds tend to use fewer objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoinSpawner : Singleton<CoinSpawner> {
	public int coinsToCollect {
		get;
		private set;
	}

	public int collectedCoins {
		get;
		private set;
	}

	int _maxCoins = 8;
	int _minCoins = 2;
	int _secondsPerSpawn = 180;
	/// <summary>
	/// The upper bound for the value drawn in RandomRange: it starts at 2.0 and drops by 0.2 per
	/// round, down to 0.2.
	/// </summary>
	float _currentProb;
	float _deltaProb = 0.2f;
	float _maxProb = 2.0f;
	int _secondsSinceSpawn;

	protected override void Awake ()
	{
		base.Awake ();
		_maxCoins = Singleton<GameConfig>.instance.Get<int>("maxCoinsToSpawn", _maxCoins);
		_minCoins = Singleton<GameConfig>.instance.Get<int>("minCoinsToSpawn", _minCoins);
		_secondsPerSpawn = Singleton<GameConfig>.instance.Get<int>("secondsPerSpawn", _secondsPerSpawn);
		_currentProb = _maxProb;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Reset key: removes ThrowCoins components, zeroes both counters and restarts the timer.
		if(Input.GetKeyDown(KeyCode.R)) {
			var items = FindObjectsOfType<ThrowCoins>();
			foreach(var item in items) {
				Destroy(item);
			}
			coinsToCollect = 0;
			collectedCoins = 0;
			stop();
			start();
		}
	}

	IEnumerator timeRoutine() {
		while(true) {
			// Uses >, so with 180 the spawn happens on the 181st tick.
			if(_secondsSinceSpawn > _secondsPerSpawn) {
				_secondsSinceSpawn = 0;
				stop();
				spawn();
			}
			yield return new WaitForSeconds(1f);
			++_secondsSinceSpawn;
		}
	}

	public void start() {
		StartCoroutine("timeRoutine");
	}

	public void stop() {
		StopCoroutine("timeRoutine");
	}

	void spawn() {
		var objs = findInteractiveObjects();
		if(objs.Count > 0) {
			objs.Shuffle();
			int spawnCount = RandomRange(objs.Count);
			Debug.Log("count " + spawnCount);
			for(int i = 0; i < spawnCount; i++) {
				int coin = getCoin();
				spawnComponent(objs[i].gameObject, coin);
				Debug.Log("Obj " + objs[i].gameObject);
				coinsToCollect += coin;
			}
			_currentProb = Mathf.Max(_currentProb - _deltaProb, _deltaProb);
		} else {
			// No candidates: the timer restarts from zero and waits a full period again.
			start();
		}
	}

	/// <summary>
	/// Redraws until the value is at most _currentProb, giving a value between 0 and _currentProb;
	/// it is then scaled by max and clamped to 1..max. For example, with max 5: 1.3 gives 6,
	/// clamped to 5, and 0.1 gives 0, raised to 1.
	/// </summary>
	int RandomRange(int max) {
		float val = 0f;
		do {
			val = Random.Range(0, _maxProb);
		} while (val > _currentProb);

		Debug.Log("Value: " + val + ", Max: " + max);
		return Mathf.Clamp((int)(val * max), 1, max);
	}

	int getCoin() {
		// The int overload excludes its upper bound, so +1 lets _maxCoins be drawn, e.g. 2..8.
		return Random.Range(_minCoins, _maxCoins+1);
	}

	void spawnComponent(GameObject obj, int coins) {
		var comp = obj.AddComponent<ThrowCoins>();
		comp.coins = coins;
		comp.OneTime = true;
	}

	List<InteractiveObject> findInteractiveObjects() {
		List<InteractiveObject> visitedObjects = new List<InteractiveObject>();
		InteractiveObject[] objs = FindObjectsOfType<InteractiveObject>();
		foreach(var obj in objs) {
			// Only objects flagged addCoin that carry no InteractiveObjectLogic are candidates.
			if(obj.addCoin && obj.GetComponents<InteractiveObjectLogic>().Length == 0) {
				visitedObjects.Add(obj);
			}
		}
		return visitedObjects;
	}

	public void OnCoinCollected(AddCoin obj) {
		collectedCoins += obj.coins;
		// The next round starts only when the collected total equals the spawned total.
		if(collectedCoins == coinsToCollect) {
			coinsToCollect = 0;
			collectedCoins = 0;
			start();
		}
	}
}
