/// <summary>
/// Progress state of a level; the names are written to userData.xml.
/// </summary>
public enum LevelState
{
	Locked,
	Unlocked,
	Completed
}
