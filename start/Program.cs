// The start program: does the host's part of the start-up scene (the objects the scene holds, the scene list,
// the frames) and no more, then prints what the game logged up to the first level.
using System;
using System.Linq;
using UnityEngine;

public static class StartUp
{
	public const string StartScene = "StartScene";

	/// <summary>Build list: the start-up scene, the level-select scene, then every level of LevelsData.</summary>
	public static string[] Scenes()
	{
		LevelsData levels = Resources.Load<LevelsData>("Data/LevelsData");
		return new[] { StartScene, "LevelsScene" }.Concat(levels.AllChapters.SelectMany(c => c)).ToArray();
	}

	/// <summary>The objects the start-up scene holds.</summary>
	public static void BuildStartScene(string[] scenes)
	{
		GameObject services = new GameObject("Services");
		services.AddComponent<GameConfig>();
		services.AddComponent<AudioManager>();
		services.AddComponent<BaseInitializer>();
		new GameObject("Fading").AddComponent<Fading>();

		GameObject transition = new GameObject("SceneTransition");
		SceneTransitionController controller = transition.AddComponent<SceneTransitionController>();
		controller.loadingLabel = Child(transition, "LoadingLabel").AddComponent<UILabel>();
		controller.loadingLabel.text = "Loading...";
		controller.loadingLabel.gameObject.AddComponent<LoadingLabel>();
		controller.loadingSprite = Child(transition, "LoadingSprite").AddComponent<UI2DSprite>();
		transition.AddComponent<ReadSceneNames>().scenes = scenes;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>Starts the game from its start-up scene and runs frames until it leaves it.</summary>
	public static bool Run(int maxFrames = 3000)
	{
		string[] scenes = Scenes();
		Host.SetScenes(scenes);
		Host.OnSceneLoaded = name => { if (name == StartScene) BuildStartScene(scenes); };
		Application.LoadLevel(StartScene);
		return Host.RunUntil(() => Application.loadedLevelName != StartScene, maxFrames);
	}

	static int Main()
	{
		Host.Reset();
		bool left = Run();
		Console.WriteLine(left ? "Start-up reached " + Application.loadedLevelName : "Start-up did not leave " + StartScene);
		return left ? 0 : 1;
	}
}
