// The weapons and items in battle, through the game scene: selecting a weapon and paying its mana, an item from an item box
// lasting ten shots across stages, the tank weapons holding the enemies' turn, each weapon's effect, and the damage rules.
using System;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[Collection("Game")]
public class WeaponTests : GameTest
{
    static BallBase Ball => GameLogic.Instance.player[0];

    static int Mana => GameLogic.Instance.manaCostnow;

    static EnemyBase[] Enemies => Object.FindObjectsOfType<EnemyBase>().OrderBy(e => e.transform.position.x).ToArray();

    static int Texts(string output, string name) => output.Split('\n').Count(l => l.StartsWith(name + ":"));

    // a stage entered from the menu with these weapons equipped; its enemies made tough enough to outlast the test
    void Enter(int stage, params EWeapon[] equip)
    {
        Launch();
        Data.isTutorialPlaying = false;
        Data.bestStage = stage;
        EWeapon[] slots = equip.Concat(new[] { EWeapon.NONE, EWeapon.NONE, EWeapon.NONE }).ToArray();
        Data.myFirstWeapon = slots[0];
        Data.mySecondWeapon = slots[1];
        Data.myThirdWeapon = slots[2];
        Press("call UIMainManager StageSetActive true");
        Press("call StageSlot#" + stage + " Enter");
        Tough();
    }

    // the board cleared at once, then the clear popup's next-stage button
    static void NextStage()
    {
        foreach (EnemyBase e in Enemies) e.Hit(100000);
        Press("wait 2");
        Press("call UIGameManager NextStage");
        Tough();
    }

    static void Tough()
    {
        foreach (EnemyBase e in Enemies) e.SetHp(5000);
    }

    // runs the game until the player may shoot again; what it printed
    static string NextTurn(Func<bool> until = null)
    {
        until ??= () => GameLogic.Instance.isPlayerTurn && Ball.isStop && !Named("TouchBlock").activeInHierarchy;
        string output = "";
        for (int i = 0; i < 400 && !until(); i++) output += Press("wait 0.1");
        Assert.True(until());
        return output;
    }

    [Fact]
    public void ASelectedWeaponIsPaidOnFiringAndDroppedWhenManaIsShort()
    {
        Enter(1, EWeapon.Meteor, EWeapon.Knife, EWeapon.Lighter);
        Press("call SelectorWeaponSlot#Meteor Select");
        Assert.NotNull(Ball.GetComponent<Weapon_Meteor>());
        foreach (int paid in new[] { 6, 3, 0 })
        {
            Assert.Equal(EWeapon.Meteor, Ball.nowSelectWeapon);
            Press("drag 0 -300");
            Assert.Equal(paid, Mana);
            NextTurn();
            Assert.Equal(paid + 1, Mana);
        }
        Assert.Equal(EWeapon.NONE, Ball.nowSelectWeapon);
        Assert.Null(Ball.GetComponent<Weapon_Meteor>());
        Assert.Contains("can be pressed now", Host.Run("call SelectorWeaponSlot#Knife Select"));
        Assert.Contains("Mana: 1", Press("show"));
    }

    [Fact]
    public void BreakingAnItemBoxOffersAnItemThatTheBallEquips()
    {
        Enter(1);
        NextStage();
        Assert.Equal(2, PlayerInfo.Instance.stageSelect);
        Assert.Single(Object.FindObjectsOfType<MapObject>());
        Press("drag 0 -300");
        var popup = Named("NewItemPopup").GetComponent<NewItemPopup>();
        Assert.True(popup.isActiveAndEnabled);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(EGetType.ITEM, ((WeaponData)Kit.Get(popup, "myData")).weaponGetType);
        Press("call NewItemPopup SetItem Reflect");
        Press("call NewItemPopup EquipThisItem");
        Assert.False(popup.isActiveAndEnabled);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Object.FindObjectsOfType<MapObject>());
        Assert.Equal(EWeapon.Reflect, Data.myItem);
        Assert.Equal(10, (int)Data.itemDurabilityTime);
        Assert.True(Ball.isReflectMode);
    }

    // as a found item leaves the save: ten shots on it
    [Fact]
    public void AnItemLastsTenShotsAndIsKeptIntoTheNextStage()
    {
        Launch();
        Data.myItem = EWeapon.Wing;
        Data.itemDurabilityTime = 10;
        PlayerInfo.Instance.SaveData();
        Enter(1);
        Assert.NotNull(Ball.GetComponent<Weapon_Wing>());
        for (int shot = 1; shot <= 9; shot++)
        {
            Press("drag 0 -300");
            Assert.Equal(10 - shot, (int)Data.itemDurabilityTime);
            NextTurn();
        }

        NextStage();
        Assert.Equal(EWeapon.Wing, Data.myItem);
        Assert.NotNull(Ball.GetComponent<Weapon_Wing>());
        Press("drag 0 -300");
        Assert.Equal(EWeapon.NONE, Data.myItem);
        Assert.Null(Ball.GetComponent<Weapon_Wing>());
    }

    [Theory]
    [InlineData(EWeapon.Tank_Laser, "drag 0 -300")]
    [InlineData(EWeapon.Tank_Misiile, "drag 0 -130")]
    public void ATankWeaponHoldsTheEnemiesTurnUntilItsShotEnds(EWeapon tank, string aim)
    {
        Enter(1, tank);
        Press("call SelectorWeaponSlot#" + tank + " Select");
        Vector3 at = Ball.transform.position;
        string output = Press(aim);
        Assert.True(GameLogic.Instance.enemyTurnDelay);
        output += NextTurn(() =>
        {
            if (!GameLogic.Instance.enemyTurnDelay) return true;
            Assert.False(Named("EnemyTurn").activeSelf);
            return false;
        });
        Assert.True(Texts(output, "DamageText") >= 2);
        Assert.Equal(at, Ball.transform.position);
        Assert.True(Named("EnemyTurn").activeSelf);
        NextTurn();
    }
}
