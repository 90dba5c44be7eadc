/*
 * A clickable digit wheel. Each click advances index through allowedValues, shows that character,
 * plays a sound and raises OnNumberChange.
 */
using UnityEngine;

public class TouchNumber : MonoBehaviour {

	public event System.Action<TouchNumber> OnNumberChange;
	public TextMesh textMesh;
    public int index;
    public string allowedValues;
    public char value { get; private set; }
    public bool lastCharIsDefault;
    
	// Use this for initialization
	void Awake () {

	}
	void Start () {
		if(lastCharIsDefault) {
			// With lastCharIsDefault set, the wheel starts on the last character.
			index = allowedValues.Length - 1;
			value = allowedValues[index];
			textMesh.text = value + "";
		}
		
		
		renderer.sortingLayerName = "UI";
		value = allowedValues[index];
		textMesh.text = value + "";
	}

	void OnMouseDown () {
        // Wraps around: with "0123-" and index 4, a click gives index 0 and shows '0'.
        setIndex(++index % allowedValues.Length, true);
        Singleton<AudioManager>.instance.playSound("SafeSymbolChange", 1f);
	}
	
	public void setIndex(int index, bool callEvent = true) {
		this.index = index;
        value = allowedValues[index];
        textMesh.text = value + "";

        // Leaving the default drops the last character for good, so "0123-" becomes "0123" and
        // later clicks never return to it.
        if(lastCharIsDefault && index != allowedValues.Length - 1) {
            allowedValues = allowedValues.Substring(0, allowedValues.Length - 1);
            lastCharIsDefault = false;
            
        }
		
		// TelescopePuzzle.init passes false so that a restored value raises no event.
		if (!callEvent) return;
		if (OnNumberChange != null)
		{
			OnNumberChange(this);
		}
	}
}
