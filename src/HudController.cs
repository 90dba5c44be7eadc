/*
 * Runs the in-level HUD. It shows the task popup when a level starts and swaps the camera-zoom and
 * close-zoom buttons as ZoomObjectContainer reports objects zoomed and destroyed. At the end of a
 * level it decides whether the rating dialog or the win popup appears. The rating chapter, level
 * and frequency are read from GameConfig in Start.
 */
using UnityEngine;

public class HudController : MonoBehaviour
{
	public UIButton cameraZoomBtn;
	public UIButton closeZoomedBtn;

    public GameObject winPopup;

    public GameObject hintPopup;
    public GameObject skipBtn;
    public GameObject hintBtn;
    public GameObject taskPopup;

	public GameObject energyPanel;
	public GameObject refillPopup;

	public GameObject ratingPopup;

	public GamePausePopup pausePopup;

	public int ratingFrequency;

	private int ratingChapter;
	private int ratingLevel;


	// Use this for initialization
	void Start ()
	{

		// When config lacks them, ratingFrequency defaults to int.MaxValue and the rating prompt
		// targets chapter 1, level 5.
		ratingFrequency = GameConfig.instance.Get<int>("ratingFrequency", int.MaxValue);

		ratingChapter = GameConfig.instance.Get<int>("ratingChapter", 1);
		ratingLevel = GameConfig.instance.Get<int>("ratingLevel", 5);

		Fading fading = FindObjectOfType<Fading>();
		if(fading != null){
			fading.SendMessage("OnLevelWasLoaded",0.2f);
		}

	    // Scene names containing "0-1", such as the "Level0-1" scene loaded on first run, skip the
	    // task popup and only deactivate its coll object.
	    if (!Application.loadedLevelName.Contains("0-1"))
	    {
	        enableTaskPopup();
	    }
	    else
	    {
	        taskPopup.GetComponent<TaskPopup>().coll.SetActive(false);
	    }
	}

	void OnEnable ()
	{
		Singleton<ZoomObjectContainer>.instance.OnObjectZoomed += onObjectZoomed;
        Singleton<ZoomObjectContainer>.instance.OnObjectDestroyed += onZoomedObjectDestroyed;
	}

	void OnDisable ()
	{
        // HasInstance guards the unsubscription, so it is skipped when no container instance
        // exists.
        if(Singleton<ZoomObjectContainer>.HasInstance)
        {
		    Singleton<ZoomObjectContainer>.instance.OnObjectZoomed -= onObjectZoomed;
            Singleton<ZoomObjectContainer>.instance.OnObjectDestroyed -= onZoomedObjectDestroyed;
        }
	}
	
	// Update is called once per frame
	void Update ()
	{
	}


    private void enableTaskPopup()
    {
        taskPopup.SetActive(true);
    }

    public void OnBackBtnPressed()
    {
		pausePopup.show ();
    }

    public void ShowWinPopup()
    {
		// Levels whose scene name contains "0-" get no energy panel.
		if (!Application.loadedLevelName.Contains("0-")){
			energyPanel.SetActive(true);
		}

		// The rating dialog replaces the win popup only on the configured chapter and level, and
		// only while the "rating" pref is missing or 0.
		if (UserData.instance.lastPlayedChapter == ratingChapter && UserData.instance.lastPlayedLevel == ratingLevel) {
			
			if (!PlayerPrefs.HasKey("rating") || PlayerPrefs.GetInt("rating") == 0){
				ratingPopup.GetComponent<RatingDialog>().show();
			}
			else{
				winPopup.GetComponent<GameEndPopup>().show();
			}
		}
		else{
			winPopup.GetComponent<GameEndPopup>().show();
		}
    }


    public void OnZoomBtnPressed()
    {
        FindObjectOfType<CameraZoomOnTouch>().switchState();
    }

    public void OnZoomOutBtnPressed()
    {
        // With an object zoomed, this button closes that object; otherwise it toggles the camera
        // zoom.
        if(Singleton<ZoomObjectContainer>.instance.zoomedObject != null)
        {
            Singleton<ZoomObjectContainer>.instance.DestroyContainedObject();
        }
        else
        {
            FindObjectOfType<CameraZoomOnTouch>().switchState();
        }
    }
	
	public void OnRefillBtnClick(){

		refillPopup.SetActive(true);
	}

	private void onObjectZoomed(GameObject zoomedObject)
	{
        setCloseZoomedBtnActive(true);
        // Any zoomed object that carries a PuzzleBase turns on the hint button.
        if(zoomedObject.GetComponent<PuzzleBase>() != null)
        {
            LevelHintsData data = LevelHintsData.GetDataForCurrentLevel();

			if (!zoomedObject.GetComponent<PuzzleBase>().getState("isComplete") 
				&& data != null
				&& data.getPuzzleHintData(zoomedObject.GetComponent<PuzzleBase>().objectId) != null
				&& data.getPuzzleHintData(zoomedObject.GetComponent<PuzzleBase>().objectId).skipPrice > 0 )
			{
			}
			hintBtn.SetActive(true);
		}
	}

    private void onZoomedObjectDestroyed(GameObject obj)
    {
        setCloseZoomedBtnActive(false);

        // The hint button is hidden after a zoomed object goes only when an Inventory exists and
        // holds no items.
        if (Singleton<Inventory>.HasInstance && Singleton<Inventory>.instance.inventory.Count == 0)
        {
            hintBtn.SetActive(false);
        }
    }

    /// <summary>
    /// The close-zoom and camera-zoom buttons are always set to opposite states.
    /// </summary>
    public void setCloseZoomedBtnActive(bool active)
    {
        closeZoomedBtn.SetActiveSafe(active);
        cameraZoomBtn.SetActiveSafe(!active);
    }
}
