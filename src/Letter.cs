/*
 * Letter puzzle completed by dropping a flashlight on dragArea. The apply event sets
 * flashLightAdded, swaps the child "Sprite" to ultraLetter, and checks completion. The flag is the
 * entire save data, and init applies the sprite again when it was true.
 */
using UnityEngine;

public class Letter : PuzzleBase
{
    public Sprite ultraLetter;

    public DestroyOnApply dragArea;
    public bool flashLightAdded;

    public override bool IsComplete
    {
        get
        {
            return flashLightAdded;
        }
    }

    void Start()
    {
        dragArea.OnApply += OnFlashLightDragged;
    }

    private void OnFlashLightDragged(InteractiveObjectLogic obj)
    {
        flashLightAdded = true;
        transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = ultraLetter;
        checkComplete();
    }

    public override void init(object data)
    {
        if (data == null)
        {
            return;
        }

        flashLightAdded = (bool)data;
        if (flashLightAdded)
        {
            transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = ultraLetter;
        }

    }

    public override object getData()
    {
        return flashLightAdded;
    }
}
