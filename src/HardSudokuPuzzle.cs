/*
 * Six-by-six number puzzle in which cells sharing a negative group id in initialBoard are kept at
 * the same value and positive entries are given digits. createBoard, run from the editor context
 * menu, builds the button grid and tags each button with its row, column and group. init maps the
 * flat buttonsList into the 2D buttons and board arrays and subscribes to number changes; Start
 * then restores a saved board. Completion requires that no row and no column repeat a value.
 */
using UnityEngine;
using System.Collections.Generic;

public class HardSudokuPuzzle : PuzzleBase {

	public Transform boardContainer;
    public TouchNumber btnPrefab;

    public TouchNumber[,] buttons;
    public List<TouchNumber> buttonsList;

    private float width;

    [SerializeField]
    private int[,] board;
    //the height of board
    private int rows = 6;
    //the width of board
    private int cols = 6;
    /// <summary>
    /// Positive values are given digits, 0 marks a cell on its own, and each negative value names a
    /// group of cells changed together; for example, -5 covers (2,1), (3,3) and (5,2).
    /// </summary>
    private readonly int[,] initialBoard = new int[,] {{-1, 0, 5, -2, 0, 4}, 
                                                       {0, -3, -1, 0, 0, -2}, 
                                                       {-4, -5, -3,  1, -2, -9}, 
                                                       {-6, -4, 2, -5, -9, -7}, 
                                                       {0, 0, -6, -7, 0, -8}, 
                                                       {6, 0, -5, 3, -8, 0}};
                                                
    public override void init(object data) {
        base.init(data);
        buttons = new TouchNumber[rows, cols];
        board = new int[rows, cols];
        for (int i = 0; i < buttonsList.Count; i++) {
            // buttonsList is in row-major order, so i = 7 lands at row 1, column 1. board stores
            // each value as index + 1.
            buttons[i / cols, i % cols] = buttonsList[i];
            board[i / cols, i % cols] = buttonsList[i].index + 1;
        }
        for (int i = 0; i < rows; i++) {
            for (int j = 0; j < cols; j++) {
                buttons[i, j].OnNumberChange += onNumberChange;
            }
        }
    }

    void Awake() {
    }
    
    void Start()  {
        if (hasState("board")) {
            board = getState<int[,]>("board");
            for (int i = 0; i < rows; i++) {
                for (int j = 0; j < cols; j++) {
                    // The saved board holds index + 1, so 1 is subtracted to restore each button's
                    // index.
                    buttons[i, j].setIndex(board[i, j]-1, false);
                }
            }
        }
    }

    [ContextMenu("Create")]
    private void createBoard() {
        while (boardContainer.childCount > 0) {
            DestroyImmediate(boardContainer.GetChild(0).gameObject);
        }
        // Cell spacing equals the prefab's box collider width, so buttons sit edge to edge, with
        // columns running right and rows running down.
        width = (btnPrefab.collider2D as BoxCollider2D).size.x;
        buttonsList.Clear();
        for (int i = 0; i < rows; i++) {
            for (int j = 0; j < cols; j++) {
                TouchNumber clone = Instantiate(btnPrefab) as TouchNumber;
                clone.name = "btn" + i + j;
                clone.transform.parent = boardContainer;
                clone.transform.localPosition = new Vector3(j * width, -i * width);

                clone.GetComponent<Data>().Set("row", i);
                clone.GetComponent<Data>().Set("col", j);
                clone.GetComponent<Data>().Set("group", initialBoard[i, j]);

                buttonsList.Add(clone);

                // Given cells receive their fixed index and have both collider and renderer
                // disabled.
                if (initialBoard[i, j] > 0) {
                    clone.index = initialBoard[i, j] - 1;
                    clone.collider2D.enabled = false;
                    clone.renderer.enabled = false;
                }
            }
        }
    }

    private void onNumberChange(TouchNumber number) {
        int row = number.GetComponent<Data>().GetItem<int>("row");
        int col = number.GetComponent<Data>().GetItem<int>("col");

        int group = number.GetComponent<Data>().GetItem<int>("group");

        board[row,col] = number.index + 1;

        // A change to a grouped cell copies the same index to every cell of that group, so editing
        // one -5 cell sets all three.
        if (group < 0) {
            for (int i = 0; i < rows; i++) {
                for (int j = 0; j < cols; j++) {
                    if (initialBoard[i, j] == group) {
                        buttons[i, j].setIndex(number.index, false);
                        board[i, j] = number.index + 1;
                    }
                }
            }
        }

        checkComplete();
    }

    public override void prepareToSave() {
        saveState("board", board);
    }

	public override bool IsComplete {
		get {
            // Each row, and then each column, gets a fresh array of seen flags for indices 0 to 5,
            // and a repeated index returns false at once.
            bool[] vals = new bool[6];

            for (int i = 0; i < rows; i++) {
                vals = new bool[6];
                for (int j = 0; j < cols; j++) {
                    if (!vals[buttons[i,j].index]) {
                        vals[buttons[i,j].index] = true;
                    } else {
                        return false;
                    }
                }
            }
            for (int j = 0; j < cols; j++) {
                vals = new bool[6];
                for (int i = 0; i < rows; i++) {
                    if (!vals[buttons[i, j].index]) {
                        vals[buttons[i, j].index] = true;
                    } else {
                        return false;
                    }
                }
            }

            return true;
        }
	}
}
