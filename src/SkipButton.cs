/*
 * Handles paying for and performing a skip of the currently zoomed puzzle. A purchase runs
 * onBtnClicked twice. On the first pass the skip is unpaid, so it opens the confirmation popup if
 * the soft-currency balance covers the price, or the shop if it does not. onBuyBtnClicked then
 * marks the skip paid, saves LevelHintsData and calls onBtnClicked again. That second pass skips
 * the puzzle, takes the coins and closes the related UI. The static instance is set in Awake and
 * is used by PuzzleHintManager.
 */
using Soomla.Store;
using UnityEngine;

public class SkipButton : MonoBehaviour
{

	private static SkipButton _instance;

	public  GameObject puzzleHintManager;
	public GameObject acceptPopup;
	public UILabel priceOnPopup;
	public GameObject coinSprite;
	public GameObject disableTouch;
	public GameObject shop;
	public GameObject coinsBar;

    public static SkipButton instance
    {
        get
        {
            // A missing instance is logged, but null is still returned.
            if (_instance == null)
            {
				Debug.LogError("SkipButton is NULL");
            }

            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }
    private PuzzleHintData puzzleHint;
    private LevelHintsData data;
    void Update()
    {
    }

	void OnEnable()
	{
		// Enabling requires a zoomed object with a PuzzleBase; its OnComplete hides this button.
		Singleton<ZoomObjectContainer>.instance.zoomedObject.GetComponent<PuzzleBase>().OnComplete += onPuzzleComplete;
		StoreEvents.OnCurrencyBalanceChanged += onBalanceChanged;
	}

	void OnDisable()
	{
		// The bool cast uses Unity's object test, which is false once the container is destroyed.
		if ((bool)Singleton<ZoomObjectContainer>.instance)
		{
			Singleton<ZoomObjectContainer>.instance.zoomedObject.GetComponent<PuzzleBase>().OnComplete -= onPuzzleComplete;
		}

		StoreEvents.OnCurrencyBalanceChanged -= onBalanceChanged;
	}

	void onBalanceChanged (VirtualCurrency currency, int balance, int addedAmount)
	{
		if (currency.ID == PlayroomStoreAssets.SOFT_CURRENCY.ItemId && coinsBar != null && coinsBar.activeSelf)
		{
			coinsBar.GetComponentInChildren<UILabel>().text = StoreInventory.GetItemBalance(PlayroomStoreAssets.SOFT_CURRENCY.ItemId).ToString();
		}
	}


    public void onBtnClicked()
    {
		data = LevelHintsData.GetDataForLevel(Application.loadedLevelName);


        if (data != null)
        {
            puzzleHint = data.getPuzzleHintData(Singleton<ZoomObjectContainer>.instance.zoomedObject.GetComponent<PuzzleBase>().objectId);

            // The price text comes from config, with the data's skipPrice as fallback. It is
            // parsed again for both the balance check and the charge.
            priceOnPopup.text = GameConfig.instance.Get<string>("puzzleSkipPrice",puzzleHint.skipPrice.ToString());

			coinSprite.SetActive (true);

            if (puzzleHint.skiped)
            {
                Singleton<ZoomObjectContainer>.instance.zoomedObject.GetComponent<PuzzleBase>().skip();
				StoreInventory.TakeItem(PlayroomStoreAssets.SOFT_CURRENCY.ItemId , int.Parse(priceOnPopup.text));

                gameObject.SetActive(false);
				puzzleHintManager.SetActive (false);
				acceptPopup.SetActive (false);
				disableTouch.SetActive (false);
				coinsBar.SetActive (false);
            }
            else
            {
				if( StoreInventory.GetItemBalance(PlayroomStoreAssets.SOFT_CURRENCY.ItemId) >= int.Parse(priceOnPopup.text)){
					acceptPopup.SetActive (true);
					GA.API.Design.NewEvent("DialogOpen:SkipPuzzleConfirm");
					disableTouch.SetActive(true);
				}
				else{
					shop.SetActive(true);
				}
				coinsBar.SetActive(true);
				coinsBar.GetComponentInChildren<UILabel>().text = StoreInventory.GetItemBalance(PlayroomStoreAssets.SOFT_CURRENCY.ItemId).ToString();
            }
        }
    }

	public void onBuyBtnClicked(){

		acceptPopup.SetActive (false);
		disableTouch.SetActive (false);
		coinsBar.SetActive (false);

		// data is null only if onBtnClicked has not run yet, so data and puzzleHint are loaded
		// here.
		if (data == null) {
			data = LevelHintsData.GetDataForLevel (Application.loadedLevelName);
			puzzleHint = data.getPuzzleHintData (Singleton<ZoomObjectContainer>.instance.zoomedObject.GetComponent<PuzzleBase>().objectId);
		}

		puzzleHint.skiped = true;

		data.save (Application.loadedLevelName);

		onBtnClicked ();
		GA.API.Design.NewEvent("DialogClose:SkipPuzzleConfirm:Buy");
	}

	public void onCancelBtnClicked(){
		// The coins bar stays visible while the hint popup is open, since that popup also shows
		// it.
		if (!puzzleHintManager.activeSelf) {
			coinsBar.SetActive (false);
		}
		acceptPopup.SetActive (false);
		disableTouch.SetActive (false);
		GA.API.Design.NewEvent("DialogClose:SkipPuzzleConfirm:Cancel");
	}

	void onPuzzleComplete()
	{
		gameObject.SetActive(false);
	}
}
