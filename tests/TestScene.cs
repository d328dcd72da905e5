using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the start's scene as a new launch of the game would: a fresh engine, the game's statics as a new
/// process has them, and (unless kept) an empty save folder.
/// </summary>
public static class TestScene
{
	public static void Boot(bool iKeepSaveFolder = false, bool iTestMode = true)
	{
		EngineHost.Reset();
		if (!iKeepSaveFolder)
		{
			EngineHost.dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		}
		GameModel.isTestMode = iTestMode;
		GameModel.updateCoinsDelegate = null;
		GameModel.updateDiamondsDelegate = null;
		GameModel.updateHeartsDelegate = null;
		GameModel.changedLanguageDelegate = null;
		GameModel.gHConnectionStateChangedDelegate = null;
		BossScript.bossDeathDelegate = null;
		BossScript.alreadyPlayedIntro = false;
		IAPModel.iAPLoadedDelegate = null;
		HUD.isMainMenuOpen = false;
		BillingStore.paidForTest = false;
		GameServer.replyDelaySeconds = 0;
		GameServer.inbox.Clear();
		LocalNotifications.scheduled.Clear();
		SetStatic(typeof(EveryplayManager), "isConfigured", false);
		SetStatic(typeof(EveryplayManager), "everyplaySpawned", false);
		SetStatic(typeof(OfficeObjectLWFSprite), "availableTextures", null);
		GameScene.Build();
		EngineHost.StartScene();
		EngineHost.Step(1f / 60f);
	}

	public static void Wait(float iSeconds)
	{
		EngineHost.Wait(iSeconds);
	}

	/// <summary>Presses the key for one frame.</summary>
	public static void Key(string iName)
	{
		EngineHost.PressKey(iName);
		EngineHost.Step(1f / 60f);
	}

	/// <summary>Runs the action and returns what it logged.</summary>
	public static string Logged(Action iAction)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			iAction();
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}

	public static T Find<T>(string iName) where T : Component
	{
		return GameObject.Find(iName).GetComponent<T>();
	}

	private static void SetStatic(Type iType, string iField, object iValue)
	{
		iType.GetField(iField, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, iValue);
	}
}
