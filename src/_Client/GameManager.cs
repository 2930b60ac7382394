/*
 * Sets up a play session when the scene starts and serves as a shared hub for effects. Start
 * either resumes a saved game or begins a new one from normal or boss stage data, saves, marks the
 * game as playing, then wires up the UI and the camera target. The other methods are used through
 * the static Instance. They shake the camera with DOTween tweens on cameraTrans, emit from shared
 * particle systems moved to a position, instantiate effect prefabs, and spawn delayed floating
 * messages. Pause and game-over states are exposed as read-only flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class GameManager: MonoBehaviour {
    public static GameManager Instance;

    [SerializeField]
    Transform cameraTrans;

    [SerializeField]
    ParticleSystem lightningBoltPs;

    [SerializeField]
    ParticleSystem perfectHitParticle;

    [SerializeField]
    GameObject perfectParticleSrc;

    [SerializeField]
    GameObject holeObj;

    [SerializeField]
    GameObject hitParticleSrc;

    [SerializeField]
    GameObject[] clearNextObjs;

    [SerializeField]
    ParticleSystem icebreakParticle;

    public ParticleSystem poopParticle;

    [SerializeField]
    GameObject iceGenerateParticleSrc;

    [SerializeField]
    CameraFollow cameraFollow;

    [SerializeField]
    AnimationCurve animCurve;

    [SerializeField]
    GameObject messageSrc;

    public bool isGamePause {
        get;
        private set;
    }

    public bool isGameOver {
        get;
        private set;
    }

    [Header ("Enemy Destroy")]
    [SerializeField]
    ParticleSystem destroyExplosion;

    [SerializeField]
    GameObject explosionParticleSrc;
    
    [SerializeField]
    GameObject onepunchSrc;

    [Header("Player Destroy")]
    [SerializeField]
    GameObject playerDestroyParticleGreenSrc;

    [SerializeField]
    GameObject playerDestroyParticleRedSrc;

    [SerializeField]
    GameObject playerDestroyParticleYellowSrc;

    void Awake () {
        // Assigned in Awake so other scripts can reach it in their Start; if several exist, the
        // last Awake wins.
        Instance = this;
        isGamePause = false;
        isGameOver = false;
    }

    void Start () {
        // The saved isGamePlaying flag decides between resuming the old session and starting a new
        // one.
        if (PlayerInfo.Instance.myData.isGamePlaying) {
            GameLogic.Instance.SetOldGame ();
            EnemySpawnManager.Instance.RespawnEnemies ();
        } else {
            GameLogic.Instance.SetNewGame ();
            // Normal mode loads regular stage data and logs a start event, but only when
            // GoogleAnalyticsV3.instance exists; any other mode loads boss stage data.
            if(PlayerInfo.Instance.myData.selectedStageMode == StageMode.Normal)
            {
                EnemySpawnManager.Instance.StartSpawn(StageDataManager.Instance.GetStageData(PlayerInfo.Instance.stageSelect));

                if(GoogleAnalyticsV3.instance)
                    GoogleAnalyticsV3.instance.LogEvent("진행도", "진행도", string.Format("Start {0}", PlayerInfo.Instance.stageSelect), 1L);
            }
            else
            {
                EnemySpawnManager.Instance.StartSpawn(StageDataManager.Instance.GetBossStageData(PlayerInfo.Instance.stageSelect));
            }
            GameLogic.Instance.SaveGameData ();
            
            // The boss intro message is skipped for stage 99.
            if(PlayerInfo.Instance.myData.selectedStageMode == StageMode.Boss && PlayerInfo.Instance.stageSelect != 99)
            {
                UIGameManager.Instance.BossMessage(PlayerInfo.Instance.myData.selectedBoss);
            }
        }
        UIGameManager.Instance.SetStageText (PlayerInfo.Instance.stageSelect);

        // With this flag saved as true, the next Start resumes through SetOldGame unless GameOver
        // clears it first.
        PlayerInfo.Instance.myData.isGamePlaying = true;
        PlayerInfo.Instance.SaveData();

        UIGameManager.Instance.CircleTarget (GameLogic.Instance.NowPlayerTrans);
        UIGameManager.Instance.CircleSetActive (true);
        UIGameManager.Instance.WeaponSlotsSet ();
        UIGameManager.Instance.WeaponSelectCheck();

        // Done last, after GameLogic has its player; CameraFollow.SetTarget itself ignores stage
        // 99 in Boss mode.
        cameraFollow.SetTarget (GameLogic.Instance.NowPlayerTrans);
    }

    public void CameraShakePosition (float duration, float strength) {
        // Killing earlier tweens stops shakes from stacking. The position is reset to (0, 0, -10)
        // before the shake and again when it completes.
        cameraTrans.DOKill ();
        cameraTrans.localPosition = cameraTrans.localPosition = new Vector3 (0, 0, -10);
        cameraTrans.DOShakePosition (duration, strength)
            .OnComplete (() => {
                cameraTrans.localPosition = new Vector3 (0, 0, -10);
            });
    }

    public void CameraShakePositionLoop (float duration, float strength) {
        cameraTrans.DOKill ();
        cameraTrans.localPosition = cameraTrans.localPosition = new Vector3 (0, 0, -10);
        // SetLoops(-1) repeats without end, so this runs until CameraShakePositionLoopStop kills
        // it and resets the position itself.
        cameraTrans.DOShakePosition (duration, strength)
            .SetLoops (-1, LoopType.Restart)
            .OnComplete (() => {
                cameraTrans.localPosition = new Vector3 (0, 0, -10);
            });
    }

    public void CameraShakePositionLoopStop () {
        cameraTrans.DOKill ();
        cameraTrans.localPosition = cameraTrans.localPosition = new Vector3 (0, 0, -10);
    }

    public void CameraShakeRotation (float duration, float strength) {
        // Rotation is reset to identity before each new rotation shake starts.
        cameraTrans.DOKill ();
        cameraTrans.localRotation = Quaternion.identity;
        cameraTrans.DOShakeRotation (duration, strength);
    }

    public void LightningBoltParticleEmit (Vector3 pos, int count) {
        // One shared system is moved to the position and then emits, so callers don't create new
        // objects.
        lightningBoltPs.transform.position = pos;
        lightningBoltPs.Emit (count);
    }

    public bool GamePause () {
        // Each call flips the flag and returns the new state.
        isGamePause = !isGamePause;
        return isGamePause;
    }

    public void GameOver () {
        // Clears the held item and the playing and next-stage flags and saves them, so the next
        // Start begins a new game.
        PlayerInfo.Instance.myData.myItem = EWeapon.NONE;
        PlayerInfo.Instance.myData.isGamePlaying = false;
        PlayerInfo.Instance.myData.isGameNextStage = false;
        PlayerInfo.Instance.SaveData ();
        isGameOver = (this != null);
    }

    public void PerfectParticle () {

        // Converts the player's world position through the main camera's viewport into the UI
        // camera's world space, so the effect appears over the player in the UI view; z is
        // flattened to 0.
        var viewPos = Camera.main.WorldToViewportPoint (GameLogic.Instance.NowPlayerTrans.position);
        var cam = UIGameManager.Instance.GetComponent<Camera> ();
        var worldPos = cam.ViewportToWorldPoint (viewPos);
        worldPos.z = 0;

        Instantiate (perfectParticleSrc, worldPos, Quaternion.identity);
        AudioManager.Instance.PlaySFX ("player_skill_active3");
    }

    public void PerfectHitParticle (Vector3 Pos) {
        perfectHitParticle.transform.position = Pos;
        perfectHitParticle.Emit (50);
    }

    public void HitParticle (Vector3 pos) {
        // Creates a new instance on every call; nothing here pools or destroys it.
        Instantiate (hitParticleSrc, pos, Quaternion.identity);
    }

    public void OpenDoor()
    {
        AudioManager.Instance.PlaySFX("open_next");
        holeObj.SetActive (true);

    }

    public void OpenNextPortal()
    {
        // Enables every object in clearNextObjs.
        for (int i = 0; i < clearNextObjs.Length; i++)
        {
            clearNextObjs[i].SetActive (true);
        }
    }

    public void IceBreakParticle (Vector3 pos) {
        icebreakParticle.transform.position = pos;
        icebreakParticle.Emit (20);
    }

    public void IceGenerateParticle (Vector3 pos) {
        Instantiate (iceGenerateParticleSrc, pos, Quaternion.identity);
    }

    public void OnePunchParticle(Vector3 pos, out GameObject obj)
    {
        // The spawned object is handed back through the out parameter so the caller can control
        // it.
        obj = Instantiate(onepunchSrc, pos, Quaternion.identity);
    }

    public void DestroyParticle (Vector3 pos) {
        destroyExplosion.transform.position = pos;
        // Emits 15 particles from the shared system and also spawns a separate explosion prefab.
        destroyExplosion.Emit (15);
        Instantiate (explosionParticleSrc, pos, Quaternion.identity);
    }

    public void PlayerDestroyParticle(Vector3 pos, ECharacter charType)
    {
        // Character types map to green, yellow or red death effects; any value not listed spawns
        // nothing.
        switch (charType)
        { 
            case ECharacter.NORMAL:
            case ECharacter.HP_MANY:
            case ECharacter.CRITICAL:
            case ECharacter.SUPERSMALL:
            case ECharacter.MAMORU:
            case ECharacter.NURSE:

            case ECharacter.QUADRANGLE:
            case ECharacter.TRIANGLE:
                Instantiate(playerDestroyParticleGreenSrc, pos, Quaternion.identity);
                break;
            case ECharacter.MANA_MANY:
            case ECharacter.STOPBOMB:
            case ECharacter.MOREMONEY:
            case ECharacter.PASSOBJECT:
                Instantiate(playerDestroyParticleYellowSrc, pos, Quaternion.identity);
                break;
            case ECharacter.FREEZER:
            case ECharacter.LIGHTNING:
            case ECharacter.SUPERFAST:
            case ECharacter.BERSERKER:
                Instantiate(playerDestroyParticleRedSrc, pos, Quaternion.identity);
                break;
        }
    }

    public float AnimCurve (float ratio) {
        // Input is clamped to [0, 1] before sampling; for example, 1.4 samples the curve at 1.
        ratio = Mathf.Clamp01 (ratio);
        return animCurve.Evaluate (ratio);
    }

    public void Message (Vector3 pos, string message, Color color, float delay) {
        StartCoroutine (GenerateMessage (pos, message, color, delay));
    }

    IEnumerator GenerateMessage (Vector3 pos, string message, Color color, float delay) {
        // Waits the given delay, then spawns the message only if messageSrc is assigned. The
        // coroutine runs on this component, so it stops if this object is disabled or destroyed.
        yield return new WaitForSeconds (delay);
        if (messageSrc) {
            var text = Instantiate (messageSrc, pos, Quaternion.identity);
            var script = text.GetComponent<MessageText> ();
            script.SetColor (color);
            script.SetText (message);
        }
    }

}
