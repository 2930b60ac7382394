// One test a job of a normal stage, through the game scene the host builds, then the rules of the turn and the hit.
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[Collection("Game")]
public class StageTests : GameTest
{
    static BallBase Ball => GameLogic.Instance.player[0];

    /// <summary>
    /// Enemies copies the spawner's list into an array, so spawns or deaths after a read do not
    /// change an array already taken.
    /// </summary>
    static EnemyBase[] Enemies => EnemySpawnManager.Instance.EnemiesList.ToArray();

    static string Scene => SceneManager.GetActiveScene().name;

    // a player past the tutorial (the tutorial spares the ball) enters the first stage from the menu
    void Enter()
    {
        // The tutorial flag is cleared after Launch and before the stage is entered. The final
        // assert makes sure the scene actually changed.
        Launch();
        Data.isTutorialPlaying = false;
        Press("call UIMainManager StageSetActive true");
        Press("call StageSlot#1 Enter");
        Assert.Equal("gameScene", Scene);
    }

    [Fact]
    public void AStageFromTheMenuSpawnsItsEnemiesAndTheBall()
    {
        Enter();
        // show prints the board: a NORMAL ball at 50/50 hp and 10/10 mana facing three Normal
        // enemies at 30 hp. The stage label and the enemy count must show stage 1 and 3 enemies.
        string shown = Press("show");
        Assert.Contains("ball NORMAL: HP 50/50  mana 10/10", shown);
        Assert.Equal(3, Regex(shown, "enemy Normal at .*: HP 30/30"));
        Assert.Equal("关卡 1", TextOf("StageText"));
        Assert.Equal("怪物数量: 3", TextOf("LeftEnemies"));
    }

    /// <summary>
    /// Regex counts the non-overlapping matches of pattern in text.
    /// </summary>
    static int Regex(string text, string pattern) => System.Text.RegularExpressions.Regex.Matches(text, pattern).Count;

    [Fact]
    public void AShotHitsTheEnemies_ThenTheEnemiesPlay_AndThePlayersTurnComesBackWithMana()
    {
        Enter();
        // Mana is set to 5 so the one point a turn gives back shows as 6; from a full 10, the cap
        // of ten would hide it.
        GameLogic.Instance.manaCostnow = 5;
        string shot = Press("drag 0 -300");
        // While the shot runs, the touch pad is blocked and a second drag is refused.
        Assert.False(GameLogic.Instance.isPlayerTurn && Ball.isStop);
        Assert.True(Named("TouchBlock").activeSelf);
        Assert.Contains("the touch pad is blocked now", Host.Run("drag 0 -300"));
        shot += Press("wait 4");
        Assert.Contains("DamageText: ", shot);
        // After four seconds, at least one hit has landed, total enemy hp is below the 3 × 30 = 90
        // it started at, and the enemies hold the turn. Five more seconds give it back.
        Assert.True(Enemies.Sum(e => e.myHp) < 90);
        Assert.True(GameLogic.Instance.isEnemiesTurn);
        Press("wait 5");
        Assert.True(GameLogic.Instance.isPlayerTurn);
        Assert.Equal(6, (int)GameLogic.Instance.manaCostnow);
        Assert.False(Named("TouchBlock").activeSelf);
    }

    [Fact]
    public void AShotReleasedOnTheTimingIsPerfect_TimeStopsUntilTheBannerHidesItself()
    {
        Enter();
        // The drag with 0.7 as its third value is released on the perfect timing. The banner shows
        // and timeScale is 0; within one second of waiting the banner hides itself and time runs
        // at 1 again.
        Press("drag 0 -300 0.7");
        Assert.True(Named("Perfect").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Press("wait 1");
        Assert.False(Named("Perfect").activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AnEnemysAttackHurtsTheBallUnderIt()
    {
        Enter();
        // The ball sits 0.75 below the first enemy before the turn is handed over. The enemy's
        // attack then does 1 damage, taking 50 to 49.
        Ball.transform.position = Enemies[0].transform.position + new Vector3(0f, -0.75f, 0f);
        GameLogic.Instance.CallPlayerTurnOver();
        Assert.Contains("DamageText: 1", Press("wait 5"));
        Assert.Equal(49, Ball.myHp);
    }

    [Fact]
    public void ClearingAStageOpensTheNextOne_AndClearingThatOneRaisesTheBestStage()
    {
        Enter();
        // Each kill goes through KillOutput so its printed coin text can be counted, one per
        // enemy.
        int coins = Data.coin;
        string kills = "";
        foreach (EnemyBase enemy in Enemies) kills += KillOutput(enemy);
        Assert.Equal(3, Regex(kills, "CoinText: \\+\\d+"));
        Assert.True(Data.coin > coins);
        Assert.True(GameLogic.Instance.isGameClear);
        // Two seconds after the clear, the next-stage button shows and the playing flag is off.
        Press("wait 2");
        Assert.True(Named("NextStageButton").activeSelf);
        Assert.False(Data.isGamePlaying);

        // Stage 2 spawns four enemies. Clearing it raises bestStage to 2, and GoMain returns to
        // the menu scene.
        Press("call UIGameManager NextStage");
        Assert.Equal(2, PlayerInfo.Instance.stageSelect);
        Assert.Equal(4, Enemies.Length);
        foreach (EnemyBase enemy in Enemies) KillOutput(enemy);
        Assert.Equal(2, (int)Data.bestStage);
        Press("call UIGameManager GoMain");
        Assert.Equal("mainScene", Scene);
    }

    static string KillOutput(EnemyBase enemy)
    {
        // 10,000 damage kills any enemy seen here. The tenth of a second run through Host.Run
        // returns what the kill printed, such as its damage and coin text.
        enemy.Hit(10000);
        return Host.Run("wait 0.1");
    }

    // a heal runs over a few frames: a hit taken meanwhile is kept, by the ball and by an enemy
    [Fact]
    public void AHitTakenWhileAHealRunsIsKept()
    {
        Enter();
        // The ball heals from 20 towards 30 and the enemy from 10 towards 20 over several frames.
        // A hit of 5 fifty milliseconds in must still count, leaving 25 and 15: heal minus hit.
        Ball.SetBeforeHp(20, 50);
        Ball.AddHeal(10);
        EnemyBase enemy = Enemies[0];
        enemy.SetBeforeHp(10, 30);
        enemy.Heal(10);
        Press("wait 0.05");
        Ball.HitMe(5);
        enemy.Hit(5);
        Press("wait 1");
        Assert.Equal(25, Ball.myHp);
        Assert.Equal(15, enemy.myHp);
    }

    [Fact]
    public void ADeadBallEndsTheGameWithTheCoinsGathered_ThenHome()
    {
        Enter();
        KillOutput(Enemies[0]);
        // One kill gathers coins during the run. A 1000-point hit then ends the ball, and the
        // game-over popup shows that same count with a plus sign.
        int gathered = Data.isGamePlayingCoin;
        Assert.True(gathered > 0);
        Ball.HitMe(1000);
        Press("wait 3");
        Assert.True(GameManager.Instance.isGameOver);
        Assert.True(Named("GameOverObj").activeSelf);
        Assert.Equal("+" + gathered, TextOf("gotCoinText"));
        Assert.False(Data.isGamePlaying);
        Press("call UIGameManager GoMain");
        Assert.Equal("mainScene", Scene);
    }

    [Fact]
    public void LeavingMidStageAndStartingAgainResumesTheSavedBoard()
    {
        Enter();
        Press("drag 0 -300");
        Press("wait 9");
        Assert.True(GameLogic.Instance.isPlayerTurn);
        // Nine seconds cover the shot and the enemies' turn. The board is recorded as sorted type,
        // position and hp strings, so the comparison ignores the order in which enemies are
        // listed.
        var board = Enemies.Select(e => e.myType + " " + e.transform.position + " " + e.myHp).OrderBy(s => s).ToArray();
        int hp = Ball.myHp;

        // Launching while a stage is unfinished resumes it: two seconds later the game scene is
        // back with the same board, ball hp, and stage 1.
        Launch();
        Press("wait 2");
        Assert.Equal("gameScene", Scene);
        Assert.Equal(board, Enemies.Select(e => e.myType + " " + e.transform.position + " " + e.myHp).OrderBy(s => s).ToArray());
        Assert.Equal(hp, Ball.myHp);
        Assert.Equal(1, EnemySpawnManager.Instance.SelectedStageData.id);
    }

    [Fact]
    public void PauseStopsTime_AndSoundAndMusicAreSwitchedThere()
    {
        Enter();
        // GamePause toggles. The first call stops time; the second closes the pause popup and runs
        // time at 1 again. Switching music off brings up its on button.
        Press("call UIGameManager GamePause");
        Assert.Equal(0f, Time.timeScale);
        Press("call UIGameManager MusicOff");
        Press("call UIGameManager SoundOff");
        Assert.False(Data.isMusicOn);
        Assert.False(Data.isSoundOn);
        Assert.True(Named("MusicOnButton").activeSelf);
        Press("call UIGameManager GamePause");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Named("PausePopup").activeSelf);
    }

    // ---- the rules ----

    [Fact]
    public void TheTurnWaitsForTheEnemiesActingThisTurn_NotForThoseThatDieOrComeMidTurn()
    {
        Enter();
        EnemySpawnManager spawner = EnemySpawnManager.Instance;
        // EnemyAllAction starts the enemies' turn with three acting, and a kill drops that count
        // to 2. An enemy added mid-turn joins the list, making 3 entries, but not the count, so
        // the turn does not wait for it, and the stage is not cleared.
        spawner.EnemyAllAction();
        Assert.Equal(3, spawner.AliveEnemiesCount);
        KillOutput(Enemies[0]);
        Assert.Equal(2, spawner.AliveEnemiesCount);
        var newcomer = Object.Instantiate(EnemyDataManager.Instance.GetEnemyData(EEnemy.Normal).enemyPrefabSrc).GetComponent<EnemyBase>();
        spawner.AddEnemiesList(newcomer);
        Assert.Equal(3, Enemies.Length);
        Assert.Equal(2, spawner.AliveEnemiesCount);
        Assert.False(GameLogic.Instance.isGameClear);
    }

    [Theory]
    [InlineData(0, 10, "DamageText: 10")]
    [InlineData(100, 20, "CriticalText: 20")]
    public void AHitIsDoubledOnACriticalRoll(int criticalPercent, int damage, string shown)
    {
        Enter();
        // The critical percent is set on the ball, and the random state is seeded with 1 so the
        // roll repeats. At 0 % a hit of 10 shows as DamageText 10; at 100 % it doubles to 20 and
        // shows as CriticalText.
        Kit.Set(Ball, "myCriticalPercent", criticalPercent);
        UnityEngine.Random.InitState(1);
        EnemyBase enemy = Enemies[0];
        enemy.Hit(10);
        Assert.Contains(shown, Press("wait 0.1"));
        Assert.Equal(enemy.myHpMax - damage, enemy.myHp);
    }
}
