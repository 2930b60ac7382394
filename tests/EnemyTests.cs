// The enemies' turns and the boss stages, played through the host's game scene.
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Both test classes name the "Game" collection, so xUnit puts them in one collection. A new test
/// class that shares the engine should use the same name.
/// </summary>
[Collection("Game")]
public class EnemyTests : GameTest
{
    /// <summary>
    /// FindObjectsOfType runs again on every read, so a count taken after a turn includes enemies
    /// spawned during that turn.
    /// </summary>
    static EnemyBase[] Enemies => Object.FindObjectsOfType<EnemyBase>();

    /// <summary>
    /// Tests that use this expect the stage to hold such an enemy. With none, FindObjectOfType
    /// gives null and the test fails at its first member access.
    /// </summary>
    static T Enemy<T>() where T : EnemyBase => Object.FindObjectOfType<T>();

    /// <summary>
    /// Stops the waiting loops in PlayTurn once a clear or a game over means the player's turn will
    /// not come back.
    /// </summary>
    static bool Ended => GameLogic.Instance.isGameClear || GameManager.Instance.isGameOver;

    // A fresh stage from the menu: normal stage n, or the boss of the popup.
    void Enter(int stage, string boss = null)
    {
        Data.isGamePlaying = false;
        Data.bestStage = 20;
        // Seeding Unity's generator with the stage number makes each stage's random choices repeat
        // from run to run. The positions and counts the tests check rely on this.
        UnityEngine.Random.InitState(stage);
        if (boss != null)
        {
            // The boss route goes through the popup and the slot named after the enemy, as a
            // player would. Press fails the test if the slot refuses, for example during a cool
            // time.
            Press("call UIMainManager OpenBossPopup");
            Press("call BossStageSlot#" + boss + " Enter");
        }
        else
        {
            PlayerInfo.Instance.stageSelect = stage;
            Press("call UIMainManager GameStart");
        }
        // Both routes must end in the game scene, or nothing after this has a stage to act on.
        Assert.Equal("gameScene", SceneManager.GetActiveScene().name);
    }

    // Fires straight up, runs the loop until the ball stops and the enemies' turn hands back to the player.
    // Returns the enemies that took that turn.
    static List<EEnemy> PlayTurn()
    {
        Press("wait 1");
        Press("drag 0 -300");
        // Up to 40 half-second steps, about 20 s, while the player's turn lasts. A NewItemPopup
        // that is showing is closed with its own Close call rather than waited out.
        for (int i = 0; i < 40 && GameLogic.Instance.isPlayerTurn && !Ended; i++) Press(Named("NewItemPopup").activeSelf ? "call NewItemPopup Close" : "wait 0.5");
        // Taken just after the player's turn ends, so the list holds the enemies on the board for
        // the enemies' turn. Repeats are kept: two Tombstones appear twice, which the Savnock test
        // counts.
        var acting = Enemies.Select(e => e.myType).ToList();
        for (int i = 0; i < 30 && !GameLogic.Instance.isPlayerTurn && !Ended; i++) Press("wait 1");
        // The message names the enemy types on the board, so a turn that hangs points at who took
        // it.
        Assert.True(GameLogic.Instance.isPlayerTurn || Ended, "the enemies' turn never ended: " + string.Join(", ", acting));
        return acting;
    }

    [Fact]
    public void EveryEnemyClassTakesATurnThatEnds()
    {
        Launch();
        var seen = new HashSet<EEnemy>();
        // Stages past the normal count map to bosses: with N normal stages, stage N+1 enters
        // bossList[0] and N+3 enters bossList[2]. Only the first three bosses are played.
        int normal = StageDataManager.Instance.stageDataList.Count;
        for (int stage = 1; stage <= normal + 3; stage++)
        {
            Enter(stage, stage > normal ? EnemyDataManager.Instance.bossList[stage - normal - 1].enemyId.ToString() : null);
            seen.UnionWith(PlayTurn());
            // Back to the menu before the next Enter, which starts from the main scene.
            Press("call UIGameManager GoMain");
        }
        // Both sides are sorted by value, so every EEnemy member must show up in these stages. A
        // new enemy type that appears in none of them fails here.
        Assert.Equal(Enum.GetValues(typeof(EEnemy)).Cast<EEnemy>(), seen.OrderBy(e => e));
    }

    // the stand-in pushes no resting body: the ball lying on an UpAndDown's way stops it, and its turn ends there
    [Fact]
    public void AnUpAndDownBlockedByTheBallEndsItsTurn()
    {
        Launch();
        Enter(8);
        Press("wait 1");
        // The ball is placed at (-2.4, 2) and the player's turn is ended by hand, with no shot
        // fired.
        GameLogic.Instance.player[0].transform.position = new Vector3(-2.4f, 2f, 0f);
        GameLogic.Instance.CallPlayerTurnOver();
        for (int i = 0; i < 20 && !GameLogic.Instance.isPlayerTurn; i++) Press("wait 1");
        Assert.True(GameLogic.Instance.isPlayerTurn);
        float[] ys = Enemies.Where(e => e.myType == EEnemy.UpAndDown).Select(e => e.transform.position.y).OrderBy(y => y).ToArray();
        // Precision 1 rounds both values to one decimal, so 1.35 to 1.45 passes. Stage 8 with seed
        // 8 must hold at least two UpAndDown enemies, or ys[1] is out of range.
        Assert.Equal(1.4f, ys[0], 1);
        Assert.InRange(ys[1], 2.6f, 2.99f);
    }

    [Fact]
    public void ABossStageOpensWithItsBannerAndMusic_SavnockRaisesTombstones()
    {
        Launch();
        Enter(3, "Savnock");
        Assert.True(Named("bossName").activeSelf);
        Assert.Equal("SAVNOCK", TextOf("StageText"));
        Assert.Equal("Tomorrowville", ((AudioSource)Kit.Get(BGMManager.Instance, "audioSource")).clip.name);
        Press("wait 3");
        Assert.False(Named("bossName").activeSelf);

        int tombstones = PlayTurn().Count(e => e == EEnemy.Tombstone);
        // After the first enemy turn there are exactly six more Tombstones than the ones that took
        // that turn.
        Assert.Equal(tombstones + 6, Enemies.Count(e => e.myType == EEnemy.Tombstone));
        PlayTurn();

        // the sickles fly out and come back in 1.7 s: the throw ends only then
        int over = (int)Kit.Get(GameLogic.Instance, "enemyTurnOverCount");
        Enemy<EnemySavnock>().StartCoroutine("SickleThrow");
        Press("wait 1.5");
        Assert.Equal(over, (int)Kit.Get(GameLogic.Instance, "enemyTurnOverCount"));
        Press("wait 0.5");
        Assert.Equal(over + 1, (int)Kit.Get(GameLogic.Instance, "enemyTurnOverCount"));
    }

    // a spider running into the ball stops where it is, on the edge it reached, and ends its turn once
    [Theory]
    [InlineData(10, typeof(EnemySpider))]
    [InlineData(9, typeof(EnemySpiderMine))]
    public void ASpiderRunningIntoTheBallStopsThere(int stage, Type type)
    {
        Launch();
        Enter(stage);
        Press("wait 1");
        var spider = (EnemyBase)Object.FindObjectOfType(type);
        // The flag is set by hand, so this turn starts from a known value whatever the stage left
        // in it.
        if (spider is EnemySpider) Kit.Set(spider, "isMoveTurn", false);
        BallBase ball = GameLogic.Instance.player[0];
        GameLogic.Instance.CallPlayerTurnOver();
        // Waits up to 100 × 0.05 s = 5 s for the spider to start moving, so the ball can be put on
        // its heading.
        for (int i = 0; i < 100 && spider.rigidbody2D.velocity == Vector2.zero; i++) Press("wait 0.05");
        // The ball goes 0.8 units ahead of the spider along its direction of travel.
        ball.transform.position = spider.transform.position + (Vector3)spider.rigidbody2D.velocity.normalized * 0.8f;
        Press("wait 0.3");
        Vector3 at = spider.transform.position;
        Assert.Equal(Vector2.zero, spider.rigidbody2D.velocity);
        Press("wait 1");
        Assert.Equal(at, spider.transform.position);
        if (spider is EnemySpider s)
        {
            // Distances to the edges at y 3.4 and -2.683 and x ±4.66; the nearest is the expected
            // edge. Example: at = (4.5, 0) gives {3.4, 2.683, 9.16, 0.16}, so RIGHT. On a tie,
            // IndexOf takes the first, in TOP, BOTTOM, LEFT, RIGHT order.
            float[] gaps = { 3.4f - at.y, at.y + 2.683f, at.x + 4.66f, 4.66f - at.x };
            var edges = new[] { EnemySpider.SpiderPos.TOP, EnemySpider.SpiderPos.BOTTOM, EnemySpider.SpiderPos.LEFT, EnemySpider.SpiderPos.RIGHT };
            Assert.Equal(edges[Array.IndexOf(gaps, gaps.Min())], s.nowPosition);
        }
        for (int i = 0; i < 30 && !GameLogic.Instance.isPlayerTurn; i++) Press("wait 1");
        Assert.True(GameLogic.Instance.isPlayerTurn);
    }

    [Fact]
    public void ClearingABossShowsTheClearPopupAndPaysItsRewards()
    {
        Launch();
        Enter(1, "Protein");
        PlayTurn();
        Assert.Equal("Idle", Kit.Get(Enemy<EnemyProtein>(), "state").ToString());
        int coin = Data.coin, ruby = Data.ruby;
        // 1,000,000 damage to every enemy on the board clears the stage in one step. The 4 s wait
        // lets the clear popup appear.
        foreach (EnemyBase e in Enemies) e.Hit(1000000);
        Press("wait 4");
        Assert.True(Named("BossClearObj").activeSelf);
        // These amounts match the reward texts that the boss list shows on the Protein slot.
        Assert.Equal("+10,000", TextOf("rewardCoinText"));
        Assert.Equal(coin + 10000, (int)Data.coin);
        Assert.Equal(ruby + 30, (int)Data.ruby);
        Assert.False(Data.isGamePlaying);
        Press("call UIGameManager GoMain");
        Assert.Equal("mainScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ABossCoolTimeBlocksReEntryUntilItRunsOut()
    {
        Launch();
        Enter(2, "Gunslinger");
        Press("call UIGameManager GoMain");
        Press("call UIMainManager OpenBossPopup");
        // Host.Run is used directly because Press would fail the test on the refusal this line
        // expects.
        Assert.Contains("can be pressed now", Host.Run("call BossStageSlot#Gunslinger Enter"));

        // A cool time of zero seconds from now ends it. The 0.1 s wait lets the slot rewrite its
        // text to ENTER.
        CoolTimeManager.AddCooltimeSecondFromNow("Gunslinger", 0);
        Press("wait 0.1");
        BossStageSlot slot = Object.FindObjectsOfType<BossStageSlot>().Single(s => s.myEnemyData.enemyId == EEnemy.Gunslinger);
        Assert.Equal("ENTER", ((Text)Kit.Get(slot, "leftTimeText")).text);
        Data.isGamePlaying = false;
        Press("call BossStageSlot#Gunslinger Enter");
        // The test treats every EEnemy value from Protein upward as a boss and expects exactly
        // one, the Gunslinger.
        Assert.Equal(EEnemy.Gunslinger, Enemies.Single(e => e.myType >= EEnemy.Protein).myType);
    }

    [Fact]
    public void TheBossDemoOpensWithEnemiesThatNeverAct()
    {
        Launch();
        Press("call UIMainManager GameGoVideo");
        Assert.Equal("videoScene", SceneManager.GetActiveScene().name);
        // Sorting by x makes the comparison independent of the order FindObjectsOfType returns.
        Vector3[] before = Enemies.Select(e => e.transform.position).OrderBy(p => p.x).ToArray();
        Assert.Equal(3, before.Length);
        PlayTurn();
        PlayTurn();
        Assert.Equal(before, Enemies.Select(e => e.transform.position).OrderBy(p => p.x));
    }

    [Fact]
    public void ExtraDataComesBackOnResume_AHiddenLurkerStaysHidden()
    {
        Launch();
        Enter(10);
        PlayTurn();
        EnemyLurker lurker = Enemy<EnemyLurker>();
        // After one turn the Lurker is hidden and the Spider's isMoveTurn is false. The relaunch
        // below must bring both back.
        Assert.True((bool)Kit.Get(lurker, "isInvisible"));
        Assert.False((bool)Kit.Get(Enemy<EnemySpider>(), "isMoveTurn"));
        Vector3 at = lurker.transform.position;

        // A second launch while the stage was still being played comes back into that stage, not
        // the menu.
        Launch();
        Press("wait 1");
        lurker = Enemy<EnemyLurker>();
        Assert.Equal(at, lurker.transform.position);
        // While hidden the Lurker has its collider off. Hit returns false and leaves its HP at the
        // maximum.
        Assert.False(lurker.collider2D.enabled);
        Assert.False(lurker.Hit(10));
        Assert.Equal(lurker.myHpMax, lurker.myHp);
        Assert.False((bool)Kit.Get(Enemy<EnemySpider>(), "isMoveTurn"));
        Assert.Equal(EnemySpider.SpiderPos.TOP, Enemy<EnemySpider>().nowPosition);
    }
}
