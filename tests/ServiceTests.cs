// The store's in-app purchases, reward ads and their grants. The stand-ins answer unpaid, refusing and unfilled; a test
// plays the store's part with its own call (a paid purchase, a purchase the store hands over on a restore, an ad's fill).
using Example;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class ServiceTests : GameTest
{
    static IapManager Iap => IapManager.Instance;

    /// <summary>
    /// Loading is true while the InAppLoading block itself is active.
    /// </summary>
    static bool Loading => Named("InAppLoading").activeSelf;

    void Store(int panel)
    {
        // Store relaunches the game, switches the main view to index 4 and opens the given store
        // panel. The tests use panel 1 for the gold ad, 2 for packages, 3 for no-ads and
        // coin-double, and 4 for skins.
        Launch();
        Press("call UIMainManager ChangeMain 4");
        Press("call UI_Store OnPanelNum " + panel);
    }

    // what the restore button leaves: the next purchase the store hands over is taken without the receipt check
    static string Restored(string productId)
    {
        // Restore is pressed first, so the purchase delivered next is handled as a restored one.
        // Console output is redirected only around the delivery. The finally block puts the
        // previous writer back even if the delivery throws. The returned text joins that log with
        // what one more second of play prints.
        Press("call UI_Store Restore");
        var log = new System.IO.StringWriter();
        System.IO.TextWriter saved = System.Console.Out;
        System.Console.SetOut(log);
        try { UnityPurchasing.TestDeliverPurchase(productId); }
        finally { System.Console.SetOut(saved); }
        NoExceptions();
        return log + Press("wait 1");
    }

    [Fact]
    public void PaidPurchaseRefusedByTheReceiptServerGrantsNothing_ARestoreIsNotTrackedAsAPurchase()
    {
        Store(3);
        // Payments succeed here, yet nothing is granted: the purchase is logged and validation
        // starts, but no-ads stays off and the loading block is gone again.
        UnityPurchasing.TestPaymentsSucceed = true;
        string log = Press("call UI_Store BuyNoads");
        Assert.Contains("purchased " + Iap.inapp_no_ads, log);
        Assert.Contains("Start receipt validation", log);
        Assert.False(Data.isRemoveADS);
        Assert.False(Loading);

        // The same product taken through a restore is granted, and neither the startup log nor the
        // percent tracker records it as a purchase.
        log = Restored(Iap.inapp_no_ads);
        Assert.True(Data.isRemoveADS);
        Assert.DoesNotContain("Startup: purchase", log);
        Assert.DoesNotContain("PercentTracker: in-app purchase", log);
    }

    [Fact]
    public void RestoreShowsTheLoadingBlockForASecond()
    {
        Store(3);
        // The block is up at once after Restore and is gone within 0.6 seconds of play.
        Press("call UI_Store Restore");
        Assert.True(Loading);
        Press("wait 0.6");
        Assert.False(Loading);
    }

    [Fact]
    public void RestoredNoAdsIsSoldOutAndTheNextLaunchAsksForRewardedVideoOnly()
    {
        Store(3);
        Assert.True(Named("NoAdsButton").activeSelf);
        // After a restored no-ads, its buy button gives way to the sold-out marker, while the
        // coin-double button, a separate product, stays on offer.
        Restored(Iap.inapp_no_ads);
        Assert.True(Data.isRemoveADS);
        Assert.False(Named("NoAdsButton").activeSelf);
        Assert.True(Named("noadsSoldout").activeSelf);
        Assert.True(Named("CoinDoubleButton").activeSelf);

        // Boot starts the game afresh on the same directory. With no-ads saved, the ad network is
        // initialised for rewarded video alone and no promotion is queued.
        string boot = Host.Boot(dir);
        Assert.Contains("IronSource: init YOUR_ANDROID_APP_KEY (rewardedvideo)", boot);
        Assert.DoesNotContain("promotion queued", boot);
    }

    [Fact]
    public void RestoredCoinDoubleIsSoldOut()
    {
        Store(3);
        // Coin-double mirrors no-ads: its button turns into its sold-out marker, no-ads stays on
        // sale, and the flag survives a relaunch.
        Restored(Iap.inapp_coin_double);
        Assert.True(Data.isCoinDouble);
        Assert.False(Named("CoinDoubleButton").activeSelf);
        Assert.True(Named("coinDoubleSoldolut").activeSelf);
        Assert.True(Named("NoAdsButton").activeSelf);
        Launch();
        Assert.True(Data.isCoinDouble);
    }

    [Fact]
    public void PackageGivesItsRubiesCoinsAndWeapon_OrFiveLevelsOfAnOwnedOne()
    {
        Store(2);
        // Triforce is owned before either package, so a package carrying it can be seen adding
        // levels instead of handing over a second copy.
        Weapon(EWeapon.Triforce).IsHave = true;
        Restored(Iap.inapp_pack_00);
        // pack_00 leaves 200 rubies, 50,500 coins and a Lighter owned at level 1. pack_01 then
        // adds 650 rubies and 200,000 coins, giving 850 and 250,500.
        Assert.True(Data.starterPackBuy);
        Assert.Equal(200, (int)Data.ruby);
        Assert.Equal(50500, (int)Data.coin);
        Assert.True(Weapon(EWeapon.Lighter).IsHave);
        Assert.Equal(1, (int)Weapon(EWeapon.Lighter).level);
        Assert.False(Named("StarterPackButton").activeSelf);
        Assert.True(Named("starterPackageSoldout").activeSelf);

        Restored(Iap.inapp_pack_01);
        Assert.Equal(850, (int)Data.ruby);
        Assert.Equal(250500, (int)Data.coin);
        // Level 6 is the five-level upgrade given for an already owned weapon.
        Assert.Equal(6, (int)Weapon(EWeapon.Triforce).level);
        // Both package cards now read Upgrade +5, because each package's weapon is owned.
        foreach (string pack in new[] { "Package0", "Package1" })
            Assert.Equal("Upgrade +5", ((Text)Kit.Get(Named(pack).GetComponent<CheckPackageWeapon>(), "actionTypeText")).text);
        // The relaunch checks that the grants were written to the save.
        Launch();
        Assert.True(Weapon(EWeapon.Lighter).IsHave);
        Assert.Equal(250500, (int)Data.coin);
    }

    [Fact]
    public void FilledStoreAdPaysGoldThenCoolsDownTenMinutes()
    {
        Store(1);
        // With TestFill on, the next rewarded video is available.
        IronSource.TestFill = true;
        // One gold ad logs its analytics event, adds 5,000 coins (500 becomes 5,500) and starts a
        // ten-minute cooldown.
        string log = Press("call UI_Store ShowAds " + (int)ERewardType.GOLD);
        Assert.Contains("GoogleAnalytics: event 광고 / 상점 / 골드 / 1", log);
        Assert.Equal(5500, (int)Data.coin);
        // The pattern accepts 10:00 down to 09:50, so up to ten seconds may pass before the timer
        // text is read.
        Assert.Matches("^(10:00|09:5[0-9])$", TextOf("GoldAdsTime"));
        Assert.False(Named("GoldAds").GetComponent<Button>().enabled);
        // masterVolume back at 0.2 shows the music restored after the ad.
        Assert.Equal(0.2f, BGMManager.Instance.masterVolume);
        // A click on the disabled button pays nothing more.
        Press("call Button#GoldAds OnPointerClick");
        Assert.Equal(5500, (int)Data.coin);

        // After a relaunch the cooldown still holds, so it was saved. Setting GOLD to end now and
        // waiting a tenth of a second lets the store refresh: the timer reads 00:00 and hides, and
        // the button is enabled again.
        Launch();
        Press("call UIMainManager ChangeMain 4");
        Press("call UI_Store OnPanelNum 1");
        Assert.False(Named("GoldAds").GetComponent<Button>().enabled);
        CoolTimeManager.AddCooltimeSecondFromNow("GOLD", 0);
        Press("wait 0.1");
        Assert.Equal("00:00", TextOf("GoldAdsTime"));
        Assert.False(Named("GoldAdsTime").activeSelf);
        Assert.True(Named("GoldAds").GetComponent<Button>().enabled);
    }

    [Fact]
    public void AdsPricedWeaponNeedsItsCountOfWatchedAds()
    {
        Launch();
        Press("call UIMainManager ChangeMain 1");
        // Without a filled video, Buy only logs that there is none. After seven seconds nothing
        // has been counted and the title music is not playing, though the volume is back at 0.2.
        Assert.Contains("no rewarded video", Press("call WeaponSlot#Knife Buy"));
        Press("wait 7");
        Assert.Equal(0, Weapon(EWeapon.Knife).adsWatchedCount);
        AudioSource title = Named("UIMainManager").GetComponents<AudioSource>()[0];
        Assert.False(title.isPlaying);
        Assert.Equal(0.2f, BGMManager.Instance.masterVolume);

        // a video closed before its end: no reward comes, and the music is back after six seconds
        BGMManager.Instance.masterVolume = 0f;
        // The volume is forced to 0 first, so the return to 0.2 can be seen to come from the
        // closed event itself.
        Press("call ADManager RewardedVideoAdClosedEvent");
        Press("wait 7");
        Assert.Equal(0.2f, BGMManager.Instance.masterVolume);
        Assert.Equal(0, Weapon(EWeapon.Knife).adsWatchedCount);

        IronSource.TestFill = true;
        // The Knife, shown as 3 LEFT, needs three watched ads. Each filled Buy adds one to the
        // count, only the third makes it owned, and the title music then plays again.
        for (int i = 1; i <= 3; i++)
        {
            Assert.False(Weapon(EWeapon.Knife).IsHave);
            Assert.Contains("event 광고 / 무기 / Knife / 1", Press("call WeaponSlot#Knife Buy"));
            Assert.Equal(i, Weapon(EWeapon.Knife).adsWatchedCount);
        }
        Assert.True(Weapon(EWeapon.Knife).IsHave);
        Assert.True(title.isPlaying);
        // Ownership bought with ads survives a relaunch.
        Launch();
        Assert.True(Weapon(EWeapon.Knife).IsHave);
    }

    [Fact]
    public void AdsPricedSkinCountsEachWatchedAd()
    {
        Store(4);
        IronSource.TestFill = true;
        // One watched ad is counted but does not yet buy the LIGHTNING skin, so it needs more than
        // one.
        Assert.Contains("event 광고 / 캐릭터 / LIGHTNING / 1", Press("call SkinSlot#LIGHTNING Buy"));
        Assert.Equal(1, Hero(ECharacter.LIGHTNING).adsWatchedCount);
        Assert.False(Hero(ECharacter.LIGHTNING).IsHave);
    }

    // ---- the game scene: the recovery offer at a stage clear, the game-over coins x2, the interstitial on the next stage ----

    static BallBase Ball => GameLogic.Instance.player[0];

    static void Stage()
    {
        // Stage opens the stage list from the menu and enters stage 1.
        Press("call UIMainManager StageSetActive true");
        Press("call StageSlot#1 Enter");
    }

    // the last enemies die: what a winning shot leaves
    static void ClearStage(int hp)
    {
        // ClearStage sets the ball's hp against its own maximum, kills every enemy, and waits two
        // seconds for the clear popup.
        Ball.SetBeforeHp(hp, Ball.myHpMax);
        foreach (EnemyBase e in Object.FindObjectsOfType<EnemyBase>()) e.Die();
        Press("wait 2");
    }

    [Fact]
    public void StageClearWithLowHpOffersRecoveryForAnAd()
    {
        Launch();
        Stage();
        // At 17 hp the clear offers recovery. Without a filled video hp stays at 17; with one, hp
        // returns to its maximum, mana to 10, and the offer closes.
        ClearStage(17);
        Assert.True(Named("AdsRecovery").activeSelf);
        Assert.Contains("no rewarded video", Press("call UIGameManager AdsRegenerate"));
        Press("wait 7");
        Assert.Equal(17, Ball.myHp);

        IronSource.TestFill = true;
        Assert.Contains("event 광고 / 인게임 / recovery / 1", Press("call UIGameManager AdsRegenerate"));
        Press("wait 2");
        Assert.Equal(Ball.myHpMax, Ball.myHp);
        Assert.Equal(10, (int)GameLogic.Instance.manaCostnow);
        Assert.False(Named("AdsRecovery").activeSelf);
    }

    [Fact]
    public void GameOverDoublesTheRunsCoinsForAnAd()
    {
        Launch();
        Stage();
        // Game over shows no interstitial. The x2 ad pays the run's 120 coins once more, so 500
        // becomes 620; without a filled video the coins stay at 500.
        Data.isGamePlayingCoin = 120;
        Press("call UIGameManager GamePause");
        string log = Press("call UIGameManager GameOverForce") + Press("wait 3");
        Assert.DoesNotContain("showing interstitial", log);
        Assert.Contains("no rewarded video", Press("call GameOver ShowAds"));
        Assert.Equal(500, (int)Data.coin);

        IronSource.TestFill = true;
        Assert.Contains("event 광고 / 인게임 / x2 / 1", Press("call GameOver ShowAds"));
        Assert.Equal(620, (int)Data.coin);
        Assert.True(Named("gotCoinObj").activeSelf);
    }

    [Fact]
    public void NextStageShowsAnInterstitialAndTheMusicComesBack()
    {
        Launch();
        Stage();
        // With a filled ad, moving to stage 2 shows an interstitial, logs it to the percent
        // tracker, and leaves the music volume at 0.2.
        ClearStage(50);
        IronSource.TestFill = true;
        string log = Press("call UIGameManager NextStage");
        Assert.Contains("showing interstitial", log);
        Assert.Contains("PercentTracker: interstitial seen", log);
        Assert.Equal(2, PlayerInfo.Instance.stageSelect);
        Assert.Equal(0.2f, BGMManager.Instance.masterVolume);
    }

    [Fact]
    public void WithNoAdsBoughtRecoveryAndCoinsX2ComeAtOnceAndNoInterstitialShows()
    {
        Launch();
        // The flag is saved and the game relaunched, so no-ads is read from the save rather than
        // only set in memory.
        Data.isRemoveADS = true;
        PlayerInfo.Instance.SaveData();
        Launch();
        IronSource.TestFill = true;
        Stage();
        ClearStage(10);
        // With no-ads, recovery comes at once with no ad network or analytics output, and the next
        // stage shows no interstitial.
        string log = Press("call UIGameManager AdsRegenerate") + Press("wait 2");
        Assert.DoesNotContain("IronSource", log);
        Assert.DoesNotContain("GoogleAnalytics", log);
        Assert.Equal(Ball.myHpMax, Ball.myHp);

        Assert.DoesNotContain("interstitial", Press("call UIGameManager NextStage"));
        Data.isGamePlayingCoin = 80;
        Press("call UIGameManager GameOverForce");
        // The coins are read after game over but before the x2, so the check measures only its own
        // 80 coins.
        int coin = (int)Data.coin;
        Press("wait 3");
        Assert.DoesNotContain("IronSource", Press("call GameOver ShowAds"));
        Assert.Equal(coin + 80, (int)Data.coin);
    }
}
