// The rules the menu jobs rest on, in the game's own classes.
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[Collection("Game")]
public class RuleTests : GameTest
{
    /// <summary>
    /// The three rows cover three ways a slot shows its price: ads still to watch for the Knife, a
    /// coin price with a thousands separator, and a plain number. Each is read from the slot's
    /// buyPriceText after the main view switches to index 1.
    /// </summary>
    [Theory]
    [InlineData(EWeapon.Knife, "3 LEFT")]
    [InlineData(EWeapon.Explosion, "1,000")]
    [InlineData(EWeapon.Lightning, "300")]
    public void AWeaponsPriceIsShownByHowItIsBought(EWeapon id, string shown)
    {
        Launch();
        Press("call UIMainManager ChangeMain 1");
        // Single fails the test if no slot, or more than one, carries this weapon id.
        WeaponSlot slot = Object.FindObjectsOfType<WeaponSlot>().Single(s => s.myData.baseData.id == id);
        Assert.Equal(shown, ((Text)Example.Kit.Get(slot, "buyPriceText")).text);
    }

    [Theory]
    [InlineData(0, 3, 638)]
    [InlineData(1, 17, 21400)]
    public void UpgradePriceGrowsWithTheLevel(int grade, int level, int price)
    {
        // Only the start price, grade and level are set. The rows fix the expected price for a
        // start price of 500 at grade 0 level 3 and at grade 1 level 17.
        var weapon = new MyInventoryWeapon { baseData = new WeaponData { id = EWeapon.Explosion, upgradeStartPrice = 500 }, grade = grade, level = level };
        Assert.Equal(price, weapon.upgradePrice);
    }

    [Theory]
    [InlineData(EWeapon.Explosion, 15, 15)]
    [InlineData(EWeapon.Explosion, 60, 105)]
    [InlineData(EWeapon.Explosion, 61, 108)]
    [InlineData(EWeapon.NONE, 20, 0)]
    public void RoyalPercentGrowsFasterPastEachEvolutionLevel(EWeapon id, int level, int percent)
    {
        // From level 15 to 60 the expected percent rises by 90, two points a level, and from 60 to
        // 61 it rises by three. The rows therefore fix the faster step past level 60, and a weapon
        // whose id is NONE gives 0.
        var weapon = new MyInventoryWeapon { baseData = new WeaponData { id = id }, level = level };
        Assert.Equal(percent, weapon.RoyalPercent);
    }

    [Fact]
    public void AttackAndHealthGrowWithThePlayerLevel()
    {
        var data = new MyData { playerLevel = 5 };
        Assert.Equal(14, data.ATK);
        Assert.Equal(110, data.HEALTH);
    }

    // An older save: the player file lacks the stage and level, the inventory file holds one weapon and no hero.
    [Fact]
    public void SaveFilesLoadAndAnOldSaveIsCompleted()
    {
        // The data path is set before any save is written, so both saves and the later launch use
        // this test's directory.
        Application.persistentDataPath = dir;
        // The zero level and zero stage are what the launch has to complete: both must read back
        // as 1.
        var old = new MyData { coin = 777, playerLevel = 0, lastSelectStageNum = 0, myFirstWeapon = EWeapon.Meteor, isTutorialPlaying = false };
        var stream = new MemoryStream();
        new BinaryFormatter().Serialize(stream, old);
        // The player data is stored as a binary-serialized, Base64-encoded string and the
        // inventory as JSON, each under its own prefs key.
        ObscuredPrefs.SetString("MyData", Convert.ToBase64String(stream.ToArray()));
        var meteor = new MyInventoryWeapon { baseData = new WeaponData { id = EWeapon.Meteor }, level = 7, IsHave = true, grade = 1 };
        ObscuredPrefs.SetString("INVENTORY", JsonUtility.ToJson(new MyInventoryData
        {
            myWeaponDataList = new System.Collections.Generic.List<MyInventoryWeapon> { meteor },
            myCharacterDataList = new System.Collections.Generic.List<MyInventoryCharacter>()
        }));

        Launch();
        Assert.Equal(777, (int)Data.coin);
        Assert.Equal(1, (int)Data.playerLevel);
        Assert.Equal(1, Data.lastSelectStageNum);
        Assert.Equal(EWeapon.Meteor, Data.myFirstWeapon);
        MyInventoryWeapon loaded = Weapon(EWeapon.Meteor);
        Assert.Equal(7, (int)loaded.level);
        Assert.Equal(1, loaded.grade);
        Assert.True(loaded.IsHave);
        // The loaded weapon's baseData must be the manager's own shared entry, not a separate
        // copy.
        Assert.Same(WeaponDataManager.Instance.GetWeaponData(EWeapon.Meteor), loaded.baseData);
        // Every weapon id except the NONE and END markers, and every hero, must exist after the
        // load, though the save held one weapon and no hero.
        Assert.All(Enum.GetValues<EWeapon>().Where(w => w != EWeapon.NONE && w != EWeapon.END), w => Assert.NotNull(Weapon(w)));
        Assert.All(Enum.GetValues<ECharacter>(), c => Assert.NotNull(Hero(c)));
    }

    [Theory]
    [InlineData(null, "00:00")]
    [InlineData(-5, "00:00")]
    [InlineData(90, "01:30")]
    [InlineData(3700, "01:01:40")]
    public void CoolTimeTextCountsDownToZero(int? seconds, string text)
    {
        Application.persistentDataPath = dir;
        // With no value nothing is registered, and -5 lies in the past, so both show 00:00. 90
        // seconds shows as 01:30, and 3700 seconds, one hour one minute forty, gains an hours
        // field.
        if (seconds.HasValue) CoolTimeManager.AddCooltimeSecondFromNow("Protein", seconds.Value);
        Assert.Equal(text, CoolTimeManager.GetLeftCoolTime("Protein"));
    }
}
