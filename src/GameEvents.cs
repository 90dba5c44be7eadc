using System;

/// <summary>
/// Game-wide progress events; each raiser calls its listeners at once and does nothing without any.
/// </summary>
public static class GameEvents
{
	public static event Action<string> onItemCollected;
	public static event Action<string, ItemUsedType> onItemUsed;
	public static event Action<string> onPuzzleSolved;
	public static event Action onLevelComplete;

	public static void ItemCollected(string itemId)
	{
		if (onItemCollected != null) onItemCollected(itemId);
	}

	public static void ItemUsed(string itemId, ItemUsedType type)
	{
		if (onItemUsed != null) onItemUsed(itemId, type);
	}

	// Raised by ShowPuzzle; nothing in the game listens for it.
	public static void PuzzleOpened(string objectId)
	{
	}

	public static void PuzzleSolved(string objectId)
	{
		if (onPuzzleSolved != null) onPuzzleSolved(objectId);
	}

	public static void LevelComplete()
	{
		if (onLevelComplete != null) onLevelComplete();
	}
}
