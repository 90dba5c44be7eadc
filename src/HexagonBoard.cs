using UnityEngine;

/// <summary>
/// Board of hexagon tiles stored in a rows by columns grid; the puzzle is solved when every pair of
/// touching edges between neighbouring tiles carries the same value.
/// </summary>
public class HexagonBoard : PuzzleBase {

    

    public static HexagonBoard instance { get; private set; }
    public Transform nodeRoot;

    /// <summary>
    /// Indexed [row, column]; empty cells stay null and are skipped by the save, win check and
    /// colour update.
    /// </summary>
    public Node[,] items;
    public NodeInfo[,] numberData;

    public Color redOn;
    public Color redOff;
    public Color greenOn;
    public Color greenOff;
    public Color blueOn;
    public Color blueOff;
    public Color yellowOn;
    public Color yellowOff;


    public int rowsCount = 13;
    public int columsCount = 7;
    public bool firstTime = true;

    private void Awake()
    {
        instance = this;
        items = new Node[rowsCount, columsCount];

    }

    private void Update()
    {
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.C))
        {
            puzzleComplete();
        }
#endif
        
    }
    public override bool IsComplete
    {
        get
        {
            return Check() ;
        }
    }
    /// <summary>
    /// With no saved data the board keeps firstTime true and Start lays tiles out from their object
    /// names instead of from the saved grid.
    /// </summary>
    public override void init(object data)
    {

        if (data == null)
        {
            return;
        }

        numberData = (NodeInfo[,])data;
        firstTime = false;
    }

    /// <summary>
    /// Stores each cell's tile names, edge values and which edge sprites are lit; null cells become
    /// a NodeInfo with a null objName, which Start treats as empty.
    /// </summary>
    public override object getData()
    {
        NodeInfo[,] savedData = new NodeInfo[rowsCount, columsCount];
        for (int i = 0; i < rowsCount; i++)
        {
            for (int j = 0; j < columsCount; j++)
            {
                savedData[i, j] = new NodeInfo();

                if (items[i, j] != null)
                {
                    savedData[i, j].objName = items[i, j].objName;
                    savedData[i, j].parrentName = items[i, j].parrentName;
                    savedData[i, j].edges = items[i, j].edges;
                    foreach (Transform child in items[i, j].obj)
                    {
                        // A sprite counts as lit only when its colour exactly equals one of the
                        // four "on" colours, so changing those colours between save and load loses
                        // the lit state.
                        if (child.gameObject.GetComponent<SpriteRenderer>().color == redOn || child.gameObject.GetComponent<SpriteRenderer>().color == greenOn || child.gameObject.GetComponent<SpriteRenderer>().color == blueOn || child.gameObject.GetComponent<SpriteRenderer>().color == yellowOn)
                        {
                            
                            // Edge sprites must be named by their edge index 0 to 5, since the
                            // name is parsed as the slot index.
                            savedData[i, j].isColorOn[int.Parse(child.name)] = true;                           
                        }
                        else
                        {
                            savedData[i, j].isColorOn[int.Parse(child.name)] = false;
                        }
                    }
                }
                
            }
        }

        return savedData;
    }

    // Use this for initialization
    void Start()
    {
        float y = 0;
        float x = 0;
        int rowIndex = 0;
        int columnIndex = 0;
        // Tiles are laid out relative to the centre of the Bounds collider, so its size sets the
        // board's origin.
        Vector3 bSize = transform.FindChild("Bounds").collider2D.bounds.size;

        foreach (Transform parrent in nodeRoot)
        {
            foreach (Transform child in parrent)
            {

                if (firstTime)
                {
                    // On first layout the row comes from characters 1 and 2 of the parent's name
                    // and the column from character 1 of the tile's name; row r sits at -r*0.45 +
                    // height/2 - 0.45, e.g. row 2 on a 6 high board gives 1.65.
                    y = (-int.Parse(child.transform.parent.gameObject.name.Substring(1, 2).ToString())) * 0.45f + bSize.y / 2 - 0.45f;
                    char c = child.gameObject.name[1];
                    // Columns are 0.85 apart with a half-column 0.425 inset, so column 0 on a 7
                    // wide board sits at 0.425 - 3.5 = -3.075.
                    x = int.Parse(c.ToString()) * 0.85f - bSize.x / 2 + 0.425f;
                }
                else
                {
                    for (int i = 0; i < rowsCount; i++)
                    {
                        for (int j = 0; j < columsCount; j++)
                        {
                            if (numberData[i, j].objName != null)
                            {
                                if (child.gameObject.name == numberData[i, j].objName && child.transform.parent.name == numberData[i, j].parrentName)
                                {
                                    y = (-i) * 0.45f + bSize.y / 2 - 0.45f;
                                    x = j * 0.85f - bSize.x / 2 + 0.425f;
                                    rowIndex = i;
                                    columnIndex = j;
                                    // This break leaves only the inner column loop; the row loop
                                    // keeps scanning, which is harmless while each name and parent
                                    // pair appears once.
                                    break;
                                }

                            }
                        }
                    }
                }

                // z of -1 keeps tiles in front of the board; edge sprites below go to -4 so they
                // draw over their tile.
                child.transform.position = transform.position + new Vector3(x, y, -1);
                foreach (Transform grandChild in child)
                {
                    if (!firstTime)
                    {
                        if (numberData[rowIndex, columnIndex].objName != null)
                        {
                            // Edge value 0 means no colour, so the sprite keeps its prefab colour.
                            if (numberData[rowIndex, columnIndex].edges[int.Parse(grandChild.name)] != 0)
                            {
                                if (numberData[rowIndex, columnIndex].isColorOn[int.Parse(grandChild.name)] == true)
                                {
                                    grandChild.gameObject.GetComponent<SpriteRenderer>().color = ColorOn(numberData[rowIndex, columnIndex].edges[int.Parse(grandChild.name)]);
                                }
                                else
                                {
                                    grandChild.gameObject.GetComponent<SpriteRenderer>().color = ColorOff(numberData[rowIndex, columnIndex].edges[int.Parse(grandChild.name)]);
                                }
                            }
                        }
                        
                    }

                    Vector2 moveVect = new Vector2();
                    // Offsets place each edge sprite on one of the six sides, clockwise from the
                    // top: 0 top, 1 upper right, 2 lower right, 3 bottom, 4 lower left, 5 upper
                    // left.
                    switch (int.Parse(grandChild.name))
                    {
                        case 0:
                            moveVect = new Vector2(0f, 0.3f);
                            break;
                        case 1:
                            moveVect = new Vector2(0.29f, 0.147f);
                            break;
                        case 2:
                            moveVect = new Vector2(0.29f, -0.147f);
                            break;
                        case 3:
                            moveVect = new Vector2(0f, -0.3f);
                            break;
                        case 4:
                            moveVect = new Vector2(-0.29f, -0.147f);
                            break;
                        case 5:
                            moveVect = new Vector2(-0.29f, 0.147f);
                            break;
                        default:
                            Debug.Log("Default case");
                            break;
                    }

                    grandChild.transform.position = new Vector3(child.transform.position.x + moveVect.x, child.transform.position.y + moveVect.y, -4f);
                }
            }
        }
    }

    public void OnItemDragEnd()
    {
        checkComplete();
    }


     /// <summary>
     /// Neighbour k of cell (i, j) is (i + firstAdd[k], j + secondAdd[k]): cells straight above and
     /// below are two rows away, diagonal ones are one row and one column away. Edge k must match
     /// that neighbour's opposite edge, switchEdge[k] = (k + 3) mod 6.
     /// </summary>
     public bool Check()
    {
        bool isWin = true;
        int[] firstAdd = new int[] { -2, -1, 1, 2, 1, -1 };
        int[] secondAdd = new int[] { 0, 1, 1, 0, -1, -1 };
        int[] switchEdge = new int[] { 3, 4, 5, 0, 1, 2 };

        for (int i = 0; i < rowsCount; i++)
        {
            for (int j = 0; j < columsCount; j++)
            {

                if (items[i, j] != null)
                {
                    for (int k = 0; k < secondAdd.Length; k++)
                    {

                        // Out-of-range and empty neighbours are ignored, so edges on the board's
                        // border never block the win.
                        if ((i + firstAdd[k]) < rowsCount && (j + secondAdd[k]) < columsCount && (i + firstAdd[k]) >= 0  && (j + secondAdd[k]) >= 0 && items[i + firstAdd[k], j + secondAdd[k]] != null && items[i, j].edges[k] != items[i + firstAdd[k], j + secondAdd[k]].edges[switchEdge[k]])
                        {
                            isWin = false;
                        }
                    }
                }

            }
        }

        return isWin;
    }

    /// <summary>
    /// Edge values 1 to 4 map to red, green, yellow, blue; any other value returns a default Color
    /// of all zeros.
    /// </summary>
    Color ColorOn(int edgeValue)
    {
        Color newColor = new Color();

        switch (edgeValue)
        {
            case 1:
                newColor = redOn;
                break;
            case 2:
                newColor = greenOn;
                break;
            case 3:
                newColor = yellowOn;
                break;
            case 4:
                newColor = blueOn;
                break;
            default:
                break;
        }
        return newColor;
    }

    Color ColorOff(int edgeValue)
    {
        Color newColor = new Color();

        switch (edgeValue)
        {
            case 1:
                newColor = redOff;
                break;
            case 2:
                newColor = greenOff;
                break;
            case 3:
                newColor = yellowOff;
                break;
            case 4:
                newColor = blueOff;
                break;
            default:
                break;
        }
        return newColor;
    }

    /// <summary>
    /// Recolours the tile at (i, j) and its neighbours: a matching non-zero edge pair lights both
    /// sides, any other pair dims both.
    /// </summary>
    public void CheckColor(int i, int j)
    {
        int[] firstAdd = new int[] { -2, -1, 1, 2, 1, -1 };
        int[] secondAdd = new int[] { 0, 1, 1, 0, -1, -1 };
        int[] switchEdge = new int[] { 3, 4, 5, 0, 1, 2 };

       if (items[i, j] != null)
        {
            for (int k = 0; k < secondAdd.Length; k++)
            {

                // first and last row edges
                if (i == 0 || i == 1 || i == (rowsCount - 1) || i == (rowsCount - 2))
                {
                    if (items[i, j].edges[k] != 0)
                    {
                        foreach (Transform child in items[i, j].obj)
                        {
                            if (child.gameObject.name == k.ToString())
                            {
                                child.gameObject.GetComponent<SpriteRenderer>().color = ColorOff(items[i, j].edges[k]);
                            }
                        }
                    }
                }

                // For tiles in the two top or bottom rows, edges are dimmed first; a matching
                // neighbour found below still lights them again.
                if ((i + firstAdd[k]) < rowsCount && (j + secondAdd[k]) < columsCount && (i + firstAdd[k]) >= 0 && (j + secondAdd[k]) >= 0)
                {
                    if (items[i + firstAdd[k], j + secondAdd[k]] != null && items[i, j].edges[k] != 0 && items[i, j].edges[k] == items[i + firstAdd[k], j + secondAdd[k]].edges[switchEdge[k]])
                    {
                        foreach (Transform child in items[i, j].obj)
                        {
                            if (child.gameObject.name == k.ToString())
                            {
                                child.gameObject.GetComponent<SpriteRenderer>().color = ColorOn(items[i, j].edges[k]);
                            }
                        }

                        foreach (Transform child in items[i + firstAdd[k], j + secondAdd[k]].obj)
                        {
                            if (child.gameObject.name == switchEdge[k].ToString())
                            {
                                child.gameObject.GetComponent<SpriteRenderer>().color = ColorOn(items[i, j].edges[k]);
                            }
                        }
                    }
                    else
                    {
                        if (items[i, j].edges[k] != 0)
                        {
                            foreach (Transform child in items[i, j].obj)
                            {
                                if (child.gameObject.name == k.ToString())
                                {
                                    child.gameObject.GetComponent<SpriteRenderer>().color = ColorOff(items[i, j].edges[k]);
                                }
                            }
                        }

                        if (items[i + firstAdd[k], j + secondAdd[k]] != null)
                        {
                            if (items[i + firstAdd[k], j + secondAdd[k]].edges[switchEdge[k]] != 0)
                            {
                                foreach (Transform child in items[i + firstAdd[k], j + secondAdd[k]].obj)
                                {
                                    if (child.gameObject.name == switchEdge[k].ToString())
                                    {
                                        child.gameObject.GetComponent<SpriteRenderer>().color = ColorOff(items[i + firstAdd[k], j + secondAdd[k]].edges[switchEdge[k]]);
                                    }
                                }
                            }
                        }



                    }
                }
            }
        }
    }

}
