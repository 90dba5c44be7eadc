/*
 * Drives the end-of-level popup: on start it shows the level's target item, then flies that item
 * from its inventory slot into the popup. The Next button looks up the scene after the current one
 * in ReadSceneNames. It goes back to the menu for a paid level, a new chapter, missing data or the
 * last scene. It loads the level directly when it is free, completed or unlocked, and otherwise
 * opens an unlock popup. That popup's Use button spends keys through GameEnergy, records the
 * level, flies a key icon onto the button and loads the level, or shows the refill popup when keys
 * are short.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GA;
public class GameEndPopup : MonoBehaviour
{
    public GameObject refillPopup;
    public GameObject keyPrefab;
    /// <summary>
    /// Hint data of the loaded scene, loaded in Start by scene name; moveKey reads its
    /// targetItemId, so Start must assign it before the coroutine starts.
    /// </summary>
    private LevelHintsData data;
    void OnEnable()
    {
        API.Design.NewEvent("DialogOpen:GameEndPopup");
    }

    void OnDisable()
    {
       
    }
    void Start()
    {
        Singleton<PlayroomAchievements>.instance.UnlockAchievementsInEachChapter();
        data = Resources.Load<LevelHintsData>("Data/" + Application.loadedLevelName);
        // ItemSpritePos and ItemSprite both take the sprite of the prefab
        // Inventory/<targetItemId>; only ItemSprite is moved afterwards.
        transform.FindChild("ItemSpritePos").GetComponent<UI2DSprite>().sprite2D = Resources.Load<GameObject>("Inventory/"+data.targetItemId).GetComponent<UI2DSprite>().sprite2D;
        transform.FindChild("ItemSprite").GetComponent<UI2DSprite>().sprite2D = Resources.Load<GameObject>("Inventory/" + data.targetItemId).GetComponent<UI2DSprite>().sprite2D;
        StartCoroutine("moveKey");
      
    }

    void Update()
    {
    }

  
    IEnumerator moveKey()
    {
       
        yield return new WaitForSeconds(1f);
        Singleton<AudioManager>.instance.playSound("finish",1f);
        // The item's resting place in the popup is captured first, because the next line moves
        // ItemSprite onto the inventory item and the move tween needs the original spot as its
        // target.
        Vector3 target = transform.FindChild("ItemSprite").position;
        
        transform.FindChild("ItemSprite").position = Singleton<Inventory>.instance.getItemById(data.targetItemId).transform.position;
        transform.FindChild("ItemSprite").gameObject.SetActive(true);
        // The inventory object is destroyed only after its position was copied to ItemSprite.
        Destroy(Singleton<Inventory>.instance.getItemById(data.targetItemId));

        CTween move = CoolestTween.moveTo(transform.FindChild("ItemSprite"), target, 0.6f, new CTweenConfig().setEaseType(CTEaseType.Linear));
        // The 0.3 s PingPong scale with two repeats runs against the 0.6 s move and rotation; -720
        // degrees on Z is two full turns.
        CTween scaleUp = CoolestTween.scaleTo(transform.FindChild("ItemSprite"), new Vector3(2, 2, 2), 0.3f, new CTweenConfig().setTweenType(CTweenType.PingPong).setRepeatCount(2).setEaseType(CTEaseType.Linear));
        CTween rotate = CoolestTween.rotateTo(transform.FindChild("ItemSprite"), new Vector3(0, 0, -720), 0.6f, new CTweenConfig().setEaseType(CTEaseType.Linear));
     
    }
    
    /// <summary>
    /// Use-button handler of the unlock popup; the level name is the value ShowUnlockPopup saved
    /// under "level", and its cost comes from LevelHintsData.GetLevelCost.
    /// </summary>
    private static void OnEnergyPopupUse(Popup popup, GameObject keyPrefab, GameObject refillPopup)
    {
        string level = popup.getValue<string>("level");
        if (GameEnergy.instance.HasMana(LevelHintsData.GetLevelCost(level)))
        {
            GameEnergy.instance.UseMana(LevelHintsData.GetLevelCost(level));
            // The "chapter-number" name is split at the first dash: "2-5" gives chapter 2 and
            // level 5; a name with no dash makes IndexOf return -1 and Substring throws.
            UserData.instance.lastPlayedChapter = int.Parse(level.Substring(0, level.IndexOf("-")));
            UserData.instance.lastPlayedLevel = int.Parse(level.Substring(level.IndexOf("-") + 1));
            UserData.instance.LevelUnlocked("Level" + level);
            GameObject key = Utils.InstantiateGUI(keyPrefab);
            // The key icon starts at the EnergyUI key slot indexed by the mana count left after
            // UseMana, so keys needs more entries than that count.
            key.transform.position = FindObjectOfType<EnergyUI>().keys[GameEnergy.instance.Manas].transform.position;
            TweenWidth goKeyTW = key.GetComponentInChildren<TweenWidth>();
            TweenHeight goKeyTH = key.GetComponentInChildren<TweenHeight>();


            UI2DSprite keySprite = popup.getButton("UseBtn").transform.FindChild("keysprite").GetComponent<UI2DSprite>();

            CTween move = CoolestTween.moveTo(key.transform, keySprite.transform.position, 0.6f, null);
            CTween rotate = CoolestTween.rotateZTo(key.transform, -720, 0.6f, null);
            CTween scaleUp = CoolestTween.scaleTo(key.transform, new Vector3(2, 2, 2), 0.3f, new CTweenConfig().setTweenType(CTweenType.PingPong).setRepeatCount(2));

            // Width and height targets are set to the button's key sprite before PlayForward, so
            // the icon resizes to that sprite while it flies.
            goKeyTW.to = keySprite.width;
            goKeyTH.to = keySprite.height;

            goKeyTW.PlayForward();
            goKeyTH.PlayForward();

            // Both buttons are disabled so a second click cannot spend keys again while the level
            // loads.
            popup.getButton("UseBtn").isEnabled = false;
            popup.getButton("CancelBtn").isEnabled = false;

            // With a Fading object the level loads after a 1.5 s fade, otherwise at once.
            Fading fd = FindObjectOfType<Fading>();
            if (fd!=null)
            {
                fd.loadLevel("Level" + level, 1.5f);
            }
            else
            {
                Application.LoadLevel("Level" + level);
            }
            API.Design.NewEvent("DialogClose:GameEndPopup:Next");
            API.Design.NewEvent("DialogClose:UnlockPopup:Use");
            // Popup and key icon are removed after one second, which leaves the 0.6 s flight time
            // to finish.
            Destroy(popup.gameObject,1);
          
            Destroy(key.gameObject, 1);
        }
        else 
        {
            // Too few keys: nothing is spent, the unlock popup stays open and the refill popup is
            // shown over it.
            refillPopup.SetActive(true);
        }
    }

    /// <summary>
    /// Cancel closes the unlock popup without spending keys.
    /// </summary>
    private static void OnEnergyPopupCanceled(Popup popup)
    {
        
        NGUITools.Destroy(popup.gameObject);
        GA.API.Design.NewEvent("DialogClose:UnlockPopup:Cancel");
    }

    /// <summary>
    /// Loads an open level "chapter-number" (free, completed or unlocked) with no fade delay and
    /// remembers it as the last played one.
    /// </summary>
    public static void LoadLevel(string newLevelName)
    {
        // For example "1-10" gives chapter 1 and level 10.
        UserData.instance.lastPlayedChapter = int.Parse(newLevelName.Substring(0, newLevelName.IndexOf("-")));
        UserData.instance.lastPlayedLevel = int.Parse(newLevelName.Substring(newLevelName.IndexOf("-") + 1));
        Fading fd = FindObjectOfType<Fading>();
        if (fd != null)
        {
            // Zero fade delay, unlike the 1.5 s used after spending keys.
            fd.loadLevel("Level" + newLevelName,0.0f);
        }
        else
        {
            Application.LoadLevel("Level" + newLevelName);
        }
    }

    /// <summary>
    /// Opens the unlock popup of a locked level "chapter-number" that costs levelCost keys.
    /// </summary>
    public static void ShowUnlockPopup(string newLevelName, int levelCost, GameObject keyPrefab, GameObject refillPopup)
    {
        // The popup opens under the GUI camera. The level name is saved on it for
        // OnEnergyPopupUse.
        GameObject unlockLevelPopup = Resources.Load<GameObject>("UnlockLevelPopup");
        Camera guiCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUI"));
        GameObject window = NGUITools.AddChild(guiCamera.gameObject, unlockLevelPopup);
        Popup popup = window.GetComponent<Popup>();

        // The lambda captures keyPrefab and refillPopup because Popup callbacks receive only the
        // popup.
        popup.RegisterButtonCallback("UseBtn", p => OnEnergyPopupUse(p, keyPrefab, refillPopup));
        popup.RegisterButtonCallback("CancelBtn", OnEnergyPopupCanceled);
        popup.saveValue("level", newLevelName);

        UILabel titleLbl = popup.getLabel("TitleLabel");
        // The title is localized first, then UILocalize is disabled so a later localize pass does
        // not replace the formatted text; its {0} placeholder takes the level name.
        titleLbl.GetComponent<UILocalize>().BroadcastMessage("OnLocalize");
        titleLbl.GetComponent<UILocalize>().enabled = false;
        titleLbl.text = string.Format(titleLbl.text, newLevelName);

        popup.getLabel("KeyLabel").text = levelCost.ToString();
        GA.API.Design.NewEvent("DialogOpen:UnlockPopup");
    }

    public void OnButtonDown()
    {
        // Next button: the following scene is found by build index plus one.
        if (UIButton.current.name == "NextBtn")
        {
            ReadSceneNames readSceneNames = FindObjectOfType<ReadSceneNames>();
            // The next scene must exist in the list; at the last scene, or without ReadSceneNames,
            // control falls to the menu fallback below.
            if (readSceneNames!=null&&(Application.loadedLevel+1)<readSceneNames.scenes.Length)
            {
                string[] scenes = FindObjectOfType<ReadSceneNames>().scenes;


                // Scene names are "Level" plus "chapter-number", so stripping the prefix gives
                // e.g. "2-5".
                string newLevelName = scenes[Application.loadedLevel + 1].Substring("Level".Length);
                string oldLevelName = scenes[Application.loadedLevel].Substring("Level".Length);

                // Store id of the next level: "2-5" becomes "pr_l2_5"; if it is one of the paid
                // level goods, Next goes to the menu instead of loading it.
                string currentCompaingLevelId = "pr_l" + newLevelName.Replace("-", "_");

                List<string> paidLevelsList = PlayroomStoreAssets.LEVELS_CATEGORY.GoodItemIds;
                for (int i = 0; i < paidLevelsList.Count; i++)
                {
                    if (currentCompaingLevelId == paidLevelsList[i])
                    {
                        Singleton<GameController>.instance.goToMenu();
                        return;
                    }
                }
                // Both names must contain a dash before their chapter numbers are parsed;
                // otherwise the menu fallback runs.
                if (newLevelName.Split('-').Length > 1 && oldLevelName.Split('-').Length > 1)
                {
                    int newChapterNumber = int.Parse(newLevelName.Split('-')[0]);
                    int oldChaperNumber = int.Parse(oldLevelName.Split('-')[0]);
                    LevelHintsData levelData = LevelHintsData.GetDataForLevel("Level" + newLevelName);
                    LevelState levelState = UserData.instance.GetLevelState("Level" + newLevelName);
                    // Only a level in the same chapter with hint data opens from here; going from
                    // chapter 1 to chapter 2 falls through to the menu.
                    if (levelData!=null && oldChaperNumber == newChapterNumber)
                    {
                        // Free levels (cost 0) and levels already completed or unlocked load
                        // directly; any other level needs keys.
                        if (levelData.levelCost == 0 || levelState == LevelState.Completed || levelState == LevelState.Unlocked)
                        {
                            LoadLevel(newLevelName);
                            API.Design.NewEvent("DialogClose:GameEndPopup:Next");
                        }
                        else
                        {
                            ShowUnlockPopup(newLevelName, levelData.levelCost, keyPrefab, refillPopup);

                        }
                        return;
                    }
                }
            }
            // Fallback for the last scene, a paid level, a new chapter or missing data:
            // lastPlayedChapter is reset to -1 and the menu opens.
            UserData.instance.lastPlayedChapter = -1;
            Singleton<GameController>.instance.goToMenu();
        }
        else if (UIButton.current.name == "MenuBtn")
        {
            GA.API.Design.NewEvent("DialogClose:GameEndPopup:Menu");
            Singleton<GameController>.instance.goToMenu();
        }
    }

    public void disableSelf()
    {
        // Called when a tween finishes; only the reverse (closing) scale tween hides the popup,
        // the opening one leaves it active.
        if (UITweener.current.direction == AnimationOrTween.Direction.Reverse)
        {
            gameObject.SetActive(false);
        }
    }

    public void show()
    {
        // The popup is activated and scaled up one second after show.
        Invoke("showPopup", 1);
    }
    void showPopup()
    {
        gameObject.SetActive(true);
        GetComponent<TweenScale>().PlayForward();
    }
}
