/// <summary>
/// Font sizes for the Philosopher font.
/// </summary>
public static class Philosopher {
	public const int MessageFontSize = 30;
}
