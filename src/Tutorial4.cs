/*
 * Runs a guided tutorial around a music box puzzle as a state machine. Assigning currentState
 * updates the speech bubble, the girl window, the pointer animations, and which colliders and
 * buttons are active. Game callbacks drive the transitions: picking up the box or handle, zooming
 * or closing zoomed objects, the hint button and purchase popup, the key drag area, and the puzzle
 * finishing. Start resets the puzzle's first hint to unbought and, a second later, subscribes to
 * the task popup, whose closing starts the tutorial at FindBox. A looping hand tween shows where
 * to drag while canMove is true.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class Tutorial4 : MonoBehaviour
{
    public enum states
    {
        FindBox,
        ZoomBox1,
        CloseZoomed,
        OpenHint,
        BuyHint,
        FindHandle,
        ZoomBox2,
        PlaceHandle,
        OpenBox,
        Done
    }
    private states _currentState;
    /// <summary>
    /// The setter applies the state's visuals every time it is assigned, even with an unchanged
    /// value, so assigning again re-enters a state.
    /// </summary>
    public states currentState
    {
        get
        {
            return _currentState;
        }
        set
        {
            _currentState = value;
            switch (value)
            {
                case states.FindBox:
                    bubble.showTextNow(Localization.Get("Tutorial4_begin"), 100000);
                    // FindBox raises the box's sorting order and enables its collider so it can be
                    // picked up, with the touch animation placed over it.
                    musicBox.renderer.sortingOrder = activeOrder;
                    musicBox.collider2D.enabled = true;
                    touchAnim.SetActive(true);
                    touchAnim.transform.position = musicBox.transform.position;
                    break;
                case states.ZoomBox1:
                    GA.API.Design.NewEvent("Tutorial:Tutorial4:01");
                    bubble.showTextNow(Localization.Get("Tutorial4_01"), 100000);
                    Inventory.instance.getItemById("musicbox").collider.enabled = false;

                    touchAnim.SetActive(false);
                    guiTouchAnim.SetActive(true);
                    // Once the box is in the inventory, the GUI pointer moves over its inventory
                    // slot to prompt zooming it.
                    guiTouchAnim.transform.position = Inventory.instance.getItemById("musicbox").transform.position;
                    Inventory.instance.getItemById("musicbox").collider.enabled = true;
                    break;
                case states.CloseZoomed:
                    // CloseZoomed points at the close-zoom button and clears canMove, which stops
                    // the hand loop.
                    hudController.closeZoomedBtn.isEnabled = true;
                    guiTouchAnim.SetActive(true);
                    guiTouchAnim.transform.position = hudController.closeZoomedBtn.transform.position;
                    canMove = false;
                    hand.SetActive(false);
                    break;
                case states.OpenHint:
                    GA.API.Design.NewEvent("Tutorial:Tutorial4:02");
                    girlWindow.SetActive(true);
                    label = girlWindow.GetComponentInChildren<UILabel>();
                    label.text = Localization.Get("Tutorial4_02");
                    label.GetComponent<TweenScale>().ResetToBeginning();
                    label.GetComponent<TweenScale>().PlayForward();
                    bubble.showTextNow(Localization.Get("Tutorial4_02"), 100000);
                    Inventory.instance.getItemById("musicbox").collider.enabled = false;
                    touchAnim.SetActive(false);
                    guiTouchAnim.SetActive(true);
                    guiTouchAnim.transform.position = hudController.hintBtn.transform.position;
                    hudController.closeZoomedBtn.isEnabled = false;
                    // OpenHint subscribes onHintBtnClicked to the hint button, and that handler
                    // advances to BuyHint.
                    hudController.hintBtn.GetComponent<HintButton>().onClick += onHintBtnClicked;
                    break;
                case states.BuyHint:
                    girlWindow.SetActive(false);
                    // After the first hint round canShowHInts is false, so BuyHint only hides the
                    // hand and locks the popup's close button instead of guiding another purchase.
                    if (!canShowHInts)
                    {
                        CoolestTween.stopTweens(hand.transform);
                        hand.SetActive(false);
                        hudController.hintBtn.GetComponent<HintButton>().puzzleHintPopup.transform.FindChild("closeBtn").GetComponent<UIButton>().isEnabled = false;
                        break;
                    }
                    Vector3 buyAreaPos = hudController.hintBtn.GetComponent<HintButton>().puzzleHintPopup.transform.FindChild("0").position;
                    hudController.hintBtn.GetComponent<HintButton>().puzzleHintPopup.transform.FindChild("closeBtn").GetComponent<UIButton>().isEnabled = false;
                    // Clicking the popup child named "0" calls onShowHintBtnClicked, which moves
                    // the pointer on to the buy button.
                    hudController.hintBtn.GetComponent<HintButton>().puzzleHintPopup.transform.FindChild("0").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "onShowHintBtnClicked"));
                    guiTouchAnim.transform.position = buyAreaPos;
                    break;;
                case states.FindHandle:
                    GA.API.Design.NewEvent("Tutorial:Tutorial4:07");
                    bubble.showTextNow(Localization.Get("Tutorial4_03"), 100000);
                    guiTouchAnim.SetActive(false);
                    touchAnim.SetActive(true);
                    Inventory.instance.getItemById("musicbox").collider.enabled = false;
                    // FindHandle draws the handle at the active sorting order and makes it
                    // clickable, while the box in the inventory stays disabled.
                    handle.renderer.sortingOrder = activeOrder;
                    handle.collider2D.enabled = true;
                    touchAnim.transform.position = handle.transform.position;
                    break;
                case states.ZoomBox2:
                    GA.API.Design.NewEvent("Tutorial:Tutorial4:08");
                    bubble.showTextNow(Localization.Get("Tutorial4_04"), 100000);
                    Inventory.instance.getItemById("musicbox").collider.enabled = false;
                    touchAnim.SetActive(false);
                    guiTouchAnim.SetActive(true);
                    // ZoomBox2 clears canMove so the hand stops looping while the player zooms the
                    // box again.
                    canMove = false;
                    guiTouchAnim.transform.position = Inventory.instance.getItemById("musicbox").transform.position;
                    Inventory.instance.getItemById("musicbox").collider.enabled = true;
                    break;
                case states.PlaceHandle:
                    Inventory.instance.getItemById("musicbox").collider.enabled = false;
                    GA.API.Design.NewEvent("Tutorial:Tutorial4:09");
                    bubble.showTextNow(Localization.Get("Tutorial4_05"), 100000);
                    girlWindow.SetActive(true);
                    label = girlWindow.GetComponentInChildren<UILabel>();
                    label.text = Localization.Get("Tutorial4_05");
                    label.GetComponent<TweenScale>().ResetToBeginning();
                    label.GetComponent<TweenScale>().PlayForward();
                    guiTouchAnim.SetActive(false);
                    canMove = true;
                    hudController.closeZoomedBtn.isEnabled = false;
                    // PlaceHandle animates the hand from the key item in the inventory to the
                    // puzzle's "Key" point, converted from world to GUI coordinates.
                    start = Inventory.instance.getItemById("musicboxkey").transform.position;
                    target = Utils.MainToGui(puzzle.transform.FindChild("Key").position);
                    Invoke("moveHand", 0.5f);
                    break;
                case states.OpenBox:
                    Inventory.instance.getItemById("musicbox").collider.enabled = false;
                    GA.API.Design.NewEvent("Tutorial:Tutorial4:10");
                    girlWindow.SetActive(true);
                    label = girlWindow.GetComponentInChildren<UILabel>();
                    label.text = Localization.Get("Tutorial4_06");
                    label.GetComponent<TweenScale>().ResetToBeginning();
                    label.GetComponent<TweenScale>().PlayForward();
                    canMove = true;
                    hudController.closeZoomedBtn.isEnabled = false;
                    // OpenBox animates the hand from the placed key to the puzzle's "To" point,
                    // again in GUI coordinates.
                    start = Utils.MainToGui(puzzle.transform.FindChild("Key").position);
                    target = Utils.MainToGui(puzzle.transform.FindChild("To").position);

                    Invoke("moveHand", 0.5f);
                    break;
                case states.Done:
                    girlWindow.SetActive(false);
                    GA.API.Design.NewEvent("Tutorial:Tutorial4:end");
                    bubble.showTextNow(Localization.Get("Tutorial4_end"), 100000);
                    // Done clears canMove, so any running hand loop ends at its next completion
                    // callback.
                    canMove = false;
                    hand.SetActive(false);
                    break;
            }
        }
    }

    public GameObject musicBox;
    public GameObject handle;
    public GameObject hand;
    public GameObject touchAnim;
    public GameObject guiTouchAnim;
    public GameObject girlWinPref;
    public GameObject checkListPref;

    public int activeOrder;
    /// <summary>
    /// Records whether the hand was visible when the pause menu opened, so unpausing can restore
    /// it.
    /// </summary>
    private bool handBeforePouse;

    HudController hudController;

    /// <summary>
    /// This flag gates moveHand and the tween callback; clearing it stops the hand loop.
    /// </summary>
    private bool canMove = true;
    /// <summary>
    /// True until the first hint purchase flow ends; after that, closing the hint menu routes back
    /// to the puzzle instead.
    /// </summary>
    private bool canShowHInts = true;

    IEnumerator Start()
    {
        hudController = GameObject.FindObjectOfType<HudController>();
        LevelHintsData lhd = LevelHintsData.GetDataForCurrentLevel();
        // Expects the current level's hint data to contain an entry with puzzleID "musicbox".
        PuzzleHintData phd = lhd.puzzleHints.Find(
            delegate(PuzzleHintData puzzleHint)
            {
                return puzzleHint.puzzleID == "musicbox";
            }
        );

        // Marks the first hint as unbought and saves it, so the purchase step can be walked
        // through on every run.
        phd.hints[0].bought = false;

        lhd.save();
        // The popup subscription and bubble lookup only happen after this wait, so startTutorial,
        // which uses bubble, can only run after it.
        yield return new WaitForSeconds(1);
        FindObjectOfType<TaskPopup>().OnPopupClosed += onTaskPopupClosed;
        FindObjectOfType<HudController>().pausePopup.OnPouseButtonClick += OnPouseButtonClick;
        bubble = player.GetComponent<CharacterController>().messageBubble;
    }
    private Vector3 start;
    private Vector3 target;

    GameObject girlWindow;
    GameObject puzzle;

    CheckList checkList;
    /// <summary>
    /// Set once the drag area reports the key enabled. After a later hint closure it decides
    /// between OpenBox and PlaceHandle.
    /// </summary>
    bool handleEnabled;
    TutorialTexts texts;
    UILabel label;

    GameObject player;

    BubbleWindow bubble;
    /// <summary>
    /// Subscribes to the pick-up and zoom events here, before Start and before the tutorial begins.
    /// </summary>
    void Awake()
    {
        texts = Resources.Load<TutorialTexts>("Data/TutorialTexts");
        musicBox.GetComponent<AddToInventoryLogic>().OnApply += boxAdded;
        handle.GetComponent<AddToInventoryLogic>().OnApply += handleAdded;
        ZoomObjectContainer.instance.OnObjectZoomed += onObjZoomed;
        ZoomObjectContainer.instance.OnObjectDestroyed += onObjDestroyed;

        player = GameObject.Find("Player");
    }

    void onTaskPopupClosed()
    {
        // The 0.7 second delay starts the tutorial shortly after the task popup closes.
        Invoke("startTutorial", 0.7f);
    }

    void startTutorial()
    {
        GA.API.Design.NewEvent("Tutorial:Tutorial4:begin");
        Vector3 oldGirlPos = girlWinPref.transform.localPosition;
        // AddChild resets the child's local position, so the prefab's own local position is copied
        // back onto the instance.
        girlWindow = NGUITools.AddChild(NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUI")).gameObject, girlWinPref);
        girlWindow.transform.localPosition = oldGirlPos;
        label = girlWindow.GetComponentInChildren<UILabel>();
        // Replaces the hand field with a GUI-parented copy; every later show, hide and tween acts
        // on that copy.
        hand = NGUITools.AddChild(NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUI")).gameObject, hand);
        bubble.showTextNow(Localization.Get("Tutorial3_begin"), 100000);
        currentState = states.FindBox;
    }

    void OnPouseButtonClick(bool poused)
    { 
        if (poused)
        {
            handBeforePouse = hand.activeSelf;
            hand.SetActive(false);
        }
        else
        {
            hand.SetActive(handBeforePouse);
        }
    }

    /// <summary>
    /// Swaps the label text and hides the window for 0.1 seconds before showing it again.
    /// </summary>
    IEnumerator setText(string key)
    {
        label.text = Localization.Get(key);
        girlWindow.SetActive(false);

        yield return new WaitForSeconds(0.1f);

        girlWindow.SetActive(true);
    }

    /// <summary>
    /// Second purchase step: disables the popup's cancel collider, points at the buy button and
    /// routes its click to onHintBought.
    /// </summary>
    void onShowHintBtnClicked()
    {
        GA.API.Design.NewEvent("Tutorial:Tutorial4:04");
        Vector3 buyBtn = hudController.hintBtn.GetComponent<HintButton>().puzzleHintPopup.transform.FindChild("popup").transform.FindChild("BuyBtn").position;
        hudController.hintBtn.GetComponent<HintButton>().puzzleHintPopup.transform.FindChild("popup").transform.FindChild("CancelBtn").collider.enabled = false; 
        hudController.hintBtn.GetComponent<HintButton>().puzzleHintPopup.transform.FindChild("popup").transform.FindChild("BuyBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "onHintBought"));
        guiTouchAnim.transform.position = buyBtn;
    }

    /// <summary>
    /// Third purchase step: disables the hint entry, re-enables the close button and points at it;
    /// closing the menu then calls onHintMenuClosed.
    /// </summary>
    void onHintBought()
    {
        GA.API.Design.NewEvent("Tutorial:Tutorial4:05");
        hudController.hintBtn.GetComponent<HintButton>().puzzleHintPopup.transform.FindChild("0").collider.enabled = false; 
        Vector3 close = hudController.hintBtn.GetComponent<HintButton>().puzzleHintPopup.transform.FindChild("closeBtn").position;
        guiTouchAnim.transform.position = close;
        hudController.hintBtn.GetComponent<HintButton>().puzzleHintPopup.transform.FindChild("closeBtn").GetComponent<UIButton>().isEnabled = true;
        hudController.hintBtn.GetComponent<HintButton>().puzzleHintPopup.transform.FindChild("closeBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "onHintMenuClosed"));
    }

    /// <summary>
    /// The first closure goes to CloseZoomed, hides the hint button and clears canShowHInts. Later
    /// closures go to OpenBox when the key is enabled, or to PlaceHandle otherwise.
    /// </summary>
    void onHintMenuClosed()
    {
        if (!canShowHInts)
        {
            if (handleEnabled)
            {
                currentState = states.OpenBox;
            }
            else
            {
                currentState = states.PlaceHandle;
            }
            return;
        }
        GA.API.Design.NewEvent("Tutorial:Tutorial4:06");
        currentState = states.CloseZoomed;
        hudController.hintBtn.SetActive(false);
        canShowHInts = false;
    }

    void handleAdded(InteractiveObjectLogic obj)
    {
        // Dragging the inventory key hides the hand, and releasing it restarts the hand after 0.5
        // seconds.
        Inventory.instance.getItemById("musicboxkey").GetComponent<UIDragDropEventTrigger>().DragDropStart += onItemDragStart;
        Inventory.instance.getItemById("musicboxkey").GetComponent<UIDragDropEventTrigger>().DragDropMove += onItemDragMove;
        Inventory.instance.getItemById("musicboxkey").GetComponent<UIDragDropEventTrigger>().DragDropRelease += onDragEnd;
        currentState = states.ZoomBox2;
    }

    void onItemDragMove(Vector3 obj)
    {
        CoolestTween.stopTweens(hand.transform);
        hand.SetActive(false);
    }

    void onItemDragStart()
    {
        CoolestTween.stopTweens(hand.transform);
        hand.SetActive(false);
    }

    void onDragEnd(GameObject obj)
    {
        Invoke("moveHand", 0.5f);
    }

    void boxAdded(InteractiveObjectLogic obj)
    {

        currentState = states.ZoomBox1;



    }

    void onObjZoomed(GameObject obj)
    {
        // Zooming the music box without the key in the inventory opens the hint step. With the
        // key, the zoomed puzzle is stored, its drag area and completion events are hooked, and
        // the state moves to PlaceHandle.
        if (obj.name.Contains("MusicBox"))
        {
            if (Inventory.instance.getItemById("musicboxkey") == null)
            {
                currentState = states.OpenHint;
            }
            else
            {
                puzzle = obj;
                puzzle.transform.FindChild("dragarea").GetComponent<EnableObject>().OnApply += keyEnabled;
                puzzle.GetComponent<MusicBox>().OnComplete += puzzleComplete;

                currentState = states.PlaceHandle;
                hudController.hintBtn.SetActive(false);
            }

        }
    }

    void puzzleComplete()
    {
        currentState = states.Done; 
    }

    void keyEnabled(InteractiveObjectLogic obj)
    {
        // From here on, later hint-menu closures also lead to OpenBox.
        handleEnabled = true;

        puzzle.transform.FindChild("Key").GetComponent<Drag>().OnDragStart += onKeyDragStart;
        puzzle.transform.FindChild("Key").GetComponent<Drag>().OnDragEnd += onKeyDragEnd;

        currentState = states.OpenBox;
        
    }

    void onKeyDragEnd(Drag obj)
    {
        // After each key drop the hand path is recomputed from the key's current position, so the
        // demonstration restarts from where the key was left.
        start = Utils.MainToGui(puzzle.transform.FindChild("Key").position);
        target = Utils.MainToGui(puzzle.transform.FindChild("To").position);

        Invoke("moveHand", 0.5f);
    }

    void onKeyDragStart(Drag obj)
    {
        CoolestTween.stopTweens(hand.transform);
        hand.SetActive(false);
    }

    void onObjDestroyed(GameObject obj)
    {
        if (hand == null) return;
        canMove = false;
        hand.SetActive(false);
        // Closing a zoomed object stops the hand and picks the next state from the inventory. A
        // box without the key goes to FindHandle, and a box with the key goes to ZoomBox2. With no
        // box, the state stays unchanged.
        if (Inventory.instance.getItemById("musicbox") != null && Inventory.instance.getItemById("musicboxkey") == null)
        {
            currentState = states.FindHandle;
        }
        else if (Inventory.instance.getItemById("musicbox") != null && Inventory.instance.getItemById("musicboxkey") != null)
        {
            currentState = states.ZoomBox2;
        }
    }



    /// <summary>
    /// Shows the hand at start and tweens it to target over 0.9 seconds after a 0.5 second delay.
    /// The completion callback repeats this for as long as canMove stays true.
    /// </summary>
    void moveHand()
    {
        if (!canMove) return;
        hand.SetActive(true);
        hand.transform.position = start;

        CoolestTween.moveTo(hand.transform, target, 0.9f, new CTweenConfig()
                  .setTweenType(CTweenType.Once)
                  .setCompleteCallback(HandleHandleActioncallback)
                  .setDelay(0.5f));

    }

    /// <summary>
    /// Snaps the hand back to start and schedules the same tween again, which forms the loop.
    /// </summary>
    void HandleHandleActioncallback()
    {
        if (!canMove) return;
        hand.transform.position = start;

        CoolestTween.moveTo(hand.transform, target, 0.9f, new CTweenConfig()
                  .setTweenType(CTweenType.Once)
                  .setCompleteCallback(HandleHandleActioncallback)
                  .setDelay(0.5f));

    }
    void onHintBtnClicked()
    {
        currentState = states.BuyHint;
    }
}
