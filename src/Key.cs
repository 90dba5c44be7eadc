using UnityEngine;

public class Key : MonoBehaviour {

	public Transform finish;
	public UnblockPuzzle puzzle;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // A squared distance under 1 means the key is within one unit of the finish; it fires on
        // every frame it stays there.
        if (Vector3.SqrMagnitude(transform.position - finish.position) < 1f)
        {
        	
			puzzle.keyReachFinish();

        }
	}
}
