/*
 * Shows the daily reward popup when the shared DailyRewardController reports a pending reward.
 * Each grid cell is marked as collected, as today's, or as upcoming, based on UserData's
 * given-reward count. ShowPopup fills the per-cell sprite, coin label, check mark and today-marker
 * lists once, and OnCollectBtnClick reuses them, so it depends on ShowPopup having run first.
 * Collecting grants the reward's coins through the store inventory, tells the controller the
 * reward was given, disables the button and hides the popup 0.7 seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyRewardUI : MonoBehaviour {

    public GameObject popup;
    public UIGrid grid;
    public UIButton collectButton;
    public string back, todayBack;

    /// <summary>
    /// These are parallel lists indexed by grid child position, filled only on the first ShowPopup
    /// call.
    /// </summary>
    List<UISprite> sprites = new List<UISprite>();
    List<UILabel> coinLabels = new List<UILabel>();
    List<GameObject> checkMarks = new List<GameObject>();
    List<GameObject> todays = new List<GameObject>();

	// Use this for initialization
	void Start () {
        Singleton<DailyRewardController>.instance.checkReward();
        if (Singleton<DailyRewardController>.instance.currentReward != null)
        {
            ShowPopup();
        }
	}
	
	// Update is called once per frame
	void Update () {
	}

    void ShowPopup()
    {
        popup.SetActive(true);
        GA.API.Design.NewEvent("DialogOpen:DailyRewardv");
        List<Transform> items = grid.GetChildList();
        DailyRewardController rewardController = Singleton<DailyRewardController>.instance;
        // The guard keeps a second opening from appending the same cells again.
        if (sprites.Count == 0)
        {
            for (int i = 0; i < items.Count; i++)
            {
                sprites.Add(items[i].GetComponent<UISprite>());
                coinLabels.Add(items[i].GetComponent<Data>().GetItem<GameObject>("coins").GetComponent<UILabel>());
                checkMarks.Add(items[i].GetComponent<Data>().GetItem<GameObject>("check"));
                todays.Add(items[i].GetComponent<Data>().GetItem<GameObject>("today"));
            }
        }
        rewardController.checkReward();
        for (int i = 0; i < sprites.Count; i++)
        {

            // The today index is givenRewardCount clamped into the rewards array. With 7 rewards
            // and a count of 2, cell 2 is today, cells 0 and 1 get check marks and cells 3 to 6
            // are plain. A count of 9 clamps to cell 6, and cells 0 to 5 are checked.
            if (i == Mathf.Clamp(UserData.instance.givenRewardCount, 0, Singleton<DailyRewardController>.instance.rewards.Length - 1))
            {
                todays[i].SetActive(true);
                sprites[i].spriteName = todayBack;

            }
            else if (i < UserData.instance.givenRewardCount)
            {
                todays[i].SetActive(false);
                sprites[i].spriteName = back;
                checkMarks[i].SetActive(true); 
            }
            else
            {
                todays[i].SetActive(false);
                sprites[i].spriteName = back;
                checkMarks[i].SetActive(false);
            }

            // Rewards are read by cell index, so the rewards array needs at least as many entries
            // as the grid has children.
            coinLabels[i].text = rewardController.rewards[i].coins.ToString();
        }
    }

    void HidePopup()
    {
        popup.SetActive(false); 
    }

    public void OnCollectBtnClick()
    {
        if (Singleton<DailyRewardController>.instance.currentReward != null)
        {
            // This is the same clamped index ShowPopup uses, so the check mark lands on the cell
            // shown as today.
            checkMarks[Mathf.Clamp(UserData.instance.givenRewardCount, 0, Singleton<DailyRewardController>.instance.rewards.Length - 1)].SetActive(true);
            Soomla.Store.StoreInventory.GiveItem("currency_coin", Singleton<DailyRewardController>.instance.currentReward.coins);
            Singleton<DailyRewardController>.instance.currentRewardGiven();
        }
        collectButton.isEnabled = false;
        // The delay keeps the new check mark on screen briefly before the popup closes.
        Invoke("HidePopup", 0.7f);
        GA.API.Design.NewEvent("DialogClose:DailyRewardv:Collect");
    }
}
