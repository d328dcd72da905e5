/*
 * Checks start-up, saving, test-mode keys, options and the shop panels against a freshly booted
 * game. Every test starts with TestScene.Boot. The helpers Tile, Child and Panel build the bank
 * tile and funding panel by hand, adding a child object for each part the scripts expect, and then
 * call their init methods. Some checks depend on timing: prices, free rewards and quitting are
 * only asserted after short Wait calls. Random-dependent panel choices are pinned by reseeding
 * before each draw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstBootIsANewGameLoadedAndSynced()
	{
		// Boot does not clear the registration-event list, so the count is taken first and the
		// boot must add exactly one.
		int events = Fiksu.uploadedRegistrationEvents.Count;
		TestScene.Boot();
		GameModel gm = GameModel.instance;
		PlayerModel player = gm.playerModel;
		Assert.True(gm.isNewGame);
		Assert.Equal(8, player.hearts);
		Assert.Equal(3500f, player.coins);
		Assert.Equal(GameModel.appVersion, player.playerInfo.installedVersion);
		Assert.True((DateTime.UtcNow - player.playerInfo.installedDateTime).TotalMinutes < 1);
		Assert.Equal(events + 1, Fiksu.uploadedRegistrationEvents.Count);
		Assert.Equal(Language.English, GameModel.language);
		Assert.True(LoadingModel.instance.isDoneLoading);
		// The server connection is only expected after two more frames.
		TestScene.Wait(2f / 60f);
		Assert.True(gm.isConnectedToGHServer);
	}

	[Fact]
	public void BackKeyAsksToQuitAndQuitSaves()
	{
		TestScene.Boot();
		string save = Path.Combine(EngineHost.dataPath, "savefile.json");
		TestScene.Key("escape");
		PanelScript panel = TestScene.Find<PanelScript>("ConfirmationPanel(Clone)");
		Assert.Equal(L(131), panel.title.Text);
		Assert.Equal(L(132), panel.text.Text);
		// No save file exists until quitting is confirmed; 0.02 s after Yes, the quit flag is set
		// and the file has been written.
		Assert.False(File.Exists(save));
		TestScene.Find<UIButton>("YesButton").Tap();
		TestScene.Wait(0.02f);
		Assert.True(EngineHost.hasQuit);
		Assert.True(File.Exists(save));

		int events = Fiksu.uploadedRegistrationEvents.Count;
		// Boot(true) keeps the save folder, so this boot loads the save: it is not a new game and
		// uploads no new registration event.
		TestScene.Boot(true);
		Assert.False(GameModel.instance.isNewGame);
		Assert.Equal(3500f, GameModel.instance.playerModel.coins);
		Assert.Equal(events, Fiksu.uploadedRegistrationEvents.Count);
	}

	[Fact]
	public void TestModeKeys()
	{
		TestScene.Boot();
		GameModel gm = GameModel.instance;
		PlayerModel player = gm.playerModel;
		List<bool> crowns = new List<bool>();
		BossScript.bossDeathDelegate += (d, w, b, crown) => crowns.Add(crown);
		ParticleSystem blizzard = TestScene.Find<ParticleSystem>("Blizzard");
		// Emission is zeroed first, so a rate above zero after the kill shows the kill restarted
		// it.
		blizzard.emissionRate = 0f;

		TestScene.Key("x");
		Assert.Equal(1, gm.sessionKillCount);
		Assert.Equal(1, gm.bossModel.totalBossKills);
		Assert.True(blizzard.emissionRate > 0f);
		// Key 7 makes the next kill a crown kill, giving crown flags false then true.
		TestScene.Key("7");
		TestScene.Key("x");
		Assert.Equal(new List<bool> { false, true }, crowns);
		Assert.Equal(1, gm.bossModel.crownKills);

		TestScene.Key("0");
		// Key 0 adds 30000 coins to the starting 3500 and sets diamonds to 30000.
		Assert.Equal(33500f, player.coins);
		Assert.Equal(30000f, player.diamonds);
		TestScene.Key("a");
		Assert.NotNull(GameObject.Find("StageSecret(Clone)"));
		Assert.Null(GameObject.Find("StageOffice"));
		TestScene.Key("6");
		Assert.Equal(2, gm.weaponModel.GetWeaponPartInfo(WeaponPartID.Water).count);
		Assert.Equal(1, gm.weaponModel.GetWeaponPartInfo(WeaponPartID.Gold).count);
		TestScene.Key("1");
		Assert.StartsWith("You are rewarded with 5 diamonds.", HUD.instance.narrator.currentMessage);
		TestScene.Key("2");
		Assert.EndsWith("rewarded with 15 diamonds!", HUD.instance.narrator.currentMessage);
		TestScene.Key("3");
		Assert.Equal(1, gm.objectiveModel.objectiveA);
		// Key 3 completes objective A and adds 100 coins, 33500 to 33600.
		Assert.Equal(33600f, player.coins);

		string output = TestScene.Logged(() => { TestScene.Key("k"); TestScene.Key("8"); });
		Assert.Contains("Multiplier: 100%, or 1 ( level 1 upgraded 0)", output);
		Assert.Contains("Error: 0", output);

		// A boot outside test mode with a new folder: key 0 must leave the starting 3500 coins
		// untouched.
		TestScene.Boot(false, false);
		TestScene.Key("0");
		Assert.Equal(3500f, GameModel.instance.playerModel.coins);
	}

	[Fact]
	public void OptionsReachSoundVolumeAndListeners()
	{
		TestScene.Boot();
		AudioSource source = (AudioSource)SoundManager.instance.PlayMusic(new AudioClip("Music", 9f), MusicChannel.None, 1f, true, null);
		GameModel.SetGameMuted(true);
		Assert.True(source.mute);
		GameModel.SetBossVoiceVolume(0.8f);
		// 0.8 is clamped to 0.25, while 0.1 passes through, so 0.25 is the upper bound.
		Assert.Equal(0.25f, GameModel.bossVoiceVolume);
		GameModel.SetBossVoiceVolume(0.1f);
		Assert.Equal(0.1f, GameModel.bossVoiceVolume);
		List<Language> heard = new List<Language>();
		GameModel.changedLanguageDelegate += heard.Add;
		// The language is already English, yet the listener still fires once.
		GameModel.instance.ChangeLanguage(Language.English);
		Assert.Equal(new List<Language> { Language.English }, heard);
	}

	private static string L(int iID)
	{
		return Localization.GetLocalizedString(iID);
	}

	private static BankMenuItemScript Tile(BankItemID iID, List<BankItemID> iTaps)
	{
		BankMenuItemScript tile = new GameObject("BankItem").AddComponent<BankMenuItemScript>();
		tile.itemPrice = Child<SpriteText>(tile.gameObject);
		tile.itemReward = Child<SpriteText>(tile.gameObject);
		tile.clickArea = Child<UIButton>(tile.gameObject);
		// The three child parts are wired before InitScript, and taps are reported through the
		// iTaps.Add callback.
		tile.InitScript(iID, iTaps.Add);
		return tile;
	}

	private static T Child<T>(GameObject iParent) where T : Component
	{
		GameObject child = new GameObject(typeof(T).Name);
		child.transform.parent = iParent.transform;
		return child.AddComponent<T>();
	}

	[Fact]
	public void BankTilePricesTapsAndHotIcon()
	{
		TestScene.Boot();
		List<BankItemID> taps = new List<BankItemID>();
		BankMenuItemScript tile = Tile(BankItemID.Coins3, taps);
		Assert.Equal("$4.99", tile.itemPrice.Text);
		Assert.Equal("x6000", tile.itemReward.Text);
		TestScene.Wait(0.1f);
		// The placeholder "$4.99" is replaced by the store's price string 0.1 s later.
		Assert.Equal("USD 4.99", tile.itemPrice.Text);
		foreach (BankItemID free in new[] { BankItemID.FreeCoin, BankItemID.FreeDiamond })
		{
			BankMenuItemScript freeTile = Tile(free, taps);
			Assert.Equal("FREE", freeTile.itemPrice.Text);
			Assert.Equal("", freeTile.itemReward.Text);
		}

		tile.clickArea.Tap();
		Assert.Equal(BankItemID.Coins3, Assert.Single(taps));
		EngineHost.SetReachability(NetworkReachability.NotReachable);
		// With no network, the tap is not reported and an alert panel opens instead.
		tile.clickArea.Tap();
		Assert.Single(taps);
		PanelScript alert = TestScene.Find<PanelScript>("AlertPanel(Clone)");
		Assert.Equal(L(46), alert.title.Text);
		Assert.Equal("Internet is requred for this action.", alert.text.Text);

		GameObject icon = new GameObject("HotIcon");
		tile.AddHotIcon(icon);
		Assert.Equal(tile.transform, icon.transform.parent);
		tile.StartPulsateHotIcon();
		TestScene.Wait(0.1f);
		// Pulsing does nothing while the main menu is closed; once HUD.isMainMenuOpen is set, the
		// icon grows above scale 1.
		Assert.Equal(Vector3.one, icon.transform.localScale);
		HUD.isMainMenuOpen = true;
		tile.StartPulsateHotIcon();
		TestScene.Wait(0.1f);
		Assert.True(icon.transform.localScale.x > 1f);

		tile.itemReward.transform.localPosition = Vector3.zero;
		tile.itemReward.SetCharacterSize(0.076f);
		// RemoveBonusAmount moves the reward text to a fixed spot and sets its character size to
		// 0.11.
		tile.RemoveBonusAmount();
		Assert.Equal(new Vector3(0.0628f, 0.031f, -0.05f), tile.itemReward.transform.localPosition);
		Assert.Equal(0.11f, tile.itemReward.characterSize);

		UnityEngine.Object.Destroy(tile.gameObject);
		TestScene.Wait(0.1f);
		// After the tile is destroyed, no IAP-loaded handler may target a destroyed object, so the
		// tile must unsubscribe.
		Assert.All(IAPModel.iAPLoadedDelegate.GetInvocationList(), d => Assert.True((UnityEngine.Object)d.Target));
	}

	private static FundingPanelScript Panel(bool iIsDiamond, float iNeed)
	{
		GameObject panelGO = new GameObject("FundingPanel");
		FundingPanelScript panel = panelGO.AddComponent<FundingPanelScript>();
		Transform freeBlock = Child<tk2dSprite>(panelGO).transform;
		// Every public field of GameObject or Component type gets its own new child. freeButton
		// goes under the extra sprite block so that block's active state can be checked.
		foreach (var field in typeof(FundingPanelScript).GetFields())
		{
			if (field.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(field.FieldType))
			{
				GameObject child = new GameObject(field.Name);
				child.transform.parent = field.Name == "freeButton" ? freeBlock : panelGO.transform;
				field.SetValue(panel, field.FieldType == typeof(GameObject) ? child : child.AddComponent(field.FieldType));
			}
		}
		panel.InitPanel(iIsDiamond, iNeed, IAPConvertType.Coins, "");
		return panel;
	}

	private static GameObject Bonus()
	{
		// The found clone is renamed so the next Find returns the other bonus text; the first call
		// is assumed to find the value package's text.
		GameObject bonus = GameObject.Find("IapBonusRewardText(Clone)");
		bonus.name = "Seen";
		return bonus;
	}

	[Fact]
	public void FundingPanelOffersPacksAndCloses()
	{
		TestScene.Boot();
		PlayerModel player = GameModel.instance.playerModel;
		FundingPanelScript gems = Panel(true, 10f);
		Assert.Equal(IAPItem.diamonds2, gems.cheapPackage);
		Assert.Equal(L(62), gems.title.Text);
		Assert.True(gems.freeDiamondSprite.gameObject.activeSelf);
		Assert.False(gems.freeCoinSprite.gameObject.activeSelf);
		FundingPanelScript panel = Panel(false, 1000f);
		Assert.Equal(IAPItem.coins2, panel.cheapPackage);
		// The needed amount picks the cheap package: 1000 coins gives coins2, and 1e6 gives
		// coins1.
		panel.InitPanel(false, 1e6f, IAPConvertType.Coins, "");
		Assert.Equal(IAPItem.coins1, panel.cheapPackage);

		HashSet<IAPItem> seen = new HashSet<IAPItem>();
		for (int seed = 0; seed < 40; seed++)
		{
			UnityEngine.Random.seed = seed;
			float roll = UnityEngine.Random.value;
			// Reseeding before InitPanel makes its first draw equal roll; for example roll 0.5
			// falls in [0.35, 0.65) and picks coins6.
			UnityEngine.Random.seed = seed;
			panel.InitPanel(false, 12.3f, IAPConvertType.Coins, "");
			Assert.Equal(roll < 0.35f ? IAPItem.coins5 : roll < 0.65f ? IAPItem.coins6 : IAPItem.coins4, panel.valuePackage);
			seen.Add(panel.valuePackage);
		}
		Assert.Equal(3, seen.Count);
		Assert.Equal(L(58), panel.title.Text);
		// The 12.3 shortfall is shown rounded up, as 13.
		Assert.Equal("Need 13 More!", panel.description.Text);
		Assert.Equal(L(60), panel.cheapestDescription.Text);
		Assert.Equal(L(126), panel.freeDescription.Text);

		TestScene.Wait(0.1f);
		panel.freeButton.Tap();
		// A free tap 0.1 s after opening pays nothing, while the one 0.6 s in pays 100 coins and
		// the diamond panel pays 1 diamond.
		Assert.Equal(3500f, player.coins);
		TestScene.Wait(0.5f);
		panel.cheapestButton.Tap();
		panel.valueButton.Tap();
		Assert.Equal(3500f, player.coins);
		panel.freeButton.Tap();
		gems.freeButton.Tap();
		Assert.Equal(3600f, player.coins);
		Assert.Equal(1f, player.diamonds);
		BillingStore.paidForTest = true;
		panel.cheapestButton.Tap();
		panel.valueButton.Tap();
		// Once paidForTest is set, both purchases pay out: the cheapest package gives 1000, so
		// 3600 + 1000 = 4600, plus the value package amount.
		Assert.Equal(4600f + IAPModel.GetIAPAmount(panel.valuePackage), player.coins);

		GameModel.instance.serverVars.iapPromotionMultiplier = 1.5f;
		panel.AddIAPPromoPanel();
		GameObject valueBonus = Bonus();
		GameObject cheapBonus = Bonus();
		Assert.Equal(panel.valueReward.transform, valueBonus.transform.parent);
		Assert.Equal("+" + IAPModel.GetIAPAmount(panel.valuePackage) / 2, valueBonus.GetComponent<SpriteText>().Text);
		Assert.Equal(panel.cheapestReward.transform, cheapBonus.transform.parent);
		// With multiplier 1.5 each bonus is half the package amount: 1000 cheapest coins show
		// "+500".
		Assert.Equal("+500", cheapBonus.GetComponent<SpriteText>().Text);

		FundingPanelScript closed = null;
		panel.closeButtonDelegate = p => closed = p;
		gems.backgroundCloseButtonDelegate = p => closed = p;
		panel.closeButton.Tap();
		TestScene.Wait(0.02f);
		Assert.Same(panel, closed);
		gems.backgroundCloseButton.Tap();
		TestScene.Wait(0.02f);
		Assert.Same(gems, closed);
		// Unity's == reports destroyed objects as null, so both panels have been destroyed after
		// closing.
		Assert.True(panel == null && gems == null);
		// With only 5 coins needed, the free block starts hidden.
		Assert.False(Panel(false, 5f).freeButton.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void EveryplaySpawnsConfiguresOnceAndStaysGated()
	{
		TestScene.Boot();
		GameObject everyplay = GameObject.Find("Everyplay(Clone)");
		Assert.Equal("EveryplayManager", everyplay.transform.parent.name);
		Assert.Equal(everyplay.GetComponent<Everyplay>(), Everyplay.SharedInstance);
		Assert.True(EveryplayManager.Configured);
		Assert.Equal(1, Everyplay.SharedInstance.maxRecordingMinutes);
		Everyplay.SharedInstance.maxRecordingMinutes = 5;
		EveryplayManager.ConfigureEveryplay();
		// Configuring again does not reset the limit to 1, so configuration runs only once per
		// boot.
		Assert.Equal(5, Everyplay.SharedInstance.maxRecordingMinutes);

		GameModel.instance.serverVars.enableEveryPlay = true;
		GameModel.instance.playerModel.AddXP(100000f);
		// Even with the server flag on and a large XP gain, recording stays disabled, and
		// StopRecording reports no recording even after the shared instance was started directly.
		Assert.False(EveryplayManager.CanDoEveryPlay());
		EveryplayManager.StartRecording();
		Assert.False(EveryplayManager.IsRecording);
		Everyplay.SharedInstance.StartRecording();
		EveryplayManager.StopRecording();
		Assert.False(EveryplayManager.IsRecording);
	}
}
