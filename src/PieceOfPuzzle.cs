/*
 * A clickable tile of a ColorPuzzle. Setting color tints its SpriteRenderer and caches the value,
 * and a mouse click forwards the piece to puzzle.onPieceClicked.
 */
using UnityEngine;
using DG.Tweening;

public class PieceOfPuzzle : MonoBehaviour
{
    public string type;
    public int index;
    public ColorPuzzle puzzle;
    private Color _color;

    public Color color
    {
        get
        {
            return _color;
        }
        set
        {
            GetComponent<SpriteRenderer>().color = value;
            _color = value;
        }
    }

    void Awake()
    {
    }


    void Update()
    {
    }

    public void OnMouseDown()
    {
        puzzle.onPieceClicked(this);
    }
}
