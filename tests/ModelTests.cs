/*
 * Checks the game model's economy after a fresh boot: currency balances and their listeners, coin
 * weapons, assembling weapons from parts, stages bought with coins or diamonds, and the game
 * clock. Each test gets its model from Start, which reboots the scene. Every test therefore begins
 * with 3500 coins, no diamonds and 8 hearts, and costs can be read from the changes in the
 * balances.
 */
using System;
using UnityEngine;
using Xunit;

public class ModelTests
{
    private static GameModel Start()
    {
        TestScene.Boot();
        return GameModel.instance;
    }

    [Fact]
    public void CurrencyChangesReachTheBalancesAndTheirListeners()
    {
        GameModel game = Start();
        PlayerModel player = game.playerModel;
        float coins = -1f, diamonds = -1f;
        int hearts = -1;
        GameModel.updateCoinsDelegate = v => coins = v;
        GameModel.updateDiamondsDelegate = v => diamonds = v;
        GameModel.updateHeartsDelegate = v => hearts = v;
        // 3500 passes and 3500.5 fails, so the boot balance is exactly 3500 and the check allows
        // equality.
        Assert.True(game.HasEnoughCoins(3500f));
        Assert.False(game.HasEnoughCoins(3500.5f));
        game.AddCoins(100f, IncomeType.None);
        Assert.Equal(3600f, coins);
        // 3600 + 50 - 650 = 3000, so only the first amount reaches the balance and the 20 does
        // not.
        game.AddCoins(50f, 20f, IncomeType.Ads);
        game.SpendCoins(650f);
        Assert.Equal(3000f, coins);
        player.playerInfo.totalWeaponsUnlocked = 1;
        // With one weapon unlocked, 100 coins become 110, matching the 1.1 rate the next test
        // reads after one purchase. The tolerance covers float rounding of 3110.
        game.AddCoinsViaWeapon(100f);
        Assert.Equal(3110f, coins, 2);
        Assert.Equal(coins, player.coins);
        game.AddDiamonds(10f, IncomeType.None);
        // 10 + 5 = 15, so again the second amount is left out of the balance.
        game.AddDiamonds(5f, 2f, IncomeType.IAP);
        Assert.Equal(15f, diamonds);
        game.SpendDiamonds(3f);
        Assert.Equal(12f, diamonds);
        Assert.Equal(12f, player.diamonds);
        game.AddHearts(2, IncomeType.None);
        Assert.Equal(10, hearts);
        game.SpendHearts(3);
        Assert.Equal(7, hearts);
        Assert.Equal(7, player.hearts);
        // 999 XP keeps level 1 and one more point reaches level 2, so the step lies at 1000 XP
        // counted from the boot.
        game.AddXP(999f);
        Assert.Equal(1, player.playerInfo.GetLevel());
        game.AddXP(1f);
        Assert.Equal(2, player.playerInfo.GetLevel());
    }

    [Fact]
    public void CoinWeaponsAreBoughtAndUpgradedOnlyWhenAffordable()
    {
        GameModel game = Start();
        PlayerModel player = game.playerModel;
        // The weapon list keeps this order, and the sidearm list holds the very WeaponInfo objects
        // that the model hands out elsewhere.
        Assert.Equal(new[] { WeaponID.AK47, WeaponID.Bat }, Array.ConvertAll(game.GetWeaponList(WeaponCategory.Weapon), w => w.weaponID));
        Assert.Same(game.GetWeaponInfo(WeaponID.Pistol), game.GetWeaponList(WeaponCategory.Sidearm)[0]);
        // The balance drops from 3500 to 1500, so the pistol costs 2000 coins, and one unlocked
        // weapon lifts the coin rate to 1.1.
        Assert.True(game.BuyCoinWeapon(WeaponID.Pistol));
        Assert.Equal(1500f, player.coins);
        Assert.Equal(WeaponLevel.Unlocked, game.GetWeaponLevel(WeaponID.Pistol));
        Assert.Equal(1, player.playerInfo.totalWeaponsUnlocked);
        Assert.Equal(1.1f, player.coinsRate, 4);
        // The upgrade fails with 1500 coins and succeeds after 1500 more, leaving 0, so it costs
        // 3000. A failed upgrade changes neither coins nor level, and maxing adds 0.05 to the
        // rate.
        Assert.False(game.UpgradeWeapon(WeaponID.Pistol));
        Assert.Equal(1500f, player.coins);
        Assert.Equal(WeaponLevel.Unlocked, game.GetWeaponLevel(WeaponID.Pistol));
        game.AddCoins(1500f, IncomeType.None);
        Assert.True(game.UpgradeWeapon(WeaponID.Pistol));
        Assert.Equal(0f, player.coins);
        Assert.Equal(WeaponLevel.Maxed, game.GetWeaponLevel(WeaponID.Pistol));
        Assert.Equal(1.15f, player.coinsRate, 4);
        // With 0 coins the grenade can't be bought, while the setter below changes the level at no
        // cost.
        Assert.False(game.BuyCoinWeapon(WeaponID.Grenade));
        Assert.Equal(0f, player.coins);
        Assert.Equal(WeaponLevel.None, game.GetWeaponLevel(WeaponID.Grenade));
        game.REMOVE_LATER_SetWeaponLevel(WeaponID.Grenade, WeaponLevel.Unlocked);
        Assert.Equal(WeaponLevel.Unlocked, game.GetWeaponLevel(WeaponID.Grenade));
    }

    [Fact]
    public void WeaponsAreAssembledFromPartsAndCollectedWhenDone()
    {
        GameModel game = Start();
        WeaponModel weapons = game.weaponModel;
        WeaponInfo ak = game.GetWeaponInfo(WeaponID.AK47);
        // Two Water and one GunPowder take 400 coins in all: 3500 - 400 = 3100.
        game.BuyWeaponPart(WeaponPartID.Water);
        game.BuyWeaponPart(WeaponPartID.Water);
        game.BuyWeaponPart(WeaponPartID.GunPowder);
        Assert.Equal(3100f, game.playerModel.coins);
        Assert.Equal(2, game.GetWeaponPartInfo(WeaponPartID.Water).count);
        Assert.False(game.CanAssembleWeapon(WeaponID.AK47));
        weapons.UpdateWeaponPartCountByOffset(WeaponPartID.Gold, 2);
        // Selling one of two Gold gives 200 (3100 to 3300). The Gold left over completes the set
        // the next test hands out: 2 Water, 1 GunPowder, 1 Gold.
        game.SellWeaponPart(WeaponPartID.Gold);
        Assert.Equal(3300f, game.playerModel.coins);
        Assert.True(game.CanAssembleWeapon(WeaponID.AK47));
        game.AssembleWeapon(WeaponID.AK47);
        Assert.Equal(WeaponLevel.Assembling, ak.weaponLevel);
        // Assembling uses up every part, the spare Gold included.
        Assert.Equal(0, game.GetWeaponPartInfo(WeaponPartID.Water).count + game.GetWeaponPartInfo(WeaponPartID.GunPowder).count
            + game.GetWeaponPartInfo(WeaponPartID.Gold).count);
        Assert.False(game.CollectWeapon(WeaponID.AK47));
        Assert.Equal(3f, game.GetDiamondCostToSpeedUpAssemble(WeaponID.AK47));
        // Moving the start back imitates 15 elapsed minutes without waiting. The speed-up price
        // drops from 3 to 2 diamonds, and the weapon is still not done after 15 minutes but is
        // done after 30.
        ak.assembleStartTime -= TimeSpan.FromMinutes(15);
        Assert.Equal(2f, game.GetDiamondCostToSpeedUpAssemble(WeaponID.AK47));
        Assert.False(game.CollectWeapon(WeaponID.AK47));
        ak.assembleStartTime -= TimeSpan.FromMinutes(15);
        Assert.True(game.CollectWeapon(WeaponID.AK47));
        Assert.Equal(WeaponLevel.Unlocked, ak.weaponLevel);
    }

    [Fact]
    public void AssemblingIsSpedUpOnlyWithEnoughDiamonds()
    {
        GameModel game = Start();
        WeaponInfo ak = game.GetWeaponInfo(WeaponID.AK47);
        game.weaponModel.UpdateWeaponPartCountByOffset(WeaponPartID.Water, 2);
        game.weaponModel.UpdateWeaponPartCountByOffset(WeaponPartID.GunPowder, 1);
        game.weaponModel.UpdateWeaponPartCountByOffset(WeaponPartID.Gold, 1);
        game.AssembleWeapon(WeaponID.AK47);
        // Two diamonds fall short of the 3 the speed-up costs, so nothing changes. With 3 it
        // finishes at once and spends them all.
        game.AddDiamonds(2f, IncomeType.None);
        game.SpeedUpAssemblingWeapon(WeaponID.AK47);
        Assert.Equal(WeaponLevel.Assembling, ak.weaponLevel);
        Assert.Equal(2f, game.playerModel.diamonds);
        game.AddDiamonds(1f, IncomeType.None);
        game.SpeedUpAssemblingWeapon(WeaponID.AK47);
        Assert.Equal(WeaponLevel.Unlocked, ak.weaponLevel);
        Assert.Equal(0f, game.playerModel.diamonds);
    }

    [Fact]
    public void StagesAreBoughtWithCoinsOrDiamondsWhenAffordable()
    {
        GameModel game = Start();
        Assert.True(game.GetStageInfo(StageID.Office).isOwned);
        // Russia costs more than 3500 coins and the boot gives no diamonds, so both ways fail.
        // Adding 1500 then buys it for exactly 5000.
        Assert.False(game.BuyStage(StageID.Russia));
        Assert.False(game.SpeedUpStage(StageID.Russia));
        Assert.False(game.GetStageInfo(StageID.Russia).isOwned);
        Assert.Equal(3500f, game.playerModel.coins);
        game.AddCoins(1500f, IncomeType.None);
        Assert.True(game.BuyStage(StageID.Russia));
        Assert.True(game.GetStageInfo(StageID.Russia).isOwned);
        Assert.Equal(0f, game.playerModel.coins);
        game.AddDiamonds(150f, IncomeType.None);
        // 150 diamonds buy Secret outright, leaving 0.
        Assert.True(game.SpeedUpStage(StageID.Secret));
        Assert.True(game.GetStageInfo(StageID.Secret).isOwned);
        Assert.Equal(0f, game.playerModel.diamonds);
    }

    [Fact]
    public void GameTimeCountsFromTheLastMarkAndLocalTimeUsesTheOffset()
    {
        GameModel game = Start();
        TimeSpan before = game.playerModel.playerInfo.totalGameTime;
        // Moving the last mark back 10 minutes adds that much to the total, and the 0.1 margin
        // covers run time. The second call adds under a second, so each call moves the mark to
        // now.
        game.lastTimeElapsedUpdateTime -= TimeSpan.FromMinutes(10);
        TimeSpan total = game.UpdateAndGetTotalGameTime();
        Assert.InRange((total - before).TotalMinutes, 10.0, 10.1);
        Assert.InRange((game.UpdateAndGetTotalGameTime() - total).TotalSeconds, 0.0, 1.0);
        // An offset of -5 puts local time 5 hours behind UTC, so the offset is in hours and is
        // added to UTC.
        game.playerModel.playerInfo.initialTimeOffset = -5f;
        Assert.InRange((game.GetCurrentUTCDateTime() - game.GetCurrentLocalDateTime()).TotalHours, 4.999, 5.001);
    }
}
