/// <summary>
/// Font sizes for the Philosopher font; TEY is the size of HUD rejection messages.
/// </summary>
public static class Philosopher {
	public const int TEY = 30;
}
