/// <summary>
/// Puzzle that takes the clicks of its PuzzleButton2 buttons.
/// </summary>
public interface PuzzleButtonListener
{
	void OnButtonClick(PuzzleButton2 btn);
}
