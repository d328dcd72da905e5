/*
 * Checks how the game keeps and restores its state: saving and rebooting, going to the background
 * and back, syncing time with the game server, quitting, store purchases, free ads and objectives.
 * Frame steps the engine host by one sixtieth of a second, which the server and store replies
 * below need before their effects show. TestScene.Boot with iKeepSaveFolder keeps the saved files,
 * so the next boot loads them. Static switches such as the app version, the reply delay and the
 * paid flag are set back after use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

public class SaveServiceTests
{
	private static void Frame()
	{
		EngineHost.Step(1f / 60f);
	}

	[Fact]
	public void BootRestoresSaveAndAnUpdateResetsRateCount()
	{
		TestScene.Boot();
		GameModel gm = GameModel.instance;
		Assert.True(gm.isNewGame);
		// These settings and the state below are changed so the reboot must restore them, and
		// SaveGame writes them all together.
		GameModel.SetGameMuted(true);
		GameModel.SetBossVoiceVolume(0.1f);
		GameModel.SetBossTalkBubble(false);
		GameModel.SetAllowNotifications(false);
		GameModel.showLockedCustomizationPanel = false;
		gm.AddCoins(10000f, IncomeType.None);
		Assert.True(gm.BuyStage(StageID.Russia));
		Assert.True(gm.BuyCoinWeapon(WeaponID.Pistol));
		Assert.True(gm.UpgradeWeapon(WeaponID.Bat));
		gm.bossModel.AddBossKill(true);
		gm.objectiveModel.CollectObjective(0);
		AdsModel.instance.rateGameCount = 3;
		float coins = gm.playerModel.coins;
		gm.SaveGame();

		// Booting again with the save folder kept loads the save: isNewGame turns false and every
		// value set above comes back.
		TestScene.Boot(iKeepSaveFolder: true);
		gm = GameModel.instance;
		Assert.False(gm.isNewGame);
		Assert.True(GameModel.gameMuted);
		Assert.Equal(0.1f, GameModel.bossVoiceVolume);
		Assert.False(GameModel.bossTalkBubbleIsOn);
		Assert.Equal(Language.English, GameModel.language);
		Assert.False(GameModel.allowNotification);
		Assert.False(GameModel.showLockedCustomizationPanel);
		Assert.Equal(coins, gm.playerModel.coins);
		Assert.True(gm.GetStageInfo(StageID.Russia).isOwned);
		Assert.Equal(WeaponLevel.Unlocked, gm.GetWeaponLevel(WeaponID.Pistol));
		Assert.Equal(WeaponLevel.Maxed, gm.GetWeaponLevel(WeaponID.Bat));
		Assert.Equal(1, gm.bossModel.totalBossKills);
		// Passing true to AddBossKill counted one crown kill as well.
		Assert.Equal(1, gm.bossModel.crownKills);
		Assert.Equal(1, gm.objectiveModel.objectiveA);
		Assert.Equal(3, AdsModel.instance.rateGameCount);

		string version = GameModel.appVersion;
		// A boot under a different app version keeps the save but resets the rate count to 0. The
		// finally block sets the version back even if the boot throws, so later boots use the
		// version read before.
		try
		{
			GameModel.appVersion = "1.1.0";
			TestScene.Boot(iKeepSaveFolder: true);
		}
		finally
		{
			GameModel.appVersion = version;
		}
		Assert.False(GameModel.instance.isNewGame);
		Assert.Equal(0, AdsModel.instance.rateGameCount);
		Assert.Equal(coins, GameModel.instance.playerModel.coins);
	}

	[Fact]
	public void BackgroundSavesAndSchedulesAndResumeResyncs()
	{
		TestScene.Boot();
		Frame();
		string saveFile = Path.Combine(EngineHost.dataPath, "savefile.json");
		// Booting and one frame write no save file.
		Assert.False(File.Exists(saveFile));
		LocalNotifications.Schedule("old", DateTime.UtcNow.AddHours(1));

		// Going to the background writes the save and replaces the scheduled old notification with
		// one new one due within two days. A second pause still leaves only one.
		EngineHost.Pause(true);
		Assert.True(File.Exists(saveFile));
		LocalNotifications.Notification next = Assert.Single(LocalNotifications.scheduled);
		Assert.NotEqual("old", next.message);
		Assert.InRange(next.fireDateUTC, DateTime.UtcNow, DateTime.UtcNow.AddDays(2));
		EngineHost.Pause(true);
		Assert.Single(LocalNotifications.scheduled);

		// Turning notifications off clears the scheduled ones at once, and later pauses schedule
		// none.
		GameModel.SetAllowNotifications(false);
		Assert.Empty(LocalNotifications.scheduled);
		EngineHost.Pause(true);
		Assert.Empty(LocalNotifications.scheduled);

		int coinUpdates = 0;
		List<bool> states = new List<bool>();
		GameModel.updateCoinsDelegate += c => coinUpdates++;
		GameModel.gHConnectionStateChangedDelegate += states.Add;
		// After a message is posted while in the background, resuming and stepping one frame give
		// one coin update and the message as unread. The connection is also seen as lost and then
		// regained.
		GameServer.PostNotification("welcome back");
		EngineHost.Pause(false);
		Frame();
		Assert.Equal(1, coinUpdates);
		Assert.Equal(new[] { "welcome back" }, NotificationModel.instance.unreadNotifications);
		Assert.Equal(new[] { false, true }, states);
	}

	[Fact]
	public void ServerTimeSetsOffsetReportsOnceRetriesSlowRepliesAndFailsOffline()
	{
		TestScene.Boot();
		GameModel gm = GameModel.instance;
		List<bool> states = new List<bool>();
		GameModel.gHConnectionStateChangedDelegate += states.Add;
		gm.playerModel.playerInfo.deviceTimeOffset = TimeSpan.FromHours(5);
		Frame();
		// The planted 5-hour offset is back near 0 after the first frame, so the boot's sync has
		// answered by then.
		Assert.InRange(gm.GetDeviceTimeOffset().TotalSeconds, -1, 1);
		gm.SyncServerTimeOffset();
		Frame();
		// Only one true appears although two syncs have answered, so the listener is told once
		// here rather than once per reply.
		Assert.Equal(new[] { true }, states);

		// Replies now take 1.05 seconds of real time, so the loop sleeps 20 ms per frame, for up
		// to about 10 seconds, until the connection comes back.
		GameServer.replyDelaySeconds = 1.05;
		string log = TestScene.Logged(() =>
		{
			gm.SetIsConnectedToGHServer(false);
			gm.SyncServerTimeOffset();
			for (int i = 0; i < 500 && !gm.isConnectedToGHServer; i++)
			{
				Frame();
				Thread.Sleep(20);
			}
		});
		GameServer.replyDelaySeconds = 0;
		Assert.True(gm.isConnectedToGHServer);
		// Four replies reached the handler and three were rejected as too slow, so the connection
		// came from the fourth.
		Assert.Equal(4, Regex.Matches(log, "GetServerTimeOffsetSuccessfulHanlder").Count);
		Assert.Equal(3, Regex.Matches(log, "delay is too long").Count);

		states.Clear();
		// With no network the sync fails and the listener hears only false.
		EngineHost.SetReachability(NetworkReachability.NotReachable);
		gm.SyncServerTimeOffset();
		Frame();
		Assert.False(gm.isConnectedToGHServer);
		Assert.Equal(new[] { false }, states);
	}

	[Fact]
	public void QuitSavesTheGame()
	{
		TestScene.Boot();
		GameModel.instance.AddCoins(777f, IncomeType.None);
		float coins = GameModel.instance.playerModel.coins;
		// Quitting writes savefile.json, and the latest save's player JSON holds the coins from
		// before quitting.
		EngineHost.Quit();
		Assert.True(File.Exists(Path.Combine(EngineHost.dataPath, "savefile.json")));
		SaveFile saved = GameModel.instance.saveModel.GetLatestSaveFile();
		Dictionary<string, object> player = MiniJSON2.Json.Deserialize(saved.playerModelSaveString) as Dictionary<string, object>;
		Assert.Equal(coins, GHTool.GetFloatFromDict("coins", player));
	}

	[Fact]
	public void IAPShowsStorePricesAndPaysOnlyWhenPaid()
	{
		TestScene.Boot();
		IAPModel iap = IAPModel.instance;
		PlayerModel player = GameModel.instance.playerModel;
		int loaded = 0;
		IAPModel.iAPLoadedDelegate += () => loaded++;
		// Before the store loads, a built-in price string is shown. One frame loads the store,
		// calls the listener once and swaps in the store's own format.
		Assert.Equal("$1.99", iap.GetIAPFormattedPrice(IAPItem.coins2));
		Frame();
		Assert.Equal(1, loaded);
		Assert.Equal("USD 1.99", iap.GetIAPFormattedPrice(IAPItem.coins2));

		float coins = player.coins;
		// Without payment the purchase changes nothing and isn't counted.
		iap.PurchaseIAP(IAPItem.coins2, IAPConvertType.None, "");
		Assert.Equal(coins, player.coins);
		Assert.Equal(0, player.playerInfo.totalPurchases);

		// With the flag set, coins2 gives 2500 coins and diamonds1 gives 10 diamonds. The flag is
		// static, so it is cleared right after.
		BillingStore.paidForTest = true;
		float diamonds = player.diamonds;
		iap.PurchaseIAP(IAPItem.coins2, IAPConvertType.None, "");
		iap.PurchaseIAP(IAPItem.diamonds1, IAPConvertType.None, "");
		BillingStore.paidForTest = false;
		Assert.Equal(coins + 2500f, player.coins);
		Assert.Equal(diamonds + 10f, player.diamonds);
		Assert.Equal(2, player.playerInfo.totalPurchases);
	}

	[Fact]
	public void FreeAdsPayOnceWatchedAndNothingOffline()
	{
		TestScene.Boot();
		PlayerModel player = GameModel.instance.playerModel;
		float coins = player.coins;
		float diamonds = player.diamonds;
		// Watching one free ad of each kind pays 100 coins and 1 diamond, and offline neither
		// pays.
		AdsModel.instance.DoNextFreeCoinAds();
		AdsModel.instance.DoNextFreeDiamondAds();
		Assert.Equal(coins + 100f, player.coins);
		Assert.Equal(diamonds + 1f, player.diamonds);

		EngineHost.SetReachability(NetworkReachability.NotReachable);
		AdsModel.instance.DoNextFreeCoinAds();
		AdsModel.instance.DoNextFreeDiamondAds();
		Assert.Equal(coins + 100f, player.coins);
		Assert.Equal(diamonds + 1f, player.diamonds);
	}

	[Fact]
	public void CollectObjectivePaysOnceAndMovesOn()
	{
		TestScene.Boot();
		GameModel gm = GameModel.instance;
		float coins = gm.playerModel.coins;
		// Collecting the current objective pays 100 and moves objectiveA from 0 to 1, and
		// collecting 0 again pays nothing.
		gm.objectiveModel.CollectObjective(gm.objectiveModel.objectiveA);
		Assert.Equal(coins + 100f, gm.playerModel.coins);
		Assert.Equal(1, gm.objectiveModel.objectiveA);
		gm.objectiveModel.CollectObjective(0);
		Assert.Equal(coins + 100f, gm.playerModel.coins);

		// Pressing key 3 pays 250 more (350 over the start) and moves objectiveA to 2.
		TestScene.Key("3");
		Assert.Equal(coins + 350f, gm.playerModel.coins);
		Assert.Equal(2, gm.objectiveModel.objectiveA);
	}
}
