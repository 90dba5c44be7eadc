/*
 * A grid cell that shows its colour through the val setter and links Drag events to Rubpix. When a
 * drag is restricted to one axis, it asks the board for wrap copies and parents its whole row or
 * column under itself, so the strip moves as one. When the drag ends, it detaches all children
 * back to the board and lets the board apply the shift.
 */
using UnityEngine;

public class RubpixSquare : MonoBehaviour 
{
    public Drag drag;    
    public Rubpix board;
    public int row;
    public int col;

    private int _val;

    public int val
    {
        get
        {
            return _val;
        }
        set
        {
            // board must be assigned before val is set, because the setter reads board.colors.
            // Rubpix.Start assigns board first.
            _val = value;            
            (renderer as SpriteRenderer).color = board.colors[_val];            
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        drag.OnDragEnd += DragEnd;
    }

    void OnDisable()
    {
        drag.OnDragEnd -= DragEnd;
    }

    void OnDragRestricted()
    {       
            board.dragStart(this);
            // restrictX means the column moves, read along dimension 0. Otherwise the row moves,
            // read along dimension 1.
            for (int i = 0; i < board.squares.GetLength(drag.restrictX ? 0 : 1); i++)
            {
                (drag.restrictX ? board.squares[i, col] : board.squares[row, i]).transform.parent = transform;
            }
        
    }

    void DragEnd(Drag drag)
    {
        // Detaches both the moved squares and the temporary copies, so Rubpix.dragEnd can snap the
        // squares back and destroy the copies.
        while (transform.childCount > 0)
        {
            transform.GetChild(0).parent = board.transform;            
        }
        
        board.dragEnd(this); 
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
