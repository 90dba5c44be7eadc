/*
 * A tappable cell whose state is shown as one character of symbols or one entry of colors. Awake
 * finds the optional "txt" and "rend" children, then applies the inspector type and state. A tap
 * makes the cell the static current and runs every OnTouch delegate, which can read current and
 * set a state below getStateCount.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchCell : MonoBehaviour {
	
	public enum CellType
	{
		Text,
		Color
	}

	public static TouchCell current;

	public int state;
	public CellType cellType;
	public string symbols;
	public Color[] colors;
	public List<EventDelegate> OnTouch;
	
	private TextMesh text;
	private SpriteRenderer rend;
	
	// Use this for initialization
	void Awake () {

		if(transform.FindChild("txt"))
			text = transform.FindChild("txt").GetComponent<TextMesh>();

		if(transform.FindChild("rend"))
			rend = transform.FindChild("rend").GetComponent<SpriteRenderer>();

		setType(cellType);
		setState(state);
	}

	void OnMouseDown()
	{
		current = this;
		foreach(EventDelegate dele in OnTouch){
			if(dele != null)
				dele.Execute();
		}
	}

	public void setType(CellType type)
	{
		cellType = type;
		// Leaving Text mode blanks the label so an old symbol isn't left over a color cell.
		if(text != null && cellType != CellType.Text)
		{
			text.text = string.Empty;
		}
	}
	
	public void setState(int state)
	{
		this.state = state;
		switch(cellType){
			case CellType.Text:
				//String to char array
				text.text = symbols[state].ToString();
			break;
		case CellType.Color:
			rend.color = colors[state];
			break;
		}
	}

	public int getStateCount()
	{
		switch(cellType){
		case CellType.Text:
			return symbols.Length;
		case CellType.Color:
			return colors.Length;
		}
		return 0;
	}
}
