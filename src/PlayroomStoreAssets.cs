/*
 * The static constructor builds every item from the default prices, and UpdateFromConfig replaces
 * those defaults with GameConfig values and then builds again. The IStoreAssets getters hand out
 * whatever the latest build made. All state is static, so every instance shares it. Building reads
 * the LevelsData resource at Data/LevelsData to find which levels are sold.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using Soomla.Store;

/// <summary>
/// Store catalogue: coins, coin packs and a key refill sold on the market, and the last
/// paidLevelsPerChapter levels of every story chapter sold as "pr_l<chapter>_<n>". Prices can be
/// overridden from GameConfig ("price_<itemId>", "price_paid_level", "paidLevelsPerChapter").
/// </summary>
public class PlayroomStoreAssets : IStoreAssets
{
	const string REFILL_KEYS_ITEM_ID = "pr_refill_keys";

	public static VirtualCurrency SOFT_CURRENCY = new VirtualCurrency("Coins", "Soft currency", "currency_coin");
	public static VirtualCategory LEVELS_CATEGORY;

	static VirtualCurrencyPack[] COIN_PACKS;
	static VirtualGood REFILL_KEYS;
	static VirtualGood[] LEVELS;

	static int[] packAmounts = { 100, 500, 1200 };
	static double[] packPrices = { 0.99, 3.99, 7.99 };
	static double refillPrice = 0.99;
	static double levelPrice = 1.99;
	static int paidLevelsPerChapter = 1;

	static PlayroomStoreAssets()
	{
		build();
	}

	public static void UpdateFromConfig()
	{
		for (int i = 0; i < packAmounts.Length; i++)
		{
			// The key follows the pack size, so the 500-coin pack reads "price_coins_500"; a
			// missing or unparsable value keeps the current price.
			packPrices[i] = getPrice("price_coins_" + packAmounts[i], packPrices[i]);
		}
		refillPrice = getPrice("price_" + REFILL_KEYS_ITEM_ID, refillPrice);
		levelPrice = getPrice("price_paid_level", levelPrice);
		// With 0, no level of any chapter is sold.
		paidLevelsPerChapter = GameConfig.instance.Get("paidLevelsPerChapter", paidLevelsPerChapter);
		build();
	}

	static double getPrice(string key, double current)
	{
		double price;
		// The current price is passed as the default in invariant form, so a missing key parses
		// back to the same value.
		string value = GameConfig.instance.Get(key, current.ToString(CultureInfo.InvariantCulture));
		// Invariant culture keeps "0.99" readable where the device culture writes decimals with a
		// comma.
		return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out price) ? price : current;
	}

	static void build()
	{
		COIN_PACKS = new VirtualCurrencyPack[packAmounts.Length];
		for (int i = 0; i < packAmounts.Length; i++)
		{
			string id = "coins_" + packAmounts[i];
			COIN_PACKS[i] = new VirtualCurrencyPack(packAmounts[i] + " Coins", packAmounts[i] + " coins", id,
				packAmounts[i], SOFT_CURRENCY.ItemId, new PurchaseWithMarket(id, packPrices[i]));
		}
		REFILL_KEYS = new SingleUseVG("Refill keys", "Refills all keys", REFILL_KEYS_ITEM_ID,
			new PurchaseWithMarket(REFILL_KEYS_ITEM_ID, refillPrice));

		List<string> levelIds = new List<string>();
		string[][] chapters = Resources.Load<LevelsData>("Data/LevelsData").AllChapters;
		// Chapter 0 is the tutorial and stays free.
		for (int c = 1; c < chapters.Length; c++)
		{
			// With 10 levels in a chapter and paidLevelsPerChapter 1, l runs from 9 to 9, so only
			// the last level is sold.
			for (int l = chapters[c].Length - paidLevelsPerChapter; l < chapters[c].Length; l++)
			{
				// "Level2-10" is sold as "pr_l2_10".
				levelIds.Add("pr_l" + chapters[c][l].Substring("Level".Length).Replace("-", "_"));
			}
		}
		LEVELS = new VirtualGood[levelIds.Count];
		for (int i = 0; i < levelIds.Count; i++)
		{
			// The id "pr_l2_10" gives the title "Level 2_10".
			LEVELS[i] = new LifetimeVG("Level " + levelIds[i].Substring("pr_l".Length), "Unlocks the level", levelIds[i],
				new PurchaseWithMarket(levelIds[i], levelPrice));
		}
		// The category lists the same level ids as LEVELS, so each sold level belongs to it.
		LEVELS_CATEGORY = new VirtualCategory("Levels", levelIds);
	}

	public int GetVersion()
	{
		return 1;
	}

	public VirtualCurrency[] GetCurrencies()
	{
		return new VirtualCurrency[] { SOFT_CURRENCY };
	}

	public VirtualGood[] GetGoods()
	{
		List<VirtualGood> goods = new List<VirtualGood>(LEVELS);
		// Refill keys come first, then the levels in chapter order.
		goods.Insert(0, REFILL_KEYS);
		return goods.ToArray();
	}

	public VirtualCurrencyPack[] GetCurrencyPacks()
	{
		// Returns the shared static array itself, which the next build replaces.
		return COIN_PACKS;
	}

	public VirtualCategory[] GetCategories()
	{
		return new VirtualCategory[] { LEVELS_CATEGORY };
	}
}
