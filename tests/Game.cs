using System;
using System.IO;
using UnityEngine;
using Xunit;

// One engine for the whole process: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does (the levels of example/Scenes.cs, Android, 1280x720, a fixed
/// random seed) and drives it through the example's commands. The log is what Debug.Log printed;
/// an "ERROR" in it fails the test when it ends.
/// </summary>
public class Game : IDisposable {
	public readonly StringWriter log = new StringWriter();
	public readonly Commands cmd;
	readonly TextWriter console = Console.Out;

	public Game(string level = "Menu") {
		Console.SetOut(log);
		Host.Reset();
		UnityEngine.Random.seed = 1;
		PlayEvent.isPuzzleComplete = false;
		PlayEvent.isDialogComplete = false;
		Scenes.Register();
		Host.platform = RuntimePlatform.Android;
		Host.SetScreen(1280, 720);
		Host.LoadLevel(level);
		Host.Run(1f);
		cmd = new Commands(log);
	}

	public void Do(params string[] lines) {
		foreach (string line in lines)
			cmd.Run(line);
	}

	/// <summary>Menu, chapter 1, stage 1, through the start popup and the two lines of the opening dialog.</summary>
	public static Game Stage() {
		Game g = new Game();
		g.Do("tap 640 360", "wait 1", "tap 400 360", "wait 5", "tap 640 360", "tap 640 360", "wait 0.5");
		return g;
	}

	public static T Find<T>() where T : UnityEngine.Object {
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	public static GameObject Obj(string name) {
		return GameObject.Find(name);
	}

	public void Dispose() {
		Console.SetOut(console);
		Assert.DoesNotContain("ERROR", log.ToString());
	}
}
