/*
 * Shows this object's sprite only while the two lamps' latest colour numbers are firstColor and
 * secondColor, in either order. Each lamp's apply event records its colour and runs the check
 * again.
 */
using UnityEngine;


public class LampDigitPuzzle : MonoBehaviour
{
    
    public ChangeColorOnApply firstLamp;
    public ChangeColorOnApply secondLamp;

    public int firstColor;
    public int secondColor;

    /// <summary>
    /// Slot 0 holds the first lamp's colour and slot 1 the second's; each stays 0 until its lamp
    /// fires.
    /// </summary>
    private int[] result = new int[2];
 
	// Use this for initialization
	void Start () {
        
        firstLamp.OnApply += OnFirstLamp;
        secondLamp.OnApply += OnSecondLamp;
	
	}

    private void OnSecondLamp(InteractiveObjectLogic obj)
    {
        result[1] = (obj as ChangeColorOnApply).colorNumber;
        check();
    }

    private void OnFirstLamp(InteractiveObjectLogic obj)
    {
        result[0] = (obj as ChangeColorOnApply).colorNumber;
        check();
    }

    void check()
    {
        if ((result[0] == firstColor && result[1] == secondColor) || (result[1] == firstColor && result[0] == secondColor))
        {
            GetComponent<SpriteRenderer>().enabled = true;
        }
        else
        {
            GetComponent<SpriteRenderer>().enabled = false;
        }
    }
	
	// Update is called once per frame
	void Update () {
	}
}
