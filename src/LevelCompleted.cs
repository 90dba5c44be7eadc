/*
 * Sets up one level button on the level select screen from its place in the hierarchy: the chapter
 * is the last character of the grandparent's name and the level is the text after the first dash
 * of the parent's name. One pass over UserData's levels shows the completed mark or the key for
 * this level and counts the chapter's completed levels against this level's requirement to lock or
 * unlock the button. A paid store level not yet bought gets a price tag in place of the key.
 */
using UnityEngine;
using Soomla.Store;
using System.Collections.Generic;

public class LevelCompleted : MonoBehaviour
{
    public UISprite levelLock;
    public UISprite key;
    public UISprite paid;
    public UILabel levelNumberLable;
    /// <summary>
    /// UIButton on the parent object; disabled when the chapter has too few completed levels.
    /// </summary>
    UIButton levelButton;

    /// <summary>
    /// Store id of a paid level not yet bought; stays null for every other level, which makes
    /// IsPaidLevel false.
    /// </summary>
    public string paidLevelId { get; private set; }

    public string levelName { get; private set; }

    public int chapter { get; private set; }
    public int level { get; private set; }

    // Use this for initialization
    void Start()
    {
        levelButton = transform.parent.gameObject.GetComponent<UIButton>();

        // The completed mark stays hidden unless the level's state is Completed; its children stay.
        gameObject.GetComponent<UISprite>().enabled = false;
        chapter = 0;


        // Only the last character is parsed, so a grandparent named "Chapter3" gives 3.
        chapter = int.Parse(transform.parent.transform.parent.name[transform.parent.transform.parent.name.Length - 1].ToString());

        // Split with a limit of 2 keeps everything after the first dash: a parent named "L2-5"
        // gives level 5.
        level = int.Parse(transform.parent.name.Split("-".ToCharArray(), 2)[1]);

        levelNumberLable.text = level.ToString();
        int completedLevels = 0;
        int levelOnChapter = 0;

        int requirement = 0;

      
        // One pass counts the chapter's levels and completed ones and also picks up this level's
        // requirement and state.
        foreach (var item in UserData.instance.AllLevels)
        {
            if (item.chapter == chapter)
            {
                levelOnChapter++;

                if (item.isComplete)
                {
                    completedLevels++;
                }

            }
            // The matching level's state picks the display: Completed shows this object's sprite,
            // Locked shows the key, Unlocked hides it.
            if (item.chapter == chapter && item.number == level)
            {
                requirement = item.requirement;
                if (item.levelState == LevelState.Completed)
                {
                    gameObject.GetComponent<UISprite>().enabled = true;
                    
                }
                else if (item.levelState == LevelState.Locked)
                {
                    key.gameObject.SetActive(true);
                }
                else if (item.levelState == LevelState.Unlocked)
                {
                    key.gameObject.SetActive(false);
                }

            }

        }



        
        // A requirement above the completed count locks the button and hides the completed mark;
        // with no matching level the requirement stays 0 and the button is enabled.
        if (completedLevels<requirement)
        {
            levelButton.isEnabled = false;
            levelLock.gameObject.SetActive(true);
            gameObject.GetComponent<UISprite>().enabled = false;
            levelNumberLable.GetComponent<TweenColor>().PlayForward();
        }
        else
        {
            levelButton.isEnabled = true;
            levelLock.gameObject.SetActive(false);

            levelNumberLable.GetComponent<TweenColor>().PlayReverse();
        }

        List<string> paidLevelsList = PlayroomStoreAssets.LEVELS_CATEGORY.GoodItemIds;
        levelName = "Level" + transform.parent.name.Substring(1);
        // Chapter 2, level 5 gives "pr_l2_5", the same id format GameEndPopup builds.
        string currentCompaingLevelId = string.Format("pr_l{0}_{1}", chapter, level);
        for (int i = 0; i < paidLevelsList.Count; i++)
        {
            // Without a BaseInitializer instance the store is not queried and no level is marked
            // as paid.
            if (!Singleton<BaseInitializer>.HasInstance)
            {
                break;
            }
            // A balance of 0 means not yet bought; a bought level keeps its key or lock display.
            if (currentCompaingLevelId == paidLevelsList[i] && StoreInventory.GetItemBalance(currentCompaingLevelId)==0 )
            {
                key.gameObject.SetActive(false);
                paid.gameObject.SetActive(true);
                paidLevelId = currentCompaingLevelId;
                // The label shows the market price formatted as currency with "C".
                paid.GetComponentInChildren<UILabel>().text = ((StoreInfo.GetPurchasableItemWithProductId(currentCompaingLevelId).PurchaseType) as PurchaseWithMarket).MarketItem.Price.ToString("C");
                break;
            }
        }
    }

    public bool IsPaidLevel
    {
        get
        {
            return !string.IsNullOrEmpty(paidLevelId);
        }

        // Setting it only swaps the key and price sprites; paidLevelId is unchanged, so the getter
        // still reports whether a store id was found.
        set
        {
            key.gameObject.SetActive(!value);
            paid.gameObject.SetActive(value);
        }
    }

    public void OnClick()
    {
        Debug.Log("Yes");
    }
}
