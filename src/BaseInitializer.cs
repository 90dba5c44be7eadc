/*
 * Boots the game once per session. Awake subscribes to GameConfig's newConfigDataLoaded and
 * initializes the achievement service. Start logs in, keeps this object alive across scenes,
 * starts analytics and starts the energy system from saved state or from scratch. The main startup
 * work waits for NewConfigDataLoaded, which reapplies energy settings from config, initializes the
 * Soomla store, grants first-run coins and loads the first scene. The "firstTime" PlayerPrefs flag
 * is read in both NewConfigDataLoaded and startGame but written only in startGame.
 */
using System;
using Soomla.Store;
using UnityEngine;

public class BaseInitializer : Singleton<BaseInitializer>
{
	public StoreType storeType;
	public PlayroomStoreEventHandler eventListener;

	protected override void Awake ()
	{
		base.Awake ();

        GameConfig.instance.newConfigDataLoaded += NewConfigDataLoaded;

		ServiceLocator.getAchievementService().Initialization();
    }

	void Start ()
	{
		ServiceLocator.getAchievementService().Login(null);

	    DontDestroyOnLoad(gameObject);
		Application.targetFrameRate = 2000;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		GA.SettingsGA.SetKeys("YOUR_GAME_KEY","YOUR_SECRET_KEY");
		GA.API.Design.NewEvent("GameStart");

		eventListener = new PlayroomStoreEventHandler();

        GameEnergy energy = GameEnergy.instance;
        // Energy starts fresh when nothing is saved under energy.pref_key; otherwise it resumes
        // from the saved prefs.
        if (PlayerPrefs.GetString(energy.pref_key, string.Empty) == string.Empty)
        {
            // Ticks count 100-nanosecond units, so multiplying by 1E-7 gives seconds; 10,000,000
            // ticks become 1.0.
            energy.Begin(DateTime.Now.Ticks * 1E-7, null);
        }
        else
        {
			energy.BeginFromPrefs(DateTime.Now.Ticks * 1E-7);
        }
	}

    void NewConfigDataLoaded(bool success)
    {
        GameEnergy energy = GameEnergy.instance;
        GameEnergyDescriptor descriptor = energy.getDescriptor();
        int totalManas = GameConfig.instance.Get("TotalManas", descriptor.TotalManas);
        JSONObject timePerMana = GameConfig.instance.Get<JSONObject>("RefillTimePerMana", new JSONObject());

        GameEnergy.instance.notification_body = GameConfig.instance.Get("energy_refill_title",GameEnergy.instance.notification_body);
        GameEnergy.instance.notification_message = GameConfig.instance.Get("energy_refill_message",GameEnergy.instance.notification_message);
        // The descriptor is replaced and energy restarted only when config holds a non-empty
        // RefillTimePerMana array. For [60, 120], perMana becomes {60, 120}, and TotalManas takes
        // the config value or else the descriptor's own.
        if (timePerMana.Count > 0)
        {
            int[] perMana = new int[timePerMana.Count];
            for (int i = 0; i < perMana.Length; i++)
            {
                perMana[i] = int.Parse(timePerMana[i].ToString());
            }
            descriptor.TotalManas = totalManas;
            descriptor.RefillTimePerMana = perMana;
            energy.Begin(DateTime.Now.Ticks * 1E-7, descriptor);
        }

        if(success)
        {
            PlayroomStoreAssets.UpdateFromConfig();
        }

        Singleton<DailyRewardController>.instance.updateDataFromConfig(success);

        // The store is initialized whether or not the config load succeeded; only the asset update
        // above depends on success.
        SoomlaStore.Initialize(new PlayroomStoreAssets());


		bool firstTime = PlayerPrefs.GetInt("firstTime", 0) == 0;
		if (firstTime)
		{
			StoreInventory.GiveItem("currency_coin",200);
		}

        startGame();
    }

    void startGame()
    {
        if(FindObjectOfType<GameController>() == null)
        {
            // The first-run flag is set only here, and only when no GameController is in the
            // scene.
            bool firstTime = PlayerPrefs.GetInt("firstTime", 0) == 0;
            if (firstTime)
            {
                FindObjectOfType<Fading>().loadLevel("Level0-1", 0);
                PlayerPrefs.SetInt("firstTime", 1);
                PlayerPrefs.Save();
            }
            else
            {
                FindObjectOfType<Fading>().loadLevel("LevelsScene",0);
            }
        }
    }

	void OnApplicationQuit()
	{
		GA.API.Design.NewEvent("GameQuit");
	}
}
