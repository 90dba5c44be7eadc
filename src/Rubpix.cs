/*
 * Runs a sliding colour puzzle on a grid of colour indices, 3×3 by default. Start builds one
 * RubpixSquare per cell. Each square reports to dragStart and dragEnd. dragStart spawns temporary
 * copies of the dragged row or column on both sides, parented to the dragged square, so the strip
 * looks as if it wraps around. dragEnd works out how far the square moved and rotates that row or
 * column in board. It then snaps every square back to its grid position, destroys the copies and
 * compares board with target. The board is saved through saveState and restored in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class Rubpix : PuzzleBase
{
    public RubpixSquare squarePrefab;
    public Color[] colors = new Color[3];
    
    [HideInInspector]
    public RubpixSquare[,] squares;
    [HideInInspector]
    public int rows;
    [HideInInspector]
    public int cols;
    [HideInInspector]
    public float width;
    [HideInInspector]
    public float height;

    /// <summary>
    /// Each value is an index into colors, so it must lie between 0 and colors.Length−1.
    /// </summary>
    private int[,] board = new int[3, 3] {  {0,1,2},  
                                            {2,0,0},  
                                            {2,1,1}, };
    
                                        
    private int[,] target = new int[3, 3] { {1,1,2},  
                                            {1,2,0},  
                                            {2,0,0}, };
                                                
    private List<GameObject> tempObjects = new List<GameObject>();

    public override bool IsComplete
    {
        get
        {
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (board[i, j] != target[i, j])
                        return false;
                }
            }

            return true;
        }
    }


    void Start()
    {
        if(hasState("board"))
        {
            // A saved board replaces the default, and rows and cols are then taken from its
            // dimensions.
            board = getState<int[,]>("board");
        }
        
        width = squarePrefab.renderer.bounds.size.x;
        height = squarePrefab.renderer.bounds.size.y;
        rows = board.GetLength(0);
        cols = board.GetLength(1);

        squares = new RubpixSquare[rows, cols];
        for (int i = 0; i < rows; i++ )
        {
            for (int j = 0; j < cols; j++)
            {
                RubpixSquare go = GameObject.Instantiate(squarePrefab, new Vector3(i * height, j * width,
                    transform.position.z), Quaternion.identity) as RubpixSquare;
                go.transform.parent = transform;
                // Column j sits at x=(j−1)·width and row i at y=(rows−i−2)·height. With 3 rows,
                // row 0 is at +height and row 2 at −height, and column 1 is centred at x=0.
                go.transform.localPosition = new Vector3((j - 1) * width, (rows - i - 2) * height, transform.position.z);
                go.board = this;
                go.row = i;
                go.col = j;
                go.val = board[i, j];
                squares[i, j] = go;
            }
        }
    }

    public void dragStart(RubpixSquare square)
    {
        // restrictX means the dragged square's column is moving. In RubpixSquare, restrictX picks
        // squares[i,col].
        if (square.drag.restrictX)
        {
            for (int i = 0; i < rows; i++)
            {
                RubpixSquare go = GameObject.Instantiate(squarePrefab) as RubpixSquare;
                go.transform.parent = transform;
                // The first copy lands at y=(−i−2)·height and shows board[i,col], so below the
                // bottom row the column repeats from its top. With 3 rows, the copies sit at −2h,
                // −3h and −4h and show rows 0, 1 and 2.
                go.transform.localPosition = new Vector3((square.col - 1) * width, (rows - (rows + i) - 2) * height,
                    transform.position.z);
                // The copy is parented to the dragged square after it is placed in board space, so
                // it keeps that spot and moves with the drag.
                go.transform.parent = square.transform;
                go.board = this;
                go.val = board[i, square.col];
                tempObjects.Add(go.gameObject);

                go = GameObject.Instantiate(squarePrefab) as RubpixSquare;
                go.transform.parent = transform;
                // The second copy lands at y=(rows+i−1)·height and shows the rows from the bottom
                // up. With 3 rows, the copies sit at 2h, 3h and 4h and show rows 2, 1 and 0.
                go.transform.localPosition = new Vector3((square.col - 1) * width, (rows - (-1 - i) - 2) * height,
                    transform.position.z);
                go.transform.parent = square.transform;
                go.board = this;
                go.val = board[rows - i - 1, square.col];
                tempObjects.Add(go.gameObject);

            }
        }
        if (square.drag.restrictY)
        {
            // A row gets two full copies on each side. With 3 columns, the right side runs x=2w…7w
            // and shows columns 0,1,2,0,1,2, and the left side runs x=−2w…−7w and shows columns
            // 2,1,0,2,1,0.
            for (int i = 0; i < cols*2; i++)
            {
                RubpixSquare go = GameObject.Instantiate(squarePrefab) as RubpixSquare;
                go.transform.parent = transform;
                go.transform.localPosition = new Vector3((cols + i - 1) * width, (rows - square.row - 2) * height,
                    transform.position.z);
                go.transform.parent = square.transform;
                go.board = this;
                go.val = board[square.row, i % cols];
                tempObjects.Add(go.gameObject);

                go = GameObject.Instantiate(squarePrefab) as RubpixSquare;
                go.transform.parent = transform;
                go.transform.localPosition = new Vector3((-1 - i - 1) * width, (rows - square.row - 2) * height,
                    transform.position.z);
                go.transform.parent = square.transform;
                go.board = this;
                go.val = board[square.row, cols - i % cols - 1];
                tempObjects.Add(go.gameObject);

            }
        }
    }
    public void dragEnd(RubpixSquare square)
    {
        int[,] newBoard = new int[rows, cols];
        // Array.Copy treats the 2D array as flat, row-major storage, so copying rows·cols elements
        // duplicates the whole board.
        System.Array.Copy(board, newBoard, rows * cols);
        // This inverts the layout formula. For example, if the square in row 0 (at y=+h with 3
        // rows) is dropped at y=0, then newRow = 3−0−2 = 1.
        int newRow = rows - Mathf.RoundToInt(square.transform.localPosition.y / height) - 2;
        int newCol = Mathf.RoundToInt(square.transform.localPosition.x / width) + 1;
        // C# % keeps the sign, so a negative result is wrapped by adding it to the size. For
        // example, −1 % 3 = −1, which becomes 3−1 = 2.
        newRow = newRow % rows;
        newCol = newCol % cols;
        if (newRow < 0 || newRow >= rows)
        {
            newRow = rows - Mathf.Abs(newRow);
        }
        if (newCol < 0 || newCol >= cols)
        {
            newCol = cols - Mathf.Abs(newCol);
        }
        
        if (newCol != square.col )
        {
            int orig = square.col;
            int dest = newCol;
            // Rotates the whole row so that the dragged cell's value lands at newCol, and every
            // other cell keeps its offset from it cyclically.
            for (int i = 0; i < cols; i++)
            {
                newBoard[square.row, dest] = board[square.row, orig];
                orig = (orig + 1) % cols;
                dest = (dest + 1) % cols;
            }
        }
        if (newRow != square.row)
        {
            int origR = square.row;
            int destR = newRow;
            // Same rotation for the column. For example, moving row 0 to row 1 sends row 0 to 1,
            // row 1 to 2 and row 2 to 0.
            for (int i = 0; i < rows; i++)
            {
                newBoard[destR, square.col] = board[origR, square.col];
                origR = (origR + 1) % rows;
                destR = (destR + 1) % rows;
            }
        }

        board = newBoard;
        // The square objects never stay moved. They return to their home positions, and only their
        // values change to show the new board.
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < cols; j++)
            {
                squares[i, j].transform.localPosition = new Vector3((j - 1) * width, (rows - i - 2) * height,
                 transform.position.z);
                squares[i, j].val = board[i, j];
            }
        }

        // Removes every temporary wrap copy made by dragStart. DragEnd has already detached them
        // from the dragged square.
        while (tempObjects.Count > 0)
        {
            Destroy(tempObjects[0]);
            tempObjects.RemoveAt(0);
        }

        checkComplete();
    }

    public override void prepareToSave()
    {
        saveState("board", board);
    }

    /// <summary>
    /// Writes the board to the console, one row per line.
    /// </summary>
    void LogBoard()
    {
        string row = string.Empty;
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < cols; j++)
            {
                row += board[i, j] + ", ";
            }
            row += "\n";
        }
        Debug.Log(row);
    }
}
