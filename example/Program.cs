using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. It builds the scene, starts it, and turns typed commands into the
/// host's input: wait SECONDS, key NAME, tap OBJECT, pause, resume, offline, online, quit.
/// </summary>
public static class Program
{
	public static void Main(string[] iArgs)
	{
		GameModel.isTestMode = Array.IndexOf(iArgs, "--test-mode") >= 0;
		GameScene.Build();
		EngineHost.StartScene();
		EngineHost.Step(1f / 60f);

		string line;
		while (!EngineHost.hasQuit && (line = Console.ReadLine()) != null)
		{
			Run(line.Trim().Split(' ', 2));
		}
		EngineHost.Quit();
	}

	private static void Run(string[] iCommand)
	{
		string argument = iCommand.Length > 1 ? iCommand[1].Trim() : string.Empty;
		switch (iCommand[0])
		{
			case "wait":
				float seconds;
				float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds);
				EngineHost.Wait(seconds);
				break;
			case "key":
				EngineHost.PressKey(argument);
				EngineHost.Step(1f / 60f);
				break;
			case "tap":
				Tap(argument);
				break;
			case "pause":
				EngineHost.Pause(true);
				break;
			case "resume":
				EngineHost.Pause(false);
				EngineHost.Step(1f / 60f);
				break;
			case "offline":
				EngineHost.SetReachability(NetworkReachability.NotReachable);
				break;
			case "online":
				EngineHost.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
				break;
			case "quit":
				EngineHost.Quit();
				break;
			case "":
				break;
			default:
				Console.WriteLine("Commands: wait SECONDS, key NAME, tap OBJECT, pause, resume, offline, online, quit");
				break;
		}
	}

	/// <summary>Taps the named object's button, then lets a frame pass.</summary>
	private static void Tap(string iName)
	{
		GameObject target = GameObject.Find(iName);
		UIButton uiButton = target == null ? null : target.GetComponent<UIButton>();
		tk2dButton tkButton = target == null ? null : target.GetComponent<tk2dButton>();
		if (uiButton != null)
		{
			uiButton.Tap();
		}
		else if (tkButton != null)
		{
			tkButton.Press();
		}
		else
		{
			Console.WriteLine("No button named " + iName);
		}
		EngineHost.Step(1f / 60f);
	}
}
