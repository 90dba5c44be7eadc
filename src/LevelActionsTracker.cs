/*
 * Records a per-level trail of player actions and sends it, with other design events, through the
 * GA design-event API. The object survives scene loads, clears its count and trail whenever a
 * level loads, and listens to GameEvents while enabled. Collected items, item uses other than None
 * or Place, and solved puzzles each append a "Type-id / " segment and raise the count; level
 * completion sends the trail with the count as the event value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelActionsTracker : MonoBehaviour {
    [Serializable]
    public class LevelAction
    {
        public string itemId;
        public string eventName;
        public string description;
    }

    /// <summary>
    /// Ids of items that carry PlaceFromInventory; it is not cleared on level load, so it persists
    /// for the object's whole life.
    /// </summary>
    List<string> placeFromInventoryItems = new List<string>();
    private int actionCount = 0;
    string levelActions = string.Empty;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        GameEnergy.instance.OnManaUsed += onEnergyUsed;
    }

    // Each level's trail starts empty; the object itself lives on across scenes.
    void OnLevelWasLoaded(int level)
    {
        actionCount = 0;
        levelActions = string.Empty;
    }

    void OnEnable()
    {
        GameEvents.onItemCollected += onItemCollected;
        GameEvents.onItemUsed += onItemUsed;
        GameEvents.onPuzzleSolved += onPuzzleSolved;
        GameEvents.onLevelComplete += onLevelComplete;
    }

    void OnDisable()
    {
        GameEvents.onItemCollected -= onItemCollected;
        GameEvents.onItemUsed -= onItemUsed;
        GameEvents.onPuzzleSolved -= onPuzzleSolved;
        GameEvents.onLevelComplete -= onLevelComplete;

        if (GameEnergy.instance != null)
        {
            GameEnergy.instance.OnManaUsed -= onEnergyUsed;
        }
    }

    private void onItemCollected(string itemId)
    {
        if (!placeFromInventoryItems.Contains(itemId))
        {
            actionCount++;
            levelActions += "Collected-" + itemId + " / ";
            GA.API.Design.NewEvent("ItemCollected:" + itemId);
        }

        // Runs after the logging check, so an item with PlaceFromInventory is logged on its first
        // collection and skipped on later ones.
        if (Singleton<Inventory>.instance.getItemById(itemId).GetComponent<PlaceFromInventory>() != null)
        {
            placeFromInventoryItems.Add(itemId);
        }
    }

    private void onItemUsed(string itemId, ItemUsedType useType)
    {
        if (useType != ItemUsedType.None && useType != ItemUsedType.Place )
        {
            actionCount++;
            levelActions += "Used-" + itemId + " / ";
        }
    }

    private void onPuzzleSolved(string puzzleId)
    {
        actionCount++;
        levelActions += "Solved-" + puzzleId + " / ";
        GA.API.Design.NewEvent("PuzzleSolved:" + Application.loadedLevelName + ":" + puzzleId);
    }

    private void onLevelComplete()
    {
        // Example: collecting "key" and then solving "door" sends "Collected-key / Solved-door / "
        // with value 2.
        GA.API.Design.NewEvent("LevelActions:" + Application.loadedLevelName + ":" + levelActions, actionCount);
    }

    void onEnergyUsed(GameEnergy gameEnergy, int usedCount)
    {
        GA.API.Design.NewEvent("EnergyUsed", gameEnergy.Manas);
    }
}
