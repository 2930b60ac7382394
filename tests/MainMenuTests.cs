// One test a main-menu job, pressing the buttons of the scenes the host builds, as a player would.
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[Collection("Game")]
public class MainMenuTests : GameTest
{
    /// <summary>
    /// Casts whatever Kit.Get gives for that member name. A wrong T throws InvalidCastException.
    /// </summary>
    static T Field<T>(object owner, string name) => (T)Kit.Get(owner, name);

    /// <summary>
    /// Single throws on no match or on several, so each lookup also checks that the slot is unique.
    /// </summary>
    static T Slot<T>(System.Func<T, bool> match) where T : Object => Object.FindObjectsOfType<T>().Single(match);

    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void FirstLaunchCreatesAndSavesThePlayer_SecondLaunchLoadsIt()
    {
        Launch();
        // A fresh save folder gives the starting player: 500 coins, level 1, the tutorial on, the
        // NORMAL hero owned and Explosion not owned.
        Assert.Equal(500, (int)Data.coin);
        Assert.Equal(1, (int)Data.playerLevel);
        Assert.True(Data.isTutorialPlaying);
        Assert.True(Hero(ECharacter.NORMAL).IsHave);
        Assert.False(Weapon(EWeapon.Explosion).IsHave);
        // The first launch has already written both save keys, MyData and INVENTORY, before any
        // press.
        Assert.NotEmpty(ObscuredPrefs.GetString("MyData"));
        Assert.NotEmpty(ObscuredPrefs.GetString("INVENTORY"));

        // Player data and inventory are saved separately: coins through PlayerInfo.SaveData, the
        // weapon through InventoryManager.SaveData. Each must be saved for the next launch to see
        // it.
        Data.coin = 4321;
        PlayerInfo.Instance.SaveData();
        Weapon(EWeapon.Explosion).IsHave = true;
        Weapon(EWeapon.Explosion).level = 9;
        InventoryManager.Instance.SaveData();

        Launch();
        Assert.Equal(4321, (int)Data.coin);
        Assert.True(Weapon(EWeapon.Explosion).IsHave);
        Assert.Equal(9, (int)Weapon(EWeapon.Explosion).level);
        // The inventory holds 20 real weapons, with NONE entries excluded.
        Assert.Equal(20, InventoryManager.Instance.myData.myWeaponDataList.Count(w => w.baseData.id != EWeapon.NONE));
    }

    [Fact]
    public void TabsShowOnePageAtATime()
    {
        Launch();
        string[] tabs = { "StatusTab", "WeaponTab", "HomeTab", "HeroTab", "StoreTab" };
        string[] titles = { "状态", "武器", "主页", "英雄", "商店" };
        // num indexes both arrays. The order visits each tab once and ends on Home, so each switch
        // leaves a different tab.
        foreach (int num in new[] { 1, 3, 4, 0, 2 })
        {
            Press("call UIMainManager ChangeMain " + num);
            // Exactly one tab page is active after each switch.
            Assert.Equal(new[] { tabs[num] }, tabs.Where(t => Named(t).activeSelf));
            Assert.Equal(titles[num], TextOf("MainName"));
            // The on and off buttons of the chosen tab swap.
            Assert.True(Named("TabButtonOn" + num).activeSelf);
            Assert.False(Named("TabButton" + num).activeSelf);
        }
    }

    [Fact]
    public void StagePopupEntersAnUnlockedStageButNotALockedOne()
    {
        Launch();
        Press("call UIMainManager StageSetActive true");
        Assert.True(Named("StagePopup").activeSelf);

        // Stage 6 is locked on a fresh save, so the slot refuses. Host.Run is used because Press
        // would fail on a refusal.
        Assert.Contains("can be pressed now", Host.Run("call StageSlot#6 Enter"));
        Assert.Equal("mainScene", Scene);

        // Entering stage 1 records the mode, the selected stage and the last selected stage
        // number.
        Press("call StageSlot#1 Enter");
        Assert.Equal("gameScene", Scene);
        Assert.Equal(StageMode.Normal, Data.selectedStageMode);
        Assert.Equal(1, PlayerInfo.Instance.stageSelect);
        Assert.Equal(1, Data.lastSelectStageNum);
    }

    [Fact]
    public void BossListShowsRewardsAndAnEnteredBossCoolsDown()
    {
        Launch();
        Press("call UIMainManager OpenBossPopup");
        // One slot for each boss in the list.
        Assert.Equal(EnemyDataManager.Instance.bossList.Count, Object.FindObjectsOfType<BossStageSlot>().Length);
        BossStageSlot protein = Slot<BossStageSlot>(s => s.myEnemyData.enemyId == EEnemy.Protein);
        Assert.Equal("PROTEIN", Field<Text>(protein, "bossNameText").text);
        // Amounts are shown with thousands separators.
        Assert.Equal("10,000", Field<Text>(protein, "goldRewardText").text);
        Assert.Equal("30", Field<Text>(protein, "rubyRewardText").text);
        Assert.Equal("ENTER", Field<Text>(protein, "leftTimeText").text);

        Press("call BossStageSlot#Protein Enter");
        Assert.Equal("gameScene", Scene);
        Assert.Equal(StageMode.Boss, Data.selectedStageMode);
        Assert.Equal(EEnemy.Protein, Data.selectedBoss);

        Press("call UIGameManager GoMain");
        // The return to the main scene gets a 1 s wait before the scene is checked.
        Press("wait 1");
        Assert.Equal("mainScene", Scene);
        Press("call UIMainManager OpenBossPopup");
        protein = Slot<BossStageSlot>(s => s.myEnemyData.enemyId == EEnemy.Protein);
        // Entering starts a 30-minute cool time shown as mm:ss. The pattern allows 30:00 down to
        // 29:50 for time passing between the two steps.
        Assert.Matches("^(30:00|29:5[0-9])$", Field<Text>(protein, "leftTimeText").text);
        Assert.Contains("can be pressed now", Host.Run("call BossStageSlot#Protein Enter"));
        // Cool times are kept per boss: the Gunslinger can still be entered.
        Assert.Equal("ENTER", Field<Text>(Slot<BossStageSlot>(s => s.myEnemyData.enemyId == EEnemy.Gunslinger), "leftTimeText").text);
    }

    [Theory]
    [InlineData(EWeapon.Explosion, false, "Not enough gold.")]
    [InlineData(EWeapon.Lightning, true, "Not enough rubies.")]
    public void BuyAWeaponWithCoinsOrRubies(EWeapon id, bool ruby, string notEnough)
    {
        Launch();
        Press("call UIMainManager ChangeMain 1");
        // Starting funds of 500 coins and no rubies are short for both weapons. The press is not
        // refused; it shows a message and buys nothing.
        Assert.Contains("message: " + notEnough, Press("call WeaponSlot#" + id + " Buy"));
        Assert.False(Weapon(id).IsHave);

        int price = Weapon(id).baseData.price;
        // Funds are set to exactly the price, so a successful buy leaves 0.
        if (ruby) Data.ruby = price;
        else Data.coin = price;
        Press("call WeaponSlot#" + id + " Buy");
        Assert.True(Weapon(id).IsHave);
        Assert.Equal(0, ruby ? (int)Data.ruby : (int)Data.coin);

        // The relaunch shows the buy saved itself, since the test calls no SaveData.
        Launch();
        Assert.True(Weapon(id).IsHave);
        Assert.Equal(0, ruby ? (int)Data.ruby : (int)Data.coin);
    }

    [Fact]
    public void UpgradeAWeaponForItsPrice()
    {
        Launch();
        // Ownership is given by hand. Going from level 1 to 2 costs exactly the 500 starting
        // coins.
        Weapon(EWeapon.Explosion).IsHave = true;
        Press("call UIMainManager ChangeMain 1");
        Press("call WeaponSlot#Explosion Upgrade");
        Assert.Equal(2, (int)Weapon(EWeapon.Explosion).level);
        Assert.Equal(0, (int)Data.coin);

        // The second upgrade shows a message and leaves the level at 2.
        Assert.Contains("message: Not enough gold.", Press("call WeaponSlot#Explosion Upgrade"));
        Assert.Equal(2, (int)Weapon(EWeapon.Explosion).level);
    }

    [Fact]
    public void EvolveAWeaponAtLevel15ForRubies()
    {
        Launch();
        MyInventoryWeapon bomb = Weapon(EWeapon.Explosion);
        bomb.IsHave = true;
        bomb.level = 15;
        Press("call UIMainManager ChangeMain 1");
        // At level 15 Upgrade is refused, and evolution is the way on.
        Assert.Contains("can be pressed now", Host.Run("call WeaponSlot#Explosion Upgrade"));
        Press("call WeaponSlot#Explosion OpenEvolutionPopup");
        Assert.Equal("50", TextOf("EvolutionPrice"));

        Assert.Contains("message: Not enough rubies.", Press("call UI_Weapon EvolutionYes"));
        // Without the 50 rubies the grade stays 0.
        Assert.Equal(0, bomb.grade);

        Data.ruby = 50;
        Press("call UI_Weapon EvolutionYes");
        Assert.Equal(1, bomb.grade);
        // Evolving raises the grade to 1 and the level from 15 to 16.
        Assert.Equal(16, (int)bomb.level);
        Assert.Equal(0, (int)Data.ruby);
        // A 4 s wait before the evolved name is checked.
        Press("wait 4");
        Assert.Equal("Big Bomb", TextOf("EvolutionName"));
        Press("call UI_Weapon EvolutionClose");
        Assert.False(Named("EvolutionPopup").activeSelf);
        Data.coin = 20000;
        // After evolving, Upgrade works again, and 20,000 coins take it from 16 to 17.
        Press("call WeaponSlot#Explosion Upgrade");
        Assert.Equal(17, (int)bomb.level);
    }

    [Fact]
    public void EquipWeaponsByDraggingThenSwapAndUnequip()
    {
        Launch();
        foreach (EWeapon id in new[] { EWeapon.Explosion, EWeapon.Lightning, EWeapon.Meteor }) Weapon(id).IsHave = true;
        Press("call UIMainManager ChangeMain 1");

        // Each drag goes from a weapon in the list to an equip slot by index.
        Press("drag WeaponSlotDrag#Explosion WeaponEquipSelectSlot#0");
        Press("drag WeaponSlotDrag#Meteor WeaponEquipSelectSlot#1");
        Press("drag WeaponSlotDrag#Lightning WeaponEquipSelectSlot#2");
        Assert.Equal(new[] { EWeapon.Explosion, EWeapon.Meteor, EWeapon.Lightning }, Equipped);
        // Three equipped weapons show +3%, and after one is unequipped two show +2%.
        Assert.Equal("+3%", TextOf("RoyalPower"));

        // Dragging one equip slot onto another swaps their weapons.
        Press("drag WeaponEquipSelectSlot#0 WeaponEquipSelectSlot#2");
        Assert.Equal(new[] { EWeapon.Lightning, EWeapon.Meteor, EWeapon.Explosion }, Equipped);

        // Dragging slot 1 down 900 drops it on no slot, which unequips it and leaves NONE.
        Press("drag WeaponEquipSelectSlot#1 0 -900");
        Assert.Equal(new[] { EWeapon.Lightning, EWeapon.NONE, EWeapon.Explosion }, Equipped);
        Assert.Equal("+2%", TextOf("RoyalPower"));
    }

    /// <summary>
    /// Order matches the slot indexes: first, second, third.
    /// </summary>
    static EWeapon[] Equipped => new[] { Data.myFirstWeapon, Data.mySecondWeapon, Data.myThirdWeapon };

    [Fact]
    public void LevelUpTheHeroForCoins()
    {
        Launch();
        Press("call UIMainManager ChangeMain 3");
        var hero = SelectCharacter.Instance;
        // Level 1 to 2 costs 1,120 coins, so the 500 starting coins only show the message.
        Assert.Equal("1,120", Field<Text>(hero, "upgradePriceText").text);
        Assert.Contains("message: Not enough gold.", Press("call SelectCharacter Upgrade"));

        Data.coin = 1120;
        Press("call SelectCharacter Upgrade");
        Assert.Equal(2, (int)Data.playerLevel);
        Assert.Equal(0, (int)Data.coin);
        // At level 2: attack 11, HP 65, and the next upgrade costs 1,254.
        Assert.Equal("11", Field<Text>(hero, "atkText").text);
        Assert.Equal("65", Field<Text>(hero, "hpText").text);
        Assert.Equal("1,254", Field<Text>(hero, "upgradePriceText").text);

        // No SaveData is called, so the upgrade press itself must have saved the level.
        Launch();
        Assert.Equal(2, (int)Data.playerLevel);
    }

    // a tap on another weapon while the detail is open changes nothing: closing puts the shown weapon back in its slot
    [Fact]
    public void WeaponDetailShowsAnEquippedWeaponAndPutsItBack()
    {
        Launch();
        // Equipment is set before the Hero tab opens, so the tab shows these two weapons.
        Data.myFirstWeapon = EWeapon.Explosion;
        Data.mySecondWeapon = EWeapon.Knife;
        Press("call UIMainManager ChangeMain 3");
        Press("call Button#HeroWeapon1 OnPointerClick");
        // Opening the detail moves the slot under WeaponDetailPivot.
        Assert.Equal(Named("WeaponDetailPivot").transform, Named("HeroWeaponSlot1").transform.parent);
        Press("call Button#HeroWeapon2 OnPointerClick");
        Press("call Button#WeaponDetailClose OnPointerClick");
        Assert.False(Named("WeaponDetail").activeSelf);
        // Closing puts it back under HeroWeapon1 at scale one.
        Assert.Equal(Named("HeroWeapon1").transform, Named("HeroWeaponSlot1").transform.parent);
        Assert.Equal(Vector3.one, Named("HeroWeaponSlot1").transform.localScale);
    }

    [Fact]
    public void ChangeTheHeroFromTheList()
    {
        Launch();
        Press("call UIMainManager ChangeMain 3");
        Press("call Button#ChangeHeroButton OnPointerClick");
        // The list opens with 16 hero slots.
        Assert.Equal(16, Object.FindObjectsOfType<ChangeCharSlot>().Length);
        Press("call ChangeCharSlot#CRITICAL EquipThisSlot");
        Assert.Equal(ECharacter.CRITICAL, Data.mySelectSkin);
        Assert.False(Named("ChangeCharacterList").activeSelf);
        Assert.Equal(Named("HeroTab").transform, Named("SelectedHero").transform.parent);
        // The slot keyed CRITICAL shows the name "Sniper" in the main hero info.
        Assert.Equal("Sniper", Field<Text>(Field<CharacterInfo>(SelectCharacter.Instance, "mainSelectedCharacterInfo"), "nameText").text);

        Launch();
        Assert.Equal(ECharacter.CRITICAL, Data.mySelectSkin);
    }

    [Fact]
    public void BuyAndSelectASkin()
    {
        Launch();
        Press("call UIMainManager ChangeMain 4");
        // Panel 4 of the store holds the skins.
        Press("call UI_Store OnPanelNum 4");
        Assert.Contains("message: Not enough gold.", Press("call SkinSlot#HP_MANY Buy"));

        // HP_MANY costs exactly 3,000 coins.
        Data.coin = 3000;
        Press("call SkinSlot#HP_MANY Buy");
        Assert.True(Hero(ECharacter.HP_MANY).IsHave);
        Assert.Equal(0, (int)Data.coin);

        Press("call SkinSlot#HP_MANY Select");
        Assert.Equal(ECharacter.HP_MANY, Data.mySelectSkin);
    }

    [Fact]
    public void SettingsTurnSoundAndMusicOffAndOn()
    {
        Launch();
        Press("call UIMainManager SettingSetActive true");
        // The first AudioSource on UIMainManager plays the title music.
        AudioSource title = Named("UIMainManager").GetComponents<AudioSource>()[0];
        Assert.True(title.isPlaying);

        Press("call UIMainManager SoundOff");
        Press("call UIMainManager MusicOff");
        Assert.False(Data.isSoundOn);
        Assert.False(Data.isMusicOn);
        // With sound off, the button offered switches to SoundOnButton.
        Assert.True(Named("SoundOnButton").activeSelf);
        Assert.False(Named("SoundOffButton").activeSelf);
        Assert.False(title.isPlaying);
        // AudioManager's effects flag follows the sound setting.
        Assert.False((bool)Kit.Get(AudioManager.Instance, "isSFXOn"));

        Launch();
        Assert.False(Data.isSoundOn);
        Assert.False(Data.isMusicOn);
        Press("call UIMainManager MusicOn");
        Assert.True(Data.isMusicOn);
        // The source is fetched again because the relaunch built new objects.
        Assert.True(Named("UIMainManager").GetComponents<AudioSource>()[0].isPlaying);
    }

    [Fact]
    public void SettingsResetErasesTheSaveAndQuits()
    {
        Launch();
        Data.coin = 9999;
        PlayerInfo.Instance.SaveData();
        // Reset asks the application to quit.
        Press("call UIMainManager Reset");
        Assert.True(Application.quitRequested);

        Launch();
        // The relaunch on the same folder starts over with the default 500 coins.
        Assert.Equal(500, (int)Data.coin);
    }

    [Fact]
    public void SettingsLinksOpenTheirPages()
    {
        Launch();
        // Each link shows up in the output as an "OpenURL: " line with its address.
        Assert.Contains("OpenURL: " + PlayerInfo.Instance.facebookURL, Press("call UIMainManager OpenURLFaceBook"));
        Assert.Contains("OpenURL: " + PlayerInfo.Instance.youtubeURL, Press("call UIMainManager OpenURLYoutube"));
        Assert.Contains("OpenURL: https://play.google.com/store/apps/dev", Press("call UIMainManager OpenURLMoreGames"));
    }

    [Fact]
    public void LeaderboardAndAchievementsAskToSignInWhenSignedOut()
    {
        Launch();
        Press("call UIMainManager ChangeMain 0");
        // Signed out, both buttons try to authenticate. The failure appears in the output, and the
        // press itself is not refused.
        Assert.Contains("Authenticated FAILED", Press("call UIMainManager OpenLeaderBoard"));
        Assert.Contains("Authenticated FAILED", Press("call UIMainManager OpenAchievement"));
    }

    [Fact]
    public void FirstRunTutorialLeadsFromTheStagesToEquippingAWeapon()
    {
        Launch();
        // The first launch shows the stage pointer.
        Assert.True(Named("TutorialStage").activeSelf);
        Press("call UIMainManager StageSetActive true");
        // Opening the stages moves the tutorial to step 1.
        Assert.Equal(1, TutorialManager.Instance.num);
        Assert.True(Named("TutorialStageSlot").activeSelf);
        Press("call StageSlot#1 Enter");
        Assert.Equal("gameScene", Scene);

        // the game's steps: the shot, the enemies' turn, then on to the weapons at the clear, which gives Explosion
        Assert.True(Named("TutorialShoot").activeSelf);
        Press("drag 0 -300");
        Assert.False(Named("TutorialShoot").activeSelf);
        Press("wait 5");
        Assert.True(Named("TutorialEnemyTurn").activeSelf);
        Press("wait 4");
        Assert.False(Named("TutorialEnemyTurn").activeSelf);
        // The list is copied first, so the loop does not walk the live list if hits take enemies
        // out of it.
        foreach (EnemyBase enemy in EnemySpawnManager.Instance.EnemiesList.ToArray()) enemy.Hit(10000);
        Press("wait 1");
        Assert.True(Named("TutorialGoWeapon").activeSelf);
        // The clear hands out Explosion, which the later drag needs.
        Assert.True(Weapon(EWeapon.Explosion).IsHave);

        Press("call UIGameManager GoMain");
        Press("wait 1");
        // Back at the menu the tutorial is on step 2 and points at the weapon tab.
        Assert.Equal(2, TutorialManager.Instance.num);
        Assert.True(Named("TutorialWeaponTab").activeSelf);
        Press("call UIMainManager ChangeMain 1");
        Assert.True(Named("TutorialWeaponDrag").activeSelf);
        Press("drag WeaponSlotDrag#Explosion WeaponEquipSelectSlot#0");
        // Equipping ends the main tutorial and starts the use-weapon part.
        Assert.False(Data.isTutorialPlaying);
        Assert.True(Data.isTutorialUseWeapon);
        Assert.False(Named("TutorialWeaponDrag").activeSelf);
        Assert.Equal(EWeapon.Explosion, Data.myFirstWeapon);

        Press("call UIMainManager ChangeMain 0");
        Assert.True(Named("TutorialStatus").activeSelf);
        // The click on the status pointer sets its own flag.
        Press("call Button#TutorialStatus OnPointerClick");
        Assert.True(Data.isTutorialStatus);

        // the first stage after it points at the equipped weapon until it is selected
        Press("call UIMainManager ChangeMain 2");
        Press("call UIMainManager StageSetActive true");
        Press("call StageSlot#1 Enter");
        // The next stage entry points at the equipped weapon. Selecting it ends that part.
        Assert.True(Named("TutorialUseWeapon").activeSelf);
        Press("call SelectorWeaponSlot#Explosion Select");
        Assert.False(Named("TutorialUseWeapon").activeSelf);
        Assert.False(Data.isTutorialUseWeapon);

        Launch();
        // With every part done, a new launch keeps the TutorialManager inactive.
        Assert.False(TutorialManager.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void TwentyTapsOnTheHiddenSpotGiveRubiesOnce()
    {
        Launch();
        // Nineteen taps give nothing.
        for (int i = 0; i < 19; i++) Press("call UIMainManager Hidden");
        Assert.Equal(0, (int)Data.ruby);
        // The twentieth gives 111 rubies, and a twenty-first gives no more.
        Press("call UIMainManager Hidden");
        Assert.Equal(111, (int)Data.ruby);
        Press("call UIMainManager Hidden");
        Assert.Equal(111, (int)Data.ruby);

        Launch();
        // The once-only flag is saved, so it still holds after a relaunch.
        Assert.True(Data.isGetHidden);
        Assert.Equal(111, (int)Data.ruby);
    }

    [Fact]
    public void StorePurchaseIsDeclinedByBilling()
    {
        Launch();
        Press("call UIMainManager ChangeMain 4");
        // Billing declines both buys. Nothing is granted, and the loading overlay is closed again.
        Assert.Contains("payment declined", Press("call UI_Store TryRuby 2"));
        Assert.Contains("payment declined", Press("call UI_Store BuyNoads"));
        Assert.Equal(0, (int)Data.ruby);
        Assert.False(Data.isRemoveADS);
        Assert.False(Named("InAppLoading").activeSelf);
    }

    // two tabs tapped before the panels' fade ends: the last one is the only panel left
    [Fact]
    public void StoreTabsShowTheLastTappedPanel()
    {
        Launch();
        Press("call UIMainManager ChangeMain 4");
        // Direct calls with no wait between them, so the second tab comes before the first fade
        // ends.
        UI_Store.Instance.OnPanelNum(1);
        UI_Store.Instance.OnPanelNum(2);
        Press("wait 1");
        CanvasGroup[] panels = Field<CanvasGroup[]>(UI_Store.Instance, "panelGroups");
        // Only the last tapped panel stays active, at full alpha.
        Assert.Equal(new[] { panels[2] }, panels.Where(p => p.gameObject.activeSelf));
        Assert.Equal(1f, panels[2].alpha);
    }

    [Fact]
    public void StoreSellsGoldForRubies()
    {
        Launch();
        Press("call UIMainManager ChangeMain 4");
        Press("call UI_Store OnPanelNum 1");
        Press("call UI_Store OpenPopup 1");
        // Pack 1 costs 50 rubies.
        Assert.Equal("50", TextOf("priceText"));
        // Short of rubies, the buy shows a message, closes the popup and leaves the coins at 500.
        Assert.Contains("message: Not enough rubies.", Press("call Button#StoreBuyButton OnPointerClick"));
        Assert.Equal(500, (int)Data.coin);
        Assert.False(Named("StorePopup").activeSelf);

        Data.ruby = 50;
        Press("call UI_Store OpenPopup 1");
        Press("call Button#StoreBuyButton OnPointerClick");
        Assert.Equal(0, (int)Data.ruby);
        // With 50 rubies the pack adds 30,000 coins: 500 + 30,000 = 30,500.
        Assert.Equal(30500, (int)Data.coin);
    }

    [Fact]
    public void StoreRewardAdIsUnavailable()
    {
        Launch();
        Press("call UIMainManager ChangeMain 4");
        Press("call UI_Store OnPanelNum 1");
        // With no rewarded video the press reports it and gives nothing.
        Assert.Contains("no rewarded video", Press("call UI_Store ShowAds " + (int)ERewardType.GOLD));
        Press("wait 7");
        Assert.Equal(500, (int)Data.coin);
        // No cool time starts: GOLD reads 00:00 and the ad button stays enabled.
        Assert.Equal("00:00", CoolTimeManager.GetLeftCoolTime("GOLD"));
        Assert.True(Named("GoldAds").GetComponent<Button>().enabled);
    }
}
