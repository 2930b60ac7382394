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

    /// <summary>
    /// Enemies is sorted by x on each read, so index 0 is the leftmost enemy.
    /// </summary>
    static EnemyBase[] Enemies => Object.FindObjectsOfType<EnemyBase>().OrderBy(e => e.transform.position.x).ToArray();

    /// <summary>
    /// Texts counts the output lines that begin with the name and a colon, such as "DamageText:
    /// 10".
    /// </summary>
    static int Texts(string output, string name) => output.Split('\n').Count(l => l.StartsWith(name + ":"));

    // a stage entered from the menu with these weapons equipped; its enemies made tough enough to outlast the test
    void Enter(int stage, params EWeapon[] equip)
    {
        Launch();
        Play(stage, equip);
    }

    static void Play(int stage, params EWeapon[] equip)
    {
        // Padding with three NONE values lets a call pass zero to three weapons: Play(1,
        // EWeapon.Meteor) equips Meteor, NONE, NONE.
        Data.isTutorialPlaying = false;
        Data.bestStage = stage;
        EWeapon[] slots = equip.Concat(new[] { EWeapon.NONE, EWeapon.NONE, EWeapon.NONE }).ToArray();
        Data.myFirstWeapon = slots[0];
        Data.mySecondWeapon = slots[1];
        Data.myThirdWeapon = slots[2];
        Press("call UIMainManager StageSetActive true");
        Press("call StageSlot#" + stage + " Enter");
        // Tough runs after the stage is entered, so it applies to the enemies just spawned.
        Tough();
    }

    // the board cleared at once, then the clear popup's next-stage button
    static void NextStage()
    {
        // 100,000 damage each clears the board. Two seconds later the clear popup's next stage is
        // taken, and the new enemies are made tough.
        foreach (EnemyBase e in Enemies) e.Hit(100000);
        Press("wait 2");
        Press("call UIGameManager NextStage");
        Tough();
    }

    static void Tough()
    {
        // 5,000 hp lets every enemy outlast the shots these tests fire.
        foreach (EnemyBase e in Enemies) e.SetHp(5000);
    }

    // runs the game until the player may shoot again; what it printed
    static string NextTurn(Func<bool> until = null)
    {
        // By default the wait ends once it is the player's turn, the ball has stopped, and the
        // touch block is inactive. Polling in tenths of a second for at most 400 steps, 40 seconds
        // of play, lets the final assert fail the test instead of waiting forever.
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
        // Selecting the slot adds a Weapon_Meteor component to the ball.
        Press("call SelectorWeaponSlot#Meteor Select");
        Assert.NotNull(Ball.GetComponent<Weapon_Meteor>());
        // Each Meteor shot costs 4 and each turn returns 1: 10 → 6 → 7 → 3 → 4 → 0 → 1. With 1
        // left, short of 4, Meteor is deselected and its component removed.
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
        // Stage 2, reached through NextStage, holds a single map object. The first shot breaks it
        // and opens the item popup with time stopped, offering data of type ITEM.
        NextStage();
        Assert.Equal(2, PlayerInfo.Instance.stageSelect);
        Assert.Single(Object.FindObjectsOfType<MapObject>());
        Press("drag 0 -300");
        var popup = Named("NewItemPopup").GetComponent<NewItemPopup>();
        Assert.True(popup.isActiveAndEnabled);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(EGetType.ITEM, ((WeaponData)Kit.Get(popup, "myData")).weaponGetType);
        // Choosing Reflect and equipping it closes the popup and resumes time. It also removes the
        // box, saves the item with 10 durability, and puts the ball in reflect mode.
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
        Play(1);
        Assert.NotNull(Ball.GetComponent<Weapon_Wing>());
        // Each shot takes one point of durability, so after shot n it reads 10 − n, and nine shots
        // leave 1.
        for (int shot = 1; shot <= 9; shot++)
        {
            Press("drag 0 -300");
            Assert.Equal(10 - shot, (int)Data.itemDurabilityTime);
            NextTurn();
        }

        // The item and its component survive the stage change; the tenth shot empties the item
        // slot and removes the component.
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
        // The missile is aimed with the shorter -130 drag, the laser with -300.
        string output = Press(aim);
        // The shot sets enemyTurnDelay at once. Until it clears, the polling check asserts that
        // the EnemyTurn banner stays hidden, so the enemies cannot start while the tank fires.
        Assert.True(GameLogic.Instance.enemyTurnDelay);
        output += NextTurn(() =>
        {
            if (!GameLogic.Instance.enemyTurnDelay) return true;
            Assert.False(Named("EnemyTurn").activeSelf);
            return false;
        });
        // The tank lands at least two hits without moving the ball. Then the enemies' turn shows,
        // and the final NextTurn plays it out.
        Assert.True(Texts(output, "DamageText") >= 2);
        Assert.Equal(at, Ball.transform.position);
        Assert.True(Named("EnemyTurn").activeSelf);
        NextTurn();
    }

    // the evolved laser pierces the enemies in its way and stops at the wall: an enemy behind the wall is not hit
    [Fact]
    public void ThePiercingLaserStopsAtTheWall()
    {
        Launch();
        // The grade is raised before Play, so the equipped laser is the grade 2 one.
        Weapon(EWeapon.Tank_Laser).grade = 2;
        Play(1, EWeapon.Tank_Laser);
        Press("call SelectorWeaponSlot#Tank_Laser Select");
        EnemyBase[] enemies = Enemies;
        // Both enemies stand on the ball's x line, one at y 1 and one at y 5.6. The first must
        // lose hp and the second keep its full hp.
        enemies[0].transform.position = new Vector3(Ball.transform.position.x, 1f, 0f);
        enemies[1].transform.position = new Vector3(Ball.transform.position.x, 5.6f, 0f);
        Press("drag 0 -300");
        NextTurn(() => !GameLogic.Instance.enemyTurnDelay);
        Assert.True(enemies[0].myHp < enemies[0].myHpMax);
        Assert.Equal(enemies[1].myHpMax, enemies[1].myHp);
    }

    // at the end of the player's shot, STOPBOMB blows up where the ball lies and NURSE heals it; the tank keeps the ball still
    [Theory]
    [InlineData(ECharacter.STOPBOMB)]
    [InlineData(ECharacter.NURSE)]
    public void AHerosEffectComesAtTheEndOfTheShot(ECharacter hero)
    {
        Launch();
        Data.mySelectSkin = hero;
        Hero(hero).IsHave = true;
        Play(1, EWeapon.Tank_Laser);
        Press("call SelectorWeaponSlot#Tank_Laser Select");
        // near stands 0.8 to the left of the ball at its height, and the ball starts at half hp so
        // a heal has room. For a maximum of 50, the NURSE's tenth turns 25 into 30.
        EnemyBase near = Enemies[0];
        near.transform.position = Ball.transform.position + new Vector3(-0.8f, 0f, 0f);
        Ball.SetBeforeHp(Ball.myHpMax / 2, Ball.myHpMax);
        Press("drag 0 -300");
        // The hp values are read right after firing, so only what happens by the shot's end and
        // the 0.3 second wait changes them.
        int hp = near.myHp, ballHp = Ball.myHp;
        NextTurn(() => !GameLogic.Instance.enemyTurnDelay);
        Press("wait 0.3");
        Assert.Equal(hero == ECharacter.STOPBOMB, near.myHp < hp);
        Assert.Equal(hero == ECharacter.NURSE ? ballHp + Ball.myHpMax / 10 : ballHp, Ball.myHp);
    }

    // the ball's damage: the player's attack and the selected weapon's, raised by the royal percent of the three equipped
    // weapons, then ±20 %; an enemy's Hit adds that royal percent once more
    [Fact]
    public void DamageAddsTheWeaponsAttackAndTheRoyalPercent()
    {
        Launch();
        Weapon(EWeapon.Explosion).level = 20;
        Weapon(EWeapon.Knife).level = 10;
        Play(1, EWeapon.Explosion, EWeapon.Knife);
        Press("call SelectorWeaponSlot#Explosion Select");
        // Explosion at level 20 and Knife at level 10, both equipped, must add up to a royal
        // percent of 35.
        int royal = Weapon(EWeapon.Explosion).RoyalPercent + Weapon(EWeapon.Knife).RoyalPercent;
        Assert.Equal(35, royal);
        int atk = Data.ATK + Weapon(EWeapon.Explosion).ATK;
        // mid is the centre of the roll, with integer division: for example, atk 40 gives 40 +
        // 1400 / 100 = 54. The 400 rolls must come near both ends: the lowest between 0.8·mid − 1
        // and 0.9·mid, the highest between 1.1·mid and 1.2·mid.
        int mid = atk + atk * royal / 100;
        int[] rolls = Enumerable.Range(0, 400).Select(_ => Ball.MyDamage).ToArray();
        Assert.InRange(rolls.Min(), mid * 0.8f - 1, mid * 0.9f);
        Assert.InRange(rolls.Max(), mid * 1.1f, mid * 1.2f);

        EnemyBase enemy = Enemies[0];
        int hp = enemy.myHp;
        enemy.Hit(100);
        // Hit(100) removes 100 + 35 = 135. At a base of 100, a 35 % rise and 35 added points are
        // the same number.
        Assert.Equal(100 + royal, hp - enemy.myHp);
    }

    // a turn gives back one mana (two for the MANA_MANY hero), never past ten
    [Theory]
    [InlineData(ECharacter.MANA_MANY, EWeapon.Meteor, 8)]
    [InlineData(ECharacter.NORMAL, EWeapon.NONE, 10)]
    public void ATurnGivesManaBackUpToTen(ECharacter hero, EWeapon weapon, int mana)
    {
        Launch();
        Data.mySelectSkin = hero;
        Hero(hero).IsHave = true;
        // MANA_MANY with Meteor ends at 10 − 4 + 2 = 8. NORMAL with no weapon ends at 10, because
        // the plain shot costs nothing and the refill cannot pass ten.
        Play(1, weapon);
        if (weapon != EWeapon.NONE) Press("call SelectorWeaponSlot#" + weapon + " Select");
        Press("drag 0 -300");
        NextTurn();
        Assert.Equal(mana, Mana);
    }

    // counts the ball's hits on enemies during its shot, and the biggest jump it makes in one step
    class Probe : MonoBehaviour
    {
        /// <summary>
        /// contacts and jump are read after each shot and reset through Clear before the next one.
        /// </summary>
        public int contacts;
        public float jump;
        Vector3 last;

        void OnCollisionEnter2D(Collision2D col)
        {
            // A contact counts only with an Enemy-tagged object while the ball moves on the
            // player's turn, so touches at rest or in the enemies' turn are left out.
            if (col.gameObject.tag == "Enemy" && !Ball.isStop && GameLogic.Instance.isPlayerTurn) contacts++;
        }

        void FixedUpdate()
        {
            // jump keeps the largest change in x between two physics steps.
            jump = Mathf.Max(jump, Mathf.Abs(transform.position.x - last.x));
            last = transform.position;
        }

        public void Clear()
        {
            contacts = 0;
            jump = 0f;
            // last is set to the current position so that moving the ball into place is not
            // counted as a jump.
            last = transform.position;
        }
    }

    // Each weapon in turn on the ball, fired from the same spot at the same three enemies: the enemy above the ball is struck.
    [Fact]
    public void EveryWeaponHasItsEffectOnTheBoard()
    {
        Enter(1);
        Probe probe = Ball.gameObject.AddComponent<Probe>();
        foreach (EWeapon w in Enum.GetValues(typeof(EWeapon)))
        {
            // NONE and END are markers, not weapons, and are skipped.
            if (w == EWeapon.NONE || w == EWeapon.END) continue;
            EnemyBase[] enemies = Enemies;
            for (int i = 0; i < 3; i++)
            {
                // Each round, the enemies are reset to x -1.6, 0 and 1.6 at y 2.2 with 5,000 hp.
                // The ball at x -1.5 lies under the leftmost one, which is the enemy struck.
                enemies[i].transform.position = new Vector3(i * 1.6f - 1.6f, 2.2f, 0f);
                enemies[i].SetHp(5000);
            }
            EnemyBase struck = enemies[0];
            Ball.transform.position = new Vector3(-1.5f, -2.4f, 0f);
            // hp 100 of 200 lets a heal show (BloodSucking must end above 100), and mana 10 lets
            // every weapon be paid.
            Ball.SetBeforeHp(100, 200);
            GameLogic.Instance.manaCostnow = 10;
            Ball.TryAddWeapon(w);
            Ball.nowSelectWeapon = w;
            // A tenth of a second lets the added weapon settle before the probe is cleared.
            Press("wait 0.1");
            probe.Clear();

            // Teleport is aimed sideways with 300 -100, and the missile uses the shorter -130, as
            // in the tank test.
            string output = Press(w == EWeapon.Teleport ? "drag 300 -100" : w == EWeapon.Tank_Misiile ? "drag 0 -130" : "drag 0 -300");
            // held records enemyTurnDelay right after firing, before the wait clears it.
            bool held = GameLogic.Instance.enemyTurnDelay;
            output += NextTurn(() => Ball.isStop && !GameLogic.Instance.enemyTurnDelay);
            // hits counts damage and critical lines together, since a hit may print either. seen
            // names the weapon and both counts in any failure message.
            int n = probe.contacts, hits = Texts(output, "DamageText") + Texts(output, "CriticalText"), hp = struck.myHp;
            string seen = w + ": " + n + " contacts, " + hits + " hits";
            Assert.True(hits > 0, seen);
            // hits are tied to contacts: two per contact, three per contact, one per contact, or
            // one or three beyond. Tanks hold the turn without touching anything and leave the
            // ball where it was. Teleport must jump more than 5 in one physics step, and Push must
            // move the struck enemy from 2.2 to above 2.9.
            switch (w)
            {
                case EWeapon.Explosion:
                case EWeapon.BloodSucking:
                case EWeapon.Fan:
                    Assert.True(n > 0 && hits == 2 * n, seen);
                    break;
                case EWeapon.Lightning:
                case EWeapon.Trident:
                    Assert.True(n > 0 && hits == 3 * n, seen);
                    break;
                case EWeapon.Knife:
                case EWeapon.Ball:
                case EWeapon.Lighter:
                case EWeapon.Giant:
                case EWeapon.Reflect:
                    Assert.True(n > 0 && hits == n, seen);
                    break;
                case EWeapon.OnePunch:
                    Assert.True(n > 0 && hits == n + 1, seen);
                    break;
                case EWeapon.Meteor:
                    Assert.True(held && hits == n + 3, seen);
                    break;
                case EWeapon.Triforce:
                    Assert.True(hits > n, seen);
                    break;
                case EWeapon.Tank_Laser:
                case EWeapon.Tank_Misiile:
                    Assert.True(held && n == 0, seen);
                    Assert.Equal(new Vector3(-1.5f, -2.4f, 0f), Ball.transform.position);
                    break;
                case EWeapon.Teleport:
                    Assert.True(probe.jump > 5f, seen);
                    break;
                case EWeapon.Push:
                    Assert.True(n > 0 && struck.transform.position.y > 2.9f, seen);
                    break;
            }
            // These effects are checked before the next turn, while they still hold.
            switch (w)
            {
                case EWeapon.Giant:
                    Assert.Equal(1.5f, Ball.transform.localScale.x, 2);
                    break;
                case EWeapon.Reflect:
                    Assert.True(Ball.isReflectMode);
                    break;
                case EWeapon.Wing:
                    Assert.Equal(0.5f, Ball.rigidbody2D.drag);
                    break;
                case EWeapon.BloodSucking:
                    Assert.True(Ball.myHp > 100);
                    break;
                case EWeapon.Fan:
                    Assert.NotEqual(Quaternion.identity, Ball.modelTrans.GetComponentInChildren<RotateZ>().transform.localRotation);
                    break;
                case EWeapon.Poop:
                    Assert.True(GameManager.Instance.poopParticle.particleCount > 0);
                    Assert.True(struck.transform.Find("ice").gameObject.activeSelf);
                    break;
                case EWeapon.Twins:
                    Assert.True(GameLogic.Instance.isPlayerTurn);
                    // Twins leaves the turn with the player after one shot charged once, 10 to 9;
                    // the second drag costs nothing.
                    Assert.Equal(9, Mana);
                    Press("drag 0 -300");
                    Assert.Equal(9, Mana);
                    break;
            }
            NextTurn();
            // Lighter is checked after the next turn against hp read at the shot's end, so it must
            // still be doing damage after the shot stops.
            if (w == EWeapon.Lighter) Assert.True(struck.myHp < hp);
            // Removing the weapon and clearing the selection lets the next round start from a bare
            // ball.
            Ball.TryRemoveWeapon(w);
            Ball.nowSelectWeapon = EWeapon.NONE;
        }
        Press("wait 0.1");
        // After the loop, the ball must be back at scale 1, out of reflect mode, and carrying no
        // WeaponBase component, so each removal undid its weapon's effects.
        Assert.Equal(1f, Ball.transform.localScale.x);
        Assert.False(Ball.isReflectMode);
        Assert.Empty(Ball.GetComponents<WeaponBase>());
    }
}
