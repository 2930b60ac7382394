/*
 * Runs a turn-based stage for the scene. SetNewGame or SetOldGame spawns the player ball and sets
 * mana. The player then spends mana through UseCost and ends the turn with CallPlayerTurnOver.
 * StartEnemiesTurnCoroutine plays the enemy phase and waits until enough enemies report through
 * EnemyAttackOverCountUp. It then hands the turn back, adds mana and saves progress through
 * SaveGameData. Callbacks queued with AddNextEnemyTurn run once, in the next enemy phase or on
 * clear; GameClear parks the living balls and opens the exit, and DiePlayer ends the game once the
 * death count reaches the ball count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
public class GameLogic : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake with no check for an existing instance, so the most recently woken
    /// GameLogic is the one other code reaches.
    /// </summary>
    public static GameLogic Instance = null;
    /// <summary>
    /// This flag and isEnemiesTurn are flipped only by StartEnemiesTurn and near the end of
    /// StartEnemiesTurnCoroutine.
    /// </summary>
    public bool isPlayerTurn { get; private set; }
    public bool isEnemiesTurn { get; private set; }
    /// <summary>
    /// Index into player of the ball that holds the turn; PlayerNextTurn wraps it back to 0 past
    /// the end of the list.
    /// </summary>
    public int nowTurnPlayer;
    public List<BallBase> player;

    [SerializeField] Transform mapGridTrans;
    [SerializeField] Transform[] playerSpawnPos;
    /// <summary>
    /// Current mana: UseCost subtracts from it, and each new player turn adds 1, or 2 with the
    /// MANA_MANY skin, clamped to 0–10.
    /// </summary>
    public ObscuredInt manaCostnow = 10;
    public ObscuredInt manaCostMax { get; private set; }
    public bool isGameClear { get; private set; }

    public Transform NowPlayerTrans {
        get { return player[nowTurnPlayer].transform; }
    }

    /// <summary>
    /// Counts DiePlayer calls; compared with player.Count both for game over and to stop
    /// PlayerNextTurn from recursing forever.
    /// </summary>
    int dieCount;
    int moveDelayCount = 2;
    int moveDelayNowTime = 1;

    private void Awake() {
        Instance = this;
        isPlayerTurn = true;
        isGameClear = false;
    }

    /// <summary>
    /// Resumes a saved run: it restores the saved turn index, rebuilds the ball for respawn slot 0
    /// from its saved position and HP, re-equips the saved item and restores leftover mana. Any
    /// ball at or below zero HP is killed before the turn is handed out.
    /// </summary>
    public void SetOldGame() {
        nowTurnPlayer = PlayerInfo.Instance.GetPlayerTurnNum();
        for (int i = 0; i < 1; i++) {
            CharacterRespawnData characterRespawn = PlayerInfo.Instance.GetCharacterRespawnData(i);
            MyInventoryCharacter data = InventoryManager.Instance.GetInventoryCharacterData(characterRespawn.characterType);
            GameObject ball = Instantiate(data.baseData.playerSrc, characterRespawn.pos, Quaternion.identity);
            BallBase ballBase = ball.GetComponent<BallBase>();
            ballBase.SetInventoryData(data, true);

            ballBase.SetBeforeHp(characterRespawn.nowHp, characterRespawn.maxHp);
            if (PlayerInfo.Instance.myData.myItem != EWeapon.NONE) {
                ballBase.TryAddWeapon(PlayerInfo.Instance.myData.myItem);
                UIGameManager.Instance.status[0].SetItemSlot(WeaponDataManager.Instance.GetWeaponData(PlayerInfo.Instance.myData.myItem));
                // Shows durability as a fraction of ConstValue.durabilityMax; the float cast
                // avoids integer division, so 3 against a max of 10 gives 0.3 rather than 0.
                UIGameManager.Instance.status[0].SetItemDurabilityFillAmount((int)PlayerInfo.Instance.myData.itemDurabilityTime / (float)ConstValue.durabilityMax);
            } else {
                UIGameManager.Instance.status[0].SetItemSlot(null);
                UIGameManager.Instance.status[0].SetItemDurabilityFillAmount(0);
            }
            player.Add(ballBase);
        }
        manaCostnow = PlayerInfo.Instance.GetLeftMana();
        manaCostMax = 10;
        UIGameManager.Instance.SetManaFillamount(manaCostnow, manaCostMax);

        foreach (BallBase ball in player) {
            if (ball.myHp <= 0) {
                ball.Die();
            }
        }
        // nowTurnPlayer comes from the save, so it must be a valid index into player.
        player[nowTurnPlayer].SetTurn(true);
        // PlayerIndex is assigned only after the list is complete, so each ball learns its final
        // slot.
        for (int i = 0; i < player.Count; i++) {
            player[i].PlayerIndex = i;
        }
    }
    /// <summary>
    /// Starts a stage with full mana (10) and a new ball. When the run continues from a previous
    /// stage, it shows an interstitial ad, carries over the saved HP and mana, and clears the flag
    /// so the carry-over happens once.
    /// </summary>
    public void SetNewGame() {
        manaCostMax = 10;
        manaCostnow = 10;

        nowTurnPlayer = 0;
        MyInventoryCharacter data = InventoryManager.Instance.GetInventoryCharacterData(PlayerInfo.Instance.myData.mySelectSkin);
        // New runs always spawn at spawn point index 1.
        GameObject ball = Instantiate(data.baseData.playerSrc, playerSpawnPos[1].transform.position, Quaternion.identity);
        BallBase ballBase = ball.GetComponent<BallBase>();
        ballBase.SetInventoryData(data, true);
        if(PlayerInfo.Instance.myData.isGameNextStage == true) {
            ADManager.Instance.ShowInterstitialAd();
            PlayerInfo.Instance.myData.isGameNextStage = false;
            ballBase.SetBeforeHp(PlayerInfo.Instance.myData.hpNow, PlayerInfo.Instance.myData.hpMax);
            manaCostnow = PlayerInfo.Instance.myData.mana;
        }
        player.Add(ballBase);
        UIGameManager.Instance.SetManaFillamount(manaCostnow, manaCostMax);
        if (PlayerInfo.Instance.myData.myItem != EWeapon.NONE) {
            ballBase.TryAddWeapon(PlayerInfo.Instance.myData.myItem);
            UIGameManager.Instance.status[0].SetItemSlot(WeaponDataManager.Instance.GetWeaponData(PlayerInfo.Instance.myData.myItem));
            UIGameManager.Instance.status[0].SetItemDurabilityFillAmount((int)PlayerInfo.Instance.myData.itemDurabilityTime / (float)ConstValue.durabilityMax);
        } else {
            UIGameManager.Instance.status[0].SetItemSlot(null);
            UIGameManager.Instance.status[0].SetItemDurabilityFillAmount(0);
        }

        player[nowTurnPlayer].SetTurn(true);
        for (int i = 0; i < player.Count; i++) {
            player[i].PlayerIndex = i;
        }
    }
    /// <summary>
    /// Writes respawn data for each ball, then leftover mana, the turn index and the inventory; the
    /// enemy phase calls this at the start of every player turn.
    /// </summary>
    public void SaveGameData() {
        for (int i = 0; i < player.Count; i++) {
            PlayerInfo.Instance.SaveCharacterRespawnData(i, player[i]);
        }
        PlayerInfo.Instance.SaveLeftMana( manaCostnow);
        PlayerInfo.Instance.SavePlayerTurnNum(nowTurnPlayer);
        InventoryManager.Instance.SaveData();
    }
    /// <summary>
    /// Stopping by name works because StartEnemiesTurn starts the coroutine with the same string.
    /// </summary>
    public void SetGameClear(bool clear) {
        isGameClear = clear;

        if (isGameClear) {
            StopCoroutine("StartEnemiesTurnCoroutine");
        }
    }
    /// <summary>
    /// Flushes queued enemy-turn callbacks and clears the weapon selection. It reports a stage
    /// achievement (only stages 10, 50 and 100 in Normal mode, otherwise the selected boss). In the
    /// tutorial it unlocks the Explosion weapon. It then blocks touch, moves the turn to a living
    /// ball and runs the exit coroutine, which unblocks touch again.
    /// </summary>
    public void GameClear() {
        if (nextEnemyTurnAction != null) {
            nextEnemyTurnAction();
            nextEnemyTurnAction = null;
        }
        UIGameManager.Instance.WeaponSelect(null);

        if(PlayerInfo.Instance.myData.selectedStageMode == StageMode.Normal) {
            if (PlayerInfo.Instance.stageSelect == 10) {
                SocialPlatformManager.Instance.BestStageAchievement(10);
            } else if (PlayerInfo.Instance.stageSelect == 50) {
                SocialPlatformManager.Instance.BestStageAchievement(50);
            } else if (PlayerInfo.Instance.stageSelect == 100) {
                SocialPlatformManager.Instance.BestStageAchievement(100);
            }
        } else {
            SocialPlatformManager.Instance.ClearBossAchievement(PlayerInfo.Instance.myData.selectedBoss);
        }
        UIGameManager.Instance.GameGoHomeButtonOpen();
        if (PlayerInfo.Instance.myData.isTutorialPlaying) {
            PlayerInfo.Instance.myData.isTutorialGoWeapon = true;
            PlayerInfo.Instance.SaveData();

            if(TutorialManager.Instance) {
                TutorialManager.Instance.OpenTutorialNum(3); //튜토리얼 무기 파는걸로 연결
                TutorialManager.Instance.SetAlpha(false);
            }
            
            MyInventoryWeapon inventoryWeapon = InventoryManager.Instance.GetInventoryWeaponData(EWeapon.Explosion);
            inventoryWeapon.IsHave = true;
            InventoryManager.Instance.SaveData();
        }
        UIGameManager.Instance.TouchBlockOn();


        // The queue is flushed a second time; it is empty here unless the calls above added to it.
        if (nextEnemyTurnAction != null) {
            nextEnemyTurnAction();
            nextEnemyTurnAction = null;
        }
        player[nowTurnPlayer].SetTurn(false);
        // Picks the first living ball; if every ball is dead, the loop ends on the last index. For
        // example, [dead, alive, alive] selects 1.
        for (int i = 0; i < player.Count; i++) {
            nowTurnPlayer = i;
            if (!player[i].isDie) {
                break;
            }
        }
        player[nowTurnPlayer].SetTurn(true);
        StartCoroutine(GameClearCoroutine());
    }

    /// <summary>
    /// After 0.5 s and a physics step, each living ball is stopped, turned upright and lined up at
    /// x 0, y −0.5 × index (0, −0.5, −1 …) over 0.4 s. After another 0.5 s the door and portal open
    /// and touch is unblocked.
    /// </summary>
    IEnumerator GameClearCoroutine() {
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForFixedUpdate();
        for (int i = 0; i < player.Count; i++) {
            if (!player[i].isDie) {
               
                player[i].rigidbody2D.velocity = Vector3.zero;
                player[i].rigidbody2D.angularVelocity = 0;
                player[i].transform.DORotate(Vector3.zero, 0.4f, RotateMode.FastBeyond360);
                player[i].transform.DOMove(new Vector3(0, -i * 0.5f), 0.4f);
            }
        }

        yield return new WaitForSeconds(0.5f);
        GameManager.Instance.OpenDoor();
        GameManager.Instance.OpenNextPortal();
        UIGameManager.Instance.TouchBlockOff();
    }

    public void MovePlayers(Vector3 pos, float duration, float delay) {
        StartCoroutine(MovePlayersCoroutine(pos, duration, delay));
    }

    /// <summary>
    /// Only living balls move, and each waits delay seconds before the next starts, so they arrive
    /// staggered; dead balls add no wait.
    /// </summary>
    IEnumerator MovePlayersCoroutine(Vector3 pos, float duration, float delay) {
        for (int i = 0; i < player.Count; i++) {
            if (!player[i].isDie) {
                player[i].rigidbody2D.velocity = Vector3.zero;
                player[i].transform.DOMove(pos, duration);
                yield return new WaitForSeconds(delay);
            }
        }
    }
    /// <summary>
    /// Subtracts the cost and redraws the mana bar; once the stage is cleared it leaves mana
    /// untouched.
    /// </summary>
    public void UseCost(int cost) {
        if (isGameClear) {
            return;
        }
        manaCostnow -= cost;
        UIGameManager.Instance.SetManaFillamount(manaCostnow, manaCostMax);
    }

    /// <summary>
    /// After a clear, ending the player turn only unblocks touch; otherwise the enemy phase begins.
    /// </summary>
    public void CallPlayerTurnOver() {
        if (isGameClear) {
            UIGameManager.Instance.TouchBlockOff();
        } else {
           StartEnemiesTurn();
        }
    }

    void StartEnemiesTurn() {
        isPlayerTurn = false;
        isEnemiesTurn = true;
        // Started by name so that SetGameClear and StopGameLogic can stop it with
        // StopCoroutine(string).
        StartCoroutine("StartEnemiesTurnCoroutine");
    }

    public bool enemyTurnDelay;
    int enemyTurnOverCount = 0;

    IEnumerator StartEnemiesTurnCoroutine() {
        // actionOn is false only in Boss mode on stageSelect 99. In that case the phase skips the
        // banners, enemy actions and the wait for enemies, but still applies skin effects, the
        // turn change, mana gain and saving. Normal mode on stage 99 gives true.
        var actionOn = (PlayerInfo.Instance.stageSelect != 99 && PlayerInfo.Instance.myData.selectedStageMode == StageMode.Boss) 
            || PlayerInfo.Instance.myData.selectedStageMode != StageMode.Boss;

        // Reset before the wait so that reports left over from earlier turns are not counted
        // toward this one.
        enemyTurnOverCount = 0;
        yield return new WaitUntil(() => enemyTurnDelay == false);

        player[0].MyTurnOverCheckFreeze();
        // Skin effects at the start of the enemy phase: STOPBOMB spawns a pooled explosion at ball
        // 0, scaled 1.8 and dealing myData.ATK, then waits 0.5 s. NURSE heals ball 0 through
        // AddHeal(0.1f).
        if (PlayerInfo.Instance.myData.mySelectSkin == ECharacter.STOPBOMB) {
            GameObject obj;
            if (ObjectPoolManager.TryGetNextObject("Explosion", player[0].transform.position, Quaternion.identity, out obj)) {
                var attack = obj.GetComponent<PlayerAttack>();
                obj.transform.localScale = Vector3.one * 1.8f;
                attack.damage = PlayerInfo.Instance.myData.ATK;
                AudioManager.Instance.PlaySFX("explosion_large_rnd_01");
            }
            yield return new WaitForSeconds(0.5f);
        } else if (PlayerInfo.Instance.myData.mySelectSkin == ECharacter.NURSE) {
            player[0].AddHeal(0.1f);
            UIGameManager.Instance.ParticleHp(player[0].transform.position);

        }

        player[nowTurnPlayer].SetTurn(false);
        
        if(actionOn) {
            AudioManager.Instance.PlaySFX("WHOOSH_Air_Fast_Wind_RR3");
            UIGameManager.Instance.enemyTurnObj.SetActive(true);
            UIGameManager.Instance.turnBlackCanvas.gameObject.SetActive(true);

            UIGameManager.Instance.turnBlackCanvas.alpha = 0;
            UIGameManager.Instance.turnBlackCanvas.DOFade(1, 0.15f);
            // The black overlay fades in over 0.15 s, then after a 0.7 s delay fades out over 1 s
            // and deactivates itself.
            UIGameManager.Instance.turnBlackCanvas.DOFade(0, 1f).SetDelay(0.7f).OnComplete(() => UIGameManager.Instance.turnBlackCanvas.gameObject.SetActive(false));

            yield return new WaitForSeconds(0.45f);
            AudioManager.Instance.PlaySFX("WHOOSH_Air_Very_Slow_RR7_mono");
        }
        // Continues only once the enemy-turn banner object has been switched off.
        yield return new WaitUntil(() => UIGameManager.Instance.enemyTurnObj.activeSelf == false);
        if(PlayerInfo.Instance.myData.isTutorialPlaying && TutorialManager.Instance) {
            TutorialManager.Instance.OpenTutorialNum(1);
        }
        if (actionOn) {
            EnemySpawnManager.Instance.EnemyAllAction();

            // Queued callbacks run once, right after all enemies are told to act, and are then
            // cleared together.
            if (nextEnemyTurnAction != null) {
                nextEnemyTurnAction();
                nextEnemyTurnAction = null;
            }
            yield return new WaitForSeconds(0.8f);
            var endFrame = new WaitForFixedUpdate();
            // Polls every fixed step until the number of EnemyAttackOverCountUp calls reaches
            // AliveEnemiesCount. With no living enemies it exits at once, since 0 ≥ 0.
            while (true) {
                if (enemyTurnOverCount >= EnemySpawnManager.Instance.AliveEnemiesCount) {
                    break;
                }
                yield return endFrame;
            }
            yield return endFrame;
        }
        EnemySpawnManager.Instance.EnemyAllFreezeOverCheck();
        yield return new WaitForSeconds(0.6f);

        // On game over the coroutine ends here, so isEnemiesTurn stays true and no player turn
        // starts.
        if (GameManager.Instance.isGameOver) {
            yield break;
        }
        if (actionOn) {
            AudioManager.Instance.PlaySFX("WHOOSH_Air_Fast_Wind_RR3");
            UIGameManager.Instance.playerTurnObj.SetActive(true);
            UIGameManager.Instance.turnBlackCanvas.gameObject.SetActive(true);

            UIGameManager.Instance.turnBlackCanvas.alpha = 0;
            UIGameManager.Instance.turnBlackCanvas.DOFade(1, 0.1f);
            UIGameManager.Instance.turnBlackCanvas.DOFade(0, 1f).SetDelay(0.7f).OnComplete(()=> UIGameManager.Instance.turnBlackCanvas.gameObject.SetActive(false));
            yield return new WaitForSeconds(0.45f);
            AudioManager.Instance.PlaySFX("WHOOSH_Air_Very_Slow_RR7_mono");
        }
        
        yield return new WaitUntil(() => UIGameManager.Instance.playerTurnObj.activeSelf == false);

        isEnemiesTurn = false;
        isPlayerTurn = true;
        if (PlayerInfo.Instance.myData.isTutorialPlaying && TutorialManager.Instance) {
            TutorialManager.Instance.NowTutorialOff();
        }
        PlayerNextTurn();                                   //플레이어가 여러 명일 때 차례대로 치게 만드는 함수

        player[nowTurnPlayer].SetTurn(true);
        var addValue = 1;
        if(PlayerInfo.Instance.myData.mySelectSkin == ECharacter.MANA_MANY) {
            addValue = 2;
        }
        // For example, 9 mana plus 2 from MANA_MANY gives 11, which clamps to 10.
        manaCostnow += addValue;
        manaCostnow = Mathf.Clamp(manaCostnow, 0, 10);
        // Enemies and map objects are saved along with player state, so a resumed game starts at
        // this player turn.
        EnemySpawnManager.Instance.AliveEnemiesSave();
        EnemySpawnManager.Instance.AliveMapObjectSave();
        SaveGameData();
        UIGameManager.Instance.CircleTarget(player[nowTurnPlayer].transform);
        UIGameManager.Instance.CircleSetActive(true);
        // ManaAndWeaponCheck is passed as the bar's callback, and that method is where touch is
        // unblocked for the new turn.
        UIGameManager.Instance.SetManaFillamount(manaCostnow, manaCostMax, ManaAndWeaponCheck);
    }
    public void StopGameLogic() {
        StopCoroutine("StartEnemiesTurnCoroutine");
    }
    /// <summary>
    /// Checks ball 0's selected weapon against the refilled mana. If the weapon is still
    /// affordable, its cost is shown on the bar; otherwise the selection is cleared. Touch is then
    /// unblocked.
    /// </summary>
    void ManaAndWeaponCheck() {
        if(player[0].nowSelectWeapon != EWeapon.NONE) {
            var weaponData = WeaponDataManager.Instance.GetWeaponData(player[0].nowSelectWeapon);
            if (manaCostnow >= weaponData.useCost) {
                UIGameManager.Instance.ManaUseOn(weaponData.useCost, manaCostMax);
            } else {
                UIGameManager.Instance.WeaponSelect(null);
            }
        }
        UIGameManager.Instance.WeaponSelectCheck();
        UIGameManager.Instance.TouchBlockOff();
    }

    void StartPlayerTurn() {
        isPlayerTurn = true;
        UIGameManager.Instance.TouchBlockOff();
    }
    /// <summary>
    /// Each enemy calls this once when it finishes acting; the enemy phase compares the total with
    /// AliveEnemiesCount.
    /// </summary>
    public void EnemyAttackOverCountUp() {
        enemyTurnOverCount++;
    }

    /// <summary>
    /// Multicast delegate: AddNextEnemyTurn appends with +=, so every queued callback runs on the
    /// next flush and all are cleared together.
    /// </summary>
    Action nextEnemyTurnAction;

    
    /// <summary>
    /// Game over fires when the count of calls reaches the number of balls, so each ball's death
    /// must be reported exactly once.
    /// </summary>
    public void DiePlayer() {
        dieCount++;
        if (dieCount >= player.Count) {
            UIGameManager.Instance.GameOver();
            GameManager.Instance.GameOver();
        }
    }

    /// <summary>
    /// Advances round-robin to the next living ball. For example, with three balls, turn 2 and ball
    /// 0 dead, it goes 2 → 0 (dead, recurse) → 1. The opening guard stops endless recursion when
    /// every ball is dead.
    /// </summary>
    void PlayerNextTurn() {
        if (dieCount >= player.Count) {
            return;
        }
        nowTurnPlayer++;
        if (nowTurnPlayer >= player.Count) {
            nowTurnPlayer = 0;
        }
        if (player[nowTurnPlayer].isDie) {
            PlayerNextTurn();
        }
    }

    public void AddNextEnemyTurn(Action ac) {
        nextEnemyTurnAction += ac;
    }
}
