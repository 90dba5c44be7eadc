/*
 * Draws the energy bar: one key sprite per mana slot, lit or dimmed, plus a refill timer and an
 * add button shown only while energy is not full. If the scene has no GameEnergy, Awake creates
 * one, either fresh from the inspector descriptor or restored from PlayerPrefs. While enabled, the
 * component listens to GameEnergy's tick, use and fill events. Ticks only refresh the timer text,
 * and the other events redraw the whole bar.
 */
using UnityEngine;
using System;

public class EnergyUI : MonoBehaviour
{
    public string key_active, key_deactive;
    public UISprite[] keys;
    public UILabel timerLabel;
    public UIButton addBtn;
    public GameObject particlePref;

    public GameEnergyDescriptor tempEnergyDescriptor;

    void Awake()
    {
        if (FindObjectOfType<GameEnergy>() != null )
        {
            return;
        }

        GameObject tempEnergy = new GameObject("GameEnergy_temp");
        GameEnergy en = tempEnergy.AddComponent<GameEnergy>();
        // An empty saved string means there is no earlier state, so the energy starts from the
        // descriptor instead of being restored.
        if (PlayerPrefs.GetString(en.pref_key, string.Empty) == string.Empty)
        {
            // DateTime ticks are 100-nanosecond units, so multiplying by 1E-7 gives seconds:
            // 10,000,000 ticks become 1.0.
            en.Begin(DateTime.Now.Ticks * 1E-7, tempEnergyDescriptor);
        }
        else
        {
            en.BeginFromPrefs(DateTime.Now.Ticks * 1E-7);
        }
    }
    public void addMana()
    {
        GameEnergy.instance.AddMana(1);
    }
	// Use this for initialization
	void Start ()
	{
	    UpdateEnergyBar();
	}

    void OnEnable()
    {
        GameEnergy.instance.OnTick += HandleOnTick;
        GameEnergy.instance.OnManaUsed += HandleOnManaUsed;
        GameEnergy.instance.OnManaFilled += HandleOnManaFilled;
        for (int i = 0; i < keys.Length; i++)
        {
            keys[i].gameObject.SetActive(true);
            // Keys beyond the slot count are hidden. With 5 keys and 3 slots, keys 3 and 4 are
            // turned off.
            if (i >= GameEnergy.instance.TotalManas)
            {
                keys[i].gameObject.SetActive(false);
            }
        }
        UpdateEnergyBar();
    }
    void OnDisable()
    {
        GameEnergy.instance.OnTick -= HandleOnTick;
        GameEnergy.instance.OnManaUsed -= HandleOnManaUsed;
        GameEnergy.instance.OnManaFilled -= HandleOnManaFilled;
    }

    void UpdateEnergyBar()
    {
        GameEnergy energy = GameEnergy.instance;
        // The loop runs to TotalManas, so the keys array must hold at least that many sprites.
        for (int i = 0; i < energy.TotalManas; i++)
        {
            // The check is one-based, so key 0 asks HasMana(1) and key 2 asks HasMana(3).
            if (energy.HasMana(i + 1))
            {
                keys[i].spriteName = key_active;
            }
            else
            {
                keys[i].spriteName = key_deactive;
            }
        }
        // When energy is full, the countdown text is cleared and the add button is hidden.
        if (energy.TotalManas == energy.Manas)
        {
            timerLabel.text = string.Empty; 
            addBtn.gameObject.SetActive(false);
        }
        else
        {
            timerLabel.text = energy.TimeLeftPretty;
            addBtn.gameObject.SetActive(true);
        }
    }

    void HandleOnManaFilled(int count)
    {
        UpdateEnergyBar();
    }

    void HandleOnManaUsed(GameEnergy obj, int used)
    {
        UpdateEnergyBar();
    }

    void HandleOnTick(GameEnergy obj)
    {
        timerLabel.text = obj.TimeLeftPretty;
    }

	// Update is called once per frame
	void Update () {
	}
}
