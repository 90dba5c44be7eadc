using UnityEngine;
using System;

/// <summary>
/// Keys (mana) spent to open levels. Below the total, one key refills every RefillTimePerMana
/// seconds; the state is saved to PlayerPrefs[pref_key] on every change. Times are clock seconds
/// (DateTime ticks * 1E-7) given by the caller and advanced by the frame time.
/// </summary>
public class GameEnergy : Singleton<GameEnergy>
{
	public string pref_key = "energy_state";
	public string notification_body = "Keys are ready!";
	public string notification_message = "Your keys are refilled. Come back and play!";
	public GameEnergyDescriptor descriptor = new GameEnergyDescriptor();

	public event Action<GameEnergy> OnTick;
	public event Action<GameEnergy, int> OnManaUsed;
	public event Action<int> OnManaFilled;

	int manas;
	double now, lastRefill;
	float tickTime;

	public int Manas { get { return manas; } }

	public int TotalManas { get { return descriptor.TotalManas; } }

	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}

	protected override void setDummyValues()
	{
		BeginFromPrefs(DateTime.Now.Ticks * 1E-7);
	}

	/// <summary>
	/// Starts counting from nowSeconds with the given descriptor (null keeps the current one). A saved
	/// snapshot restores its keys and counts the refills due since it was taken.
	/// </summary>
	public void Begin(double nowSeconds, GameEnergyDescriptor d)
	{
		if (d != null) descriptor = d;
		now = nowSeconds;
		manas = descriptor.Manas < 0 ? TotalManas : Mathf.Min(descriptor.Manas, TotalManas);
		lastRefill = descriptor.LastRefillTime > 0 ? descriptor.LastRefillTime : now;
		refill();
		save();
	}

	public void BeginFromPrefs(double nowSeconds)
	{
		string xml = PlayerPrefs.GetString(pref_key, string.Empty);
		Begin(nowSeconds, xml == string.Empty ? null : GameEnergyDescriptor.CreateFromXml(xml));
	}

	public GameEnergyDescriptor getDescriptor()
	{
		return saveState(now);
	}

	/// <summary>
	/// Snapshot with the refill start expressed on the caller's clock.
	/// </summary>
	public GameEnergyDescriptor saveState(double nowSeconds)
	{
		GameEnergyDescriptor d = new GameEnergyDescriptor();
		d.TotalManas = TotalManas;
		d.RefillTimePerMana = descriptor.RefillTimePerMana;
		d.Manas = manas;
		d.LastRefillTime = nowSeconds - (now - lastRefill);
		return d;
	}

	public bool HasMana(int count)
	{
		return manas >= count;
	}

	public void UseMana(int count)
	{
		if (count <= 0 || manas < count) return;
		// The refill countdown starts when the first key of a full set is spent.
		if (manas >= TotalManas) lastRefill = now;
		manas -= count;
		save();
		if (OnManaUsed != null) OnManaUsed(this, count);
	}

	public void AddMana(int count)
	{
		manas = Mathf.Min(TotalManas, manas + count);
		if (manas >= TotalManas) lastRefill = now;
		save();
		if (OnManaFilled != null) OnManaFilled(manas);
	}

	/// <summary>
	/// Time to the next key as "mm:ss"; empty when all keys are there.
	/// </summary>
	public string TimeLeftPretty
	{
		get
		{
			if (manas >= TotalManas) return string.Empty;
			int left = (int)Math.Ceiling(lastRefill + refillTime() - now);
			return string.Format("{0:00}:{1:00}", left / 60, left % 60);
		}
	}

	void Update()
	{
		now += Time.deltaTime;
		refill();
		tickTime += Time.deltaTime;
		if (tickTime >= 1f)
		{
			tickTime %= 1f;
			if (OnTick != null) OnTick(this);
		}
	}

	int refillTime()
	{
		int[] times = descriptor.RefillTimePerMana;
		return times[Mathf.Min(manas, times.Length - 1)];
	}

	void refill()
	{
		bool filled = false;
		while (manas < TotalManas && now - lastRefill >= refillTime())
		{
			lastRefill += refillTime();
			manas++;
			filled = true;
		}
		if (manas >= TotalManas) lastRefill = now;
		if (filled)
		{
			save();
			if (OnManaFilled != null) OnManaFilled(manas);
		}
	}

	void save()
	{
		PlayerPrefs.SetString(pref_key, saveState(now).ToXml());
		PlayerPrefs.Save();
	}
}
