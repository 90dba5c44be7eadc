/*
 * Holds debug hooks: Update throws a NullReferenceException when E is pressed or any touch is
 * active, Log writes a flattened stack trace into guiText, and checkLocalization looks up the
 * localization id of each item and puzzle hint in chapters 0 to 2.
 */
using UnityEngine;

public class Test : MonoBehaviour {

	public GUISkin skin;

	public GameObject obj;

	void Awake () {
	}

	// Use this for initialization
	void Start () {

	}

	void Log(string condition, string stackTrace, LogType type)
	{
		// Double quotes become apostrophes, line breaks become spaces and colons become
		// semicolons, so the trace fits on one line.
		string result = stackTrace
			.Replace ('"', '\'')
				.Replace ('\n', ' ')
				.Replace ('\r', ' ')
				.Replace (':', ';');

		guiText.text = result;
	}

	private void Clicked () {
		Debug.Log("CLICKED");
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.E) || Input.touchCount > 0) {
			throw new System.NullReferenceException();
		}
	}

	private void checkLocalization () {
		LevelsData _levelsData = Resources.Load<LevelsData>("Data/LevelsData");

		for (int chap = 0; chap <= 2; chap++) {
			for (int lev = 1; lev <= _levelsData.AllChapters[chap].Length; lev++) {
				LevelHintsData hintsData = Resources.Load<LevelHintsData>("Data/Level" + chap + "-" + lev);
				//itemHints
				foreach (HintData _hint in hintsData.itemHints) {
					Localization.Get(_hint.localizationId);
				}
				//puzzleHints
				foreach (PuzzleHintData _puzzle in hintsData.puzzleHints) {
					foreach (HintData _hint in _puzzle.hints) {
						Localization.Get(_hint.localizationId);
					}
				}
			}
		}
	}
}
