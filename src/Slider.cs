using UnityEngine;


public class Slider : MonoBehaviour 
{
    public ChemicalPuzzle puzzle;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Rechecks the chemical puzzle each time a drag finishes.
    /// </summary>
    void OnDragEnd()
    {
        puzzle.checkForComplete();       
    }
}
