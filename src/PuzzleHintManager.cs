/*
 * Runs the hint popup for the puzzle named by puzzleId in the current level. Each time it is
 * enabled, it resets the image grid, fills one button per hint from the level's LevelHintsData and
 * shows prices from GameConfig, falling back to the data's prices. Disabling it unhooks the
 * buttons. A click goes through showHint to the hint content, a buy confirmation popup or the
 * shop. Confirming in onBuyBtnPressed charges soft currency, marks the hint bought, saves the data
 * and shows it. Skipping the whole puzzle is handed to SkipButton.
 */
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;

public class PuzzleHintManager : MonoBehaviour
{
    public UIEventListener[] buttons;

    public string puzzleId;
    public UILabel hintText;
    public GameObject popup;
    public UILabel PuzzleNameLbl;
    public GameObject image;
    public UI2DSprite imageSprt;

    public UILabel[] prices;

	public UILabel skipPrice;
	public GameObject sceneSkipBtn;

	public GameObject  coinsBar;
	public GameObject shop;

	public GameObject CTcollider;

    
    public UIGrid imagesGrid;
    public UIScrollView imagesScrollView;

	private LevelHintsData data;
	private PuzzleHintData puzzleHintData;
    private HintData currentHints;
    private int hintIndex;

    private Vector3 hintLabelPos;
    private Vector3 skipLabelPos;
	private int currentIndex;

	void Awake(){

		data = LevelHintsData.GetDataForLevel (Application.loadedLevelName);

		// The original local positions of the skip label and the first hint label are kept so
		// OnEnable can restore them after bought items had them moved to zero.
		skipLabelPos = skipPrice.transform.parent.FindChild("Label").localPosition;
		hintLabelPos =  buttons [0].transform.FindChild("Label").localPosition ;
	}

    void Update()
    {
        
    }

    void OnEnable()
    {
        GA.API.Design.NewEvent("DialogOpen:PuzzleHintMenu");
        Debug.Log(puzzleId);

		CTcollider.SetActive (true);

		StoreEvents.OnCurrencyBalanceChanged += onBalanceChanged;

		coinsBar.SetActive(true);
		coinsBar.GetComponentInChildren<UILabel>().text = StoreInventory.GetItemBalance(PlayroomStoreAssets.SOFT_CURRENCY.ItemId).ToString();

		// Reset Grid and scroll 
        
		List<Transform> children = imagesGrid.GetChildList();
		// Index 0 is kept because it is the template image object; only the clones added by
		// showImage are destroyed.
		for (int i = 1; i < children.Count; i++)
		{
            NGUITools.Destroy(children[i]);
		}
		imagesGrid.Reposition();
		image.SetActive(false);
		imagesScrollView.ResetPosition();


        hintText.text = string.Empty;
        transform.FindChild("SkipBtn").gameObject.SetActive(false);

		puzzleHintData = data.getPuzzleHintData(puzzleId);
		PuzzleNameLbl.text = puzzleId;

		sceneSkipBtn.SetActive(false);

		// buttons and prices must each hold at least as many entries as there are hints.
		int count = puzzleHintData.hints.Count;
		for (int i = 0; i < count ; i++) {
			
			buttons[i].gameObject.SetActive(true);
			// The handler is added on every enable and removed in OnDisable. The two must stay
			// paired, or one click would run onHintBtnPressed more than once.
			buttons[i].onClick += onHintBtnPressed;
            // The button's name carries its hint index, which onHintBtnPressed parses back.
            buttons[i].name = i.ToString();
            buttons[i].transform.FindChild("Label").localPosition = hintLabelPos;
            buttons[i].transform.FindChild("coin").gameObject.SetActive(true);

			// The first hint is priced from "puzzleHintPrice"; every later hint writes
			// "puzzleSolutionPrice" into prices[1].
			if(i == 0){
				prices[0].text = GameConfig.instance.Get<string>("puzzleHintPrice",puzzleHintData.hints[0].price.ToString());
			}
			else{
				prices[1].text = GameConfig.instance.Get<string>("puzzleSolutionPrice",puzzleHintData.hints[1].price.ToString());
			}

            // A bought hint shows no price or coin and has its label centered. A bought solution
            // (index 1) also reveals the SkipBtn.
            if (puzzleHintData.hints[i].bought)
            {
                if (i == 1)
                {
                    transform.FindChild("SkipBtn").gameObject.SetActive(true);
                }

                prices[i].text = string.Empty;
                buttons[i].transform.FindChild("coin").gameObject.SetActive(false);
                buttons[i].transform.FindChild("Label").localPosition = new Vector3(0,0,0);
            }
        }

		skipPrice.transform.parent.FindChild("Label").localPosition = skipLabelPos;
		skipPrice.transform.parent.FindChild("coin").gameObject.SetActive(true);
		skipPrice.text = GameConfig.instance.Get<string>("puzzleSkipPrice",puzzleHintData.skipPrice.ToString());

		// A skip price of zero or less removes the skip button. A skip already paid for shows the
		// button without a price.
		if(puzzleHintData.skipPrice <= 0 ){
			if(skipPrice.GetComponentInParent<UIButton>() != null){
				skipPrice.GetComponentInParent<UIButton>().gameObject.SetActive(false);
			}
		}
		else if(puzzleHintData.skiped){
			skipPrice.text = string.Empty;
			skipPrice.transform.parent.FindChild("coin").gameObject.SetActive(false);
			skipPrice.transform.parent.FindChild("Label").localPosition = new Vector3(0,0,0);
		}
		else{
			skipPrice.text = GameConfig.instance.Get<string>("puzzleSkipPrice",puzzleHintData.skipPrice.ToString());
		}

		ShopButton.instance.gameObject.SetActive (true);

		// When the solution is already bought, it opens straight away.
		if (puzzleHintData.hints.Count == 2 
			&& puzzleHintData.hints[1]!=null && puzzleHintData.hints[1].bought)
		{
			hintIndex = 1;
			showHint(1);
		}
        

    }

	void OnDisable()
	{
        GA.API.Design.NewEvent("DialogClose:PuzzleHintMenu");

		if (CTcollider != null && CTcollider.activeSelf)
		{
			CTcollider.SetActive(false);
		}

		StoreEvents.OnCurrencyBalanceChanged -= onBalanceChanged;

		coinsBar.SetActive(false);

		ShopButton.instance.gameObject.SetActive (false);

		int count = puzzleHintData.hints.Count;
		for (int i = 0; i < count ; i++) {
			
			buttons[i].gameObject.SetActive(false);
			buttons[i].onClick -= onHintBtnPressed;
		}
	}


	void onBalanceChanged (VirtualCurrency currency, int balance, int addedAmount)
	{
		if (currency.ID == PlayroomStoreAssets.SOFT_CURRENCY.ItemId && coinsBar != null && coinsBar.activeSelf)
		{
			coinsBar.GetComponentInChildren<UILabel>().text = StoreInventory.GetItemBalance(PlayroomStoreAssets.SOFT_CURRENCY.ItemId).ToString();
		}
	}

	private void onHintBtnPressed(GameObject go){
        
		int i = int.Parse(go.name);

		hintIndex = i;

		showHint(i);
	}

	private void showHint(int index){

		currentHints = puzzleHintData.hints[index];
		currentIndex = index;

		// The bought check comes first because bought hints have an empty price label, which
		// int.Parse would reject.
		if (currentHints.bought)
		{
			showHintContent();
		}
		else if( StoreInventory.GetItemBalance(PlayroomStoreAssets.SOFT_CURRENCY.ItemId) >= int.Parse(prices[index].text))
		{
			popup.SetActive(true);
			GA.API.Design.NewEvent("DialogOpen:BuyPuzzleHintConfirm");
			popup.transform.FindChild("Price").GetComponent<UILabel>().text = prices[index].text;
		}
		else
		{
			shop.SetActive(true);
			Debug.Log("NOT ENOUGH MONEY");
		}
	}

	private void showHintContent(){

		if (currentIndex == 1
			&& puzzleHintData.skipPrice > 0)
		{
			transform.FindChild("SkipBtn").gameObject.SetActive(true);
		}

		image.SetActive(false);
		hintText.gameObject.SetActive(true);

		// The hint's button is set to its bought look here, so it matches the layout OnEnable
		// gives bought hints.
		prices [hintIndex].text = string.Empty;
		buttons[hintIndex].transform.FindChild("coin").gameObject.SetActive(false);
		buttons[hintIndex].transform.FindChild("Label").localPosition = new Vector3(0,0,0);

		// With no text content, only images are shown. Otherwise, images are shown when a first
		// image exists, and the label gets the localized text.
		if (string.IsNullOrEmpty(currentHints.content))
		{
			showImage();
		}
		else
		{
			if (currentHints.images.Count > 0 && currentHints.images[0] != null)
			{
				showImage();
			}

			hintText.text = Localization.Get(currentHints.localizationId);
		}
	}

	public void onBuyBtnPressed(){

		currentHints.bought = true;
        
		// The price is parsed before showHintContent empties that label.
		StoreInventory.TakeItem(PlayroomStoreAssets.SOFT_CURRENCY.ItemId , int.Parse(prices[hintIndex].text));

		data.save (Application.loadedLevelName);

		popup.SetActive (false);

		showHintContent ();
		GA.API.Design.NewEvent("DialogClose:BuyPuzzleHintConfirm:Buy");
    }

	public void onCancelBtnPressed(){
		popup.SetActive (false);
		GA.API.Design.NewEvent("DialogClose:BuyPuzzleHintConfirm:Cancel");
	}

	public void onSkipBtnPressed(){
        SkipButton.instance.onBtnClicked();
    }

    public void onCloseBtnPressed()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The first image goes into the template object, and each further image gets a clone of it in
    /// the grid. With three images, the template shows images[0] and two clones show images[1] and
    /// images[2].
    /// </summary>
    public void showImage()
    {
        List<Transform> children = imagesGrid.GetChildList();
        for (int i = 1; i < children.Count; i++)
        {
            NGUITools.Destroy(children[i]);
        }

        hintText.gameObject.SetActive(false);
        image.SetActive(true);

        imageSprt.sprite2D = currentHints.images[0];


        for (int i = 1; i < currentHints.images.Count; i++)
        {
            UI2DSprite sprt = NGUITools.AddChild(imagesGrid.gameObject, image).GetComponent<UI2DSprite>();
            sprt.sprite2D = currentHints.images[i];
        }

        imagesGrid.Reposition();
        imagesScrollView.ResetPosition();
    }
}
