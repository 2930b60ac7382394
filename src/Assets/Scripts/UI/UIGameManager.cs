/*
 * Drives the in-game HUD and popups as a scene-wide singleton that gameplay code reaches through
 * the static Instance. Game logic pushes values in (HP, experience, mana, coins, damage, enemy
 * count, stage), and the class turns them into bar fills, spawned text and tweened banners. It
 * also handles end-of-stage flow: it decides which clear, game-over or ad-offer panel to show and
 * writes progress to PlayerInfo before any scene change. Time.timeScale is shared state: pause and
 * the perfect-shot banner set it to 0, and Awake and their own exit paths set it back to 1.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Must exist before other objects read Instance; Awake assigns it, so callers in Start or later
/// see this scene's copy.
/// </summary>
public class UIGameManager : MonoBehaviour
{
	/// <summary>
	/// Holds the last instance whose Awake ran; a new scene load replaces it.
	/// </summary>
	public static UIGameManager Instance;

	[SerializeField]
	private RectTransform uiCanvasRect;

	[SerializeField]
	private GameObject touchBlockObj;

	[SerializeField]
	private Transform damagePivotTrans;

	[SerializeField]
	private Transform coinAddPivotTrans;

	[SerializeField]
	private Image bloodImage;

	[SerializeField]
	private GameObject coinTextSrc;

	[SerializeField]
	private GameObject damageTextSrc;

	[SerializeField]
	private GameObject criticalDamageTextSrc;

	/// <summary>
	/// Indexed by character slot; the per-slot setters below ignore indexes at or past its length.
	/// </summary>
	[SerializeField]
	public CharacterStatus[] status;

	/// <summary>
	/// WeaponSlotsSet writes indexes 0 to 2, so this needs at least three entries.
	/// </summary>
	[SerializeField]
	private SelectorWeaponSlot[] weaponSelectors;

	[SerializeField]
	private GameObject pausePopupObj;

	[SerializeField]
	private GameObject gameOverObj;

	[SerializeField]
	private GameObject bossClearObj;

	[SerializeField]
	private GameObject perfectObj;

	[SerializeField]
	private GameObject itemListPopup;

	[SerializeField]
	private Text stageText;

	[SerializeField]
	private Text leftEnemiesCountText;

	[SerializeField]
	private RectTransform goHomeRect;

	public NewItemPopup newItemPopup;

	public CanvasGroup turnBlackCanvas;

	[SerializeField]
	public GameObject enemyTurnObj;

	[SerializeField]
	public GameObject playerTurnObj;

	[SerializeField]
	private GameOver gameOverPopup;

	[SerializeField]
	private BossClear bossClearPopup;

	[SerializeField]
	private NewBestStage newBestStage;

	[SerializeField]
	private GameObject tutoNoDamage;

	[SerializeField]
	private CanvasGroup adsCanvasgroup;

	[SerializeField]
	[Header("Mana")]
	private Image manaTopImage;

	[SerializeField]
	private Image manaUseImage;

	[SerializeField]
	private Text manaText;

	[SerializeField]
	[Header("Boss")]
	private RectTransform outlineBossNameRect;

	[SerializeField]
	private RectTransform bossNameRect;

	[SerializeField]
	private TextMeshProUGUI outlineBossNameText;

	[SerializeField]
	private TextMeshProUGUI bossNameText;

	private bool isWatchedAds;

	private Vector3 sizeDelta;

	[SerializeField]
	private RectTransform circleRectransform;

	[SerializeField]
	private Transform playerTurnAuraTrans;

	[SerializeField]
	private GameObject soundOn;

	[SerializeField]
	private GameObject soundOff;

	[SerializeField]
	private GameObject musicOn;

	[SerializeField]
	private GameObject musicOff;

	[SerializeField]
	private GameObject adsHpParticle;

	[SerializeField]
	private GameObject adsMpParticle;

	/// <summary>
	/// Suppresses the button click sound on the first SoundOn call, which Awake makes when
	/// restoring the saved setting.
	/// </summary>
	private bool soundFirst = true;

	private void Awake()
	{
		Instance = this;
		if (bloodImage)
		{
			bloodImage.gameObject.SetActive(value: false);
		}
		if (touchBlockObj)
		{
			touchBlockObj.SetActive(value: false);
		}
		// Resets time scale, because pause or the perfect-shot freeze may have left it at 0 when
		// the scene changed.
		Time.timeScale = 1f;
		gameOverObj.SetActive(value: false);
		TouchBlockOff();
		// MusicOn overwrites this with 0.2 when music is enabled, so 0.3 only stays set while
		// music is off.
		BGMManager.Instance.masterVolume = 0.3f;
		if (PlayerInfo.Instance.myData.isSoundOn)
		{
			SoundOn();
		}
		else
		{
			SoundOff();
		}
		if (PlayerInfo.Instance.myData.isMusicOn)
		{
			MusicOn();
		}
		else
		{
			MusicOff();
		}
	}

	private void Start()
	{
		sizeDelta = uiCanvasRect.sizeDelta;
		// Hides the player aura when a touch starts and shows it again when the touch pad reports
		// a failed input; the handlers ignore the vector arguments.
		TouchPad.Instance.pointerDownAction += CircleOff;
		TouchPad.Instance.failAction += CircleOn;
		if (!PlayerInfo.Instance.myData.isTutorialPlaying)
		{
			if (TutorialManager.Instance != null)
			{
				if (PlayerInfo.Instance.myData.isTutorialUseWeapon)
				{
					// Opens tutorial step 4 only if at least one weapon slot holds something other
					// than 0.
					if (PlayerInfo.Instance.myData.myFirstWeapon != 0 || PlayerInfo.Instance.myData.mySecondWeapon != 0 || PlayerInfo.Instance.myData.myThirdWeapon != 0)
					{
						TutorialManager.Instance.OpenTutorialNum(4);
						TutorialManager.Instance.SetAlpha(false);
					}
				}
				else
				{
					TutorialManager.Instance.gameObject.SetActive(value: false);
				}
			}
		}
		else if (TutorialManager.Instance)
		{
			TutorialManager.Instance.RaycastSetActive(false);
			TutorialManager.Instance.SetAlpha(false);
		}
		// Runs as a coroutine so the new-best popup can appear after a delay without blocking
		// Start.
		StartCoroutine(NewBestStageCheck());
	}

	private System.Collections.IEnumerator NewBestStageCheck()
	{
		if (PlayerInfo.Instance.myData.selectedStageMode == StageMode.Boss)
		{
			yield break;
		}
		// Records the new best before the 1.2 second wait, so the popup is counted once even if
		// the scene is left early; for example newBestSelect 4 and lastSelectStageNum 5 store 5
		// and show stage 5.
		bool isNewStage = PlayerInfo.Instance.myData.newBestSelect < PlayerInfo.Instance.myData.lastSelectStageNum;
		if (isNewStage)
		{
			PlayerInfo.Instance.myData.newBestSelect = PlayerInfo.Instance.myData.lastSelectStageNum;
			yield return new WaitForSeconds(1.2f);
			newBestStage.SetStageNum(PlayerInfo.Instance.myData.lastSelectStageNum);
			newBestStage.Open();
		}
		else
		{
			newBestStage.gameObject.SetActive(value: false);
		}
	}

	public void TouchBlockOn()
	{
		if (touchBlockObj)
		{
			touchBlockObj.SetActive(value: true);
		}
	}

	public void TouchBlockOff()
	{
		if (touchBlockObj)
		{
			touchBlockObj.SetActive(value: false);
		}
	}

	public void BloodScreen()
	{
		// Kills a running fade without completing it, so a second hit during the fade restarts at
		// 0.7 alpha instead of hiding the image.
		bloodImage.DOKill(complete: false);
		bloodImage.gameObject.SetActive(value: true);
		bloodImage.color = new Color(1f, 0f, 0f, 0.7f);
		bloodImage.DOColor(new Color(1f, 0f, 0f, 0f), 0.2f).OnComplete(delegate
		{
			bloodImage.gameObject.SetActive(value: false);
		});
	}

	public void WeaponSlotsSet()
	{
		weaponSelectors[0].SetData(InventoryManager.Instance.GetInventoryWeaponData(PlayerInfo.Instance.myData.myFirstWeapon));
		weaponSelectors[1].SetData(InventoryManager.Instance.GetInventoryWeaponData(PlayerInfo.Instance.myData.mySecondWeapon));
		weaponSelectors[2].SetData(InventoryManager.Instance.GetInventoryWeaponData(PlayerInfo.Instance.myData.myThirdWeapon));
	}

	/// <summary>
	/// Waits one frame before checking, then selects the first slot only if its cost fits the
	/// current mana.
	/// </summary>
	private System.Collections.IEnumerator NextFrameWeaponSlotsSet()
	{
		yield return null;
		if (weaponSelectors[0].myData.baseData.useCost <= (int)GameLogic.Instance.manaCostnow)
		{
			weaponSelectors[0].Select();
		}
	}

	public void WeaponSelect(SelectorWeaponSlot slot)
	{
		foreach (SelectorWeaponSlot selectorWeaponSlot in weaponSelectors)
		{
			// Only clears the other slots; the given slot is not selected here.
			if (!(selectorWeaponSlot == slot))
			{
				selectorWeaponSlot.UnSelect();
			}
		}
	}

	public void WeaponSlotCanUse(bool isActive)
	{
		foreach (SelectorWeaponSlot selectorWeaponSlot in weaponSelectors)
		{
			if (isActive)
			{
				selectorWeaponSlot.CanUse();
			}
			else
			{
				selectorWeaponSlot.CanUseOff();
			}
		}
	}

	public void SetLeftCount(int count)
	{
		leftEnemiesCountText.text = $"怪物数量: {count}";
	}

	public void BossMessage(EEnemy enemyId)
	{
		BossStageData bossStageData = EnemyDataManager.Instance.GetBossStageData(enemyId);
		outlineBossNameText.text = bossStageData.name;
		bossNameText.text = bossStageData.name;
		outlineBossNameRect.localScale = new Vector3(1.2f, 1f, 1f);
		outlineBossNameRect.anchoredPosition = new Vector3(-1600f, 500f, 0f);
		outlineBossNameRect.gameObject.SetActive(value: true);
		outlineBossNameRect.DOAnchorPosX(0f, 0.4f).SetDelay(0.8f).OnComplete(delegate
		{
			outlineBossNameRect.DOScale(new Vector3(0.9f, 1.1f, 1f), 0.1f).OnComplete(delegate
			{
				outlineBossNameRect.DOScale(Vector3.one, 0.1f).OnComplete(delegate
				{
					outlineBossNameRect.DOAnchorPosX(1600f, 0.3f).SetDelay(0.8f).OnComplete(delegate
					{
						outlineBossNameRect.gameObject.SetActive(value: false);
					});
				});
			});
		});
		bossNameRect.localScale = new Vector3(1.2f, 1f, 1f);
		bossNameRect.anchoredPosition = new Vector3(1600f, 500f, 0f);
		bossNameRect.gameObject.SetActive(value: true);
		bossNameRect.DOAnchorPosX(0f, 0.4f).SetDelay(0.8f).OnComplete(delegate
		{
			bossNameRect.DOScale(new Vector3(0.9f, 1.1f, 1f), 0.1f).OnComplete(delegate
			{
				bossNameRect.DOScale(Vector3.one, 0.1f).OnComplete(delegate
				{
					bossNameRect.DOAnchorPosX(-1600f, 0.3f).SetDelay(0.8f).OnComplete(delegate
					{
						bossNameRect.gameObject.SetActive(value: false);
					});
				});
			});
		});
	}

	public void WeaponSelectCheck()
	{
		foreach (SelectorWeaponSlot selectorWeaponSlot in weaponSelectors)
		{
			if (selectorWeaponSlot.myData != null)
			{
				// A slot whose cost equals the current mana stays enabled; for example cost 5 with
				// mana 5 enables it and cost 6 disables it. An empty slot is always disabled.
				if (selectorWeaponSlot.myData.baseData.useCost > (int)GameLogic.Instance.manaCostnow)
				{
					selectorWeaponSlot.ButtonSetActive(isActive: false);
				}
				else
				{
					selectorWeaponSlot.ButtonSetActive(isActive: true);
				}
			}
			else
			{
				selectorWeaponSlot.ButtonSetActive(isActive: false);
			}
		}
	}

	public void HpFillAmount(int index, float ratio, int now, int max)
	{
		// A negative index passes this check and throws on the array access.
		if (status.Length > index)
		{
			status[index].SetHpFillAmount(ratio, now, max);
		}
	}

	public void ExpFillAmount(int index, float ratio, int now, int max)
	{
		if (status.Length > index)
		{
			status[index].SetExpFillAmount(ratio, now, max);
		}
	}

	public void SetLevel(int index, int level)
	{
		if (status.Length > index)
		{
			status[index].Level(level);
		}
	}

	public void SetCharacterStatus(int index, BallBase ball)
	{
		if (status.Length > index)
		{
			status[index].SetCharacterStatus(ball);
		}
	}

	public void AddCoin(int coin)
	{
		if (!(coinTextSrc == null))
		{
			GameObject obj = Object.Instantiate(coinTextSrc, coinAddPivotTrans);
			obj.GetComponent<MessageText>().SetText($"+{coin}");
		}
	}

	public void DamageText(Vector3 worldPos, int damage, EDamageType dmgType)
	{
		// Damage types other than NORMAL and CRITICAL map to null and spawn no text.
		GameObject textSrc = dmgType switch
		{
			EDamageType.NORMAL => damageTextSrc, 
			EDamageType.CRITICAL => criticalDamageTextSrc, 
			_ => null, 
		};
		if (!(textSrc == null))
		{
			GameObject obj = Object.Instantiate(textSrc, damagePivotTrans);
			RectTransform rectTrans = obj.GetComponent<RectTransform>();
			Vector3 viewportPos = Camera.main.WorldToViewportPoint(worldPos);
			// Scales viewport coordinates (0 to 1) by the canvas size; with a 1080 by 1920 canvas,
			// viewport (0.5, 0.25) gives (540, 480), relative to the spawned text's anchors.
			rectTrans.anchoredPosition3D = new Vector2(uiCanvasRect.sizeDelta.x * viewportPos.x, uiCanvasRect.sizeDelta.y * viewportPos.y);
			obj.GetComponent<MessageText>().SetText(damage.ToString());
		}
	}

	public void GameOver()
	{
		// Removes the touch blocker so the game-over popup can receive input.
		TouchBlockOff();
		gameOverObj.SetActive(value: true);
		gameOverPopup.SetGameOver(PlayerInfo.Instance.stageSelect, PlayerInfo.Instance.myData.isGamePlayingCoin);
	}

	public void GameClear()
	{
		// The clear flag is set before either mode branch, so it is set even if the mode is
		// neither Normal nor Boss.
		GameLogic.Instance.SetGameClear(true);
		if (PlayerInfo.Instance.myData.selectedStageMode == StageMode.Normal)
		{
			GameLogic.Instance.GameClear();
			// Best stage and the leaderboard report change only on a strict improvement.
			if (EnemySpawnManager.Instance.SelectedStageData.id > PlayerInfo.Instance.myData.bestStage)
			{
				PlayerInfo.Instance.myData.bestStage = EnemySpawnManager.Instance.SelectedStageData.id;
				SocialPlatformManager.Instance.StageReport((int)PlayerInfo.Instance.myData.bestStage);
			}
			if (!PlayerInfo.Instance.myData.isWatchedAds)
			{
				BallBase ballBase = GameLogic.Instance.player[0];
				// Offers the recovery ad when HP is at or below 35 percent; 30 of 100 gives 0.3
				// and shows the panel, 36 of 100 does not. The panel fades in over 0.3 seconds
				// after a 0.4 second delay.
				float hpRatio = (float)ballBase.myHp / (float)ballBase.myHpMax;
				if (hpRatio <= 0.35f)
				{
					adsCanvasgroup.gameObject.SetActive(value: true);
					adsCanvasgroup.alpha = 0f;
					adsCanvasgroup.DOFade(1f, 0.3f).SetDelay(0.4f);
				}
			}
		}
		else if (PlayerInfo.Instance.myData.selectedStageMode == StageMode.Boss)
		{
			bossClearPopup.SetData(EnemyDataManager.Instance.GetBossStageData(PlayerInfo.Instance.myData.selectedBoss));
			bossClearObj.SetActive(value: true);
		}
		PlayerInfo.Instance.myData.isGamePlaying = false;
		PlayerInfo.Instance.SaveData();
		InventoryManager.Instance.SaveData();
	}

	public void GamePause()
	{
		AudioManager.PlayButtonClick();
		// GameManager.GamePause decides the new state; a true result means the game is now paused.
		if (GameManager.Instance.GamePause())
		{
			// Releases any held touch so an aim in progress does not carry through the pause.
			TouchPad.Instance.ForceTouchUp();
			pausePopupObj.SetActive(value: true);
			Time.timeScale = 0f;
		}
		else
		{
			pausePopupObj.SetActive(value: false);
			Time.timeScale = 1f;
		}
	}

	public void GoMain()
	{
		AudioManager.PlayButtonClick();
		FrontUI.Instance.SceneChange(0.5f, 1, 0.5f);
		// Clears the in-progress and next-stage flags and the held item before saving, so the next
		// scene starts a fresh run.
		PlayerInfo.Instance.myData.isGamePlaying = false;
		PlayerInfo.Instance.myData.isGameNextStage = false;
		PlayerInfo.Instance.myData.myItem = EWeapon.NONE;
		PlayerInfo.Instance.SaveData();
	}

	public void SetStageText(int stageNum)
	{
		if (PlayerInfo.Instance.myData.selectedStageMode == StageMode.Boss)
		{
			stageText.text = EnemyDataManager.Instance.GetBossStageData(PlayerInfo.Instance.myData.selectedBoss).name;
		}
		else
		{
			stageText.text = $"关卡 {stageNum}";
		}
	}

	public void RePlay()
	{
		FrontUI.Instance.SceneChange(0.5f, "gameScene", 0.5f);
	}

	public void NextStage()
	{
		PlayerInfo.Instance.myData.isGamePlaying = false;
		PlayerInfo.Instance.myData.isGameNextStage = true;
		// Carries HP, max HP and mana into the next stage through the saved data.
		PlayerInfo.Instance.myData.hpNow = GameLogic.Instance.player[0].myHp;
		PlayerInfo.Instance.myData.hpMax = GameLogic.Instance.player[0].myHpMax;
		PlayerInfo.Instance.myData.mana = GameLogic.Instance.manaCostnow;
		// Captures the stage name before and after the increment for the transition; stage 7 gives
		// "7" and "8".
		string prevStageName = PlayerInfo.Instance.stageSelect.ToString();
		// Pre-increment, so lastSelectStageNum receives the new stage number, not the old one.
		PlayerInfo.Instance.myData.lastSelectStageNum = ++PlayerInfo.Instance.stageSelect;
		string nextStageName = PlayerInfo.Instance.stageSelect.ToString();
		PlayerInfo.Instance.SaveData();
		FrontUI.Instance.NextStageSceneChange(0.5f, "gameScene", 0.5f, prevStageName, nextStageName);
	}

	public void CircleTarget(Transform trans)
	{
		CircleSetActive(isBool: true);
		playerTurnAuraTrans.position = trans.position;
		// Parents the aura to the target so it follows it; its position is set first so it starts
		// centred there.
		playerTurnAuraTrans.SetParent(trans);
	}

	public void CircleSetActive(bool isBool)
	{
		// After game over the aura stays hidden whatever the caller asks.
		if (GameManager.Instance.isGameOver)
		{
			playerTurnAuraTrans.gameObject.SetActive(value: false);
		}
		else
		{
			playerTurnAuraTrans.gameObject.SetActive(isBool);
		}
	}

	private void CircleOn(float strength, Vector3 normal, Vector3 control)
	{
		CircleSetActive(isBool: true);
	}

	private void CircleOff(float strength, Vector3 normal, Vector3 control)
	{
		CircleSetActive(isBool: false);
	}

	public void PerfectShot()
	{
		// Re-entry guard: while the banner is visible, further perfect shots are ignored and no
		// second coroutine starts.
		if (!perfectObj.activeSelf)
		{
			Time.timeScale = 0f;
			perfectObj.SetActive(value: true);
			AudioManager.Instance.PlaySFX("8BIT_RETRO_Powerup_Spawn_Reverse_Repeating_Fading_Zaps_mono");
			StartCoroutine(WaitForPerfectObjInActive());
		}
	}

	private System.Collections.IEnumerator WaitForPerfectObjInActive()
	{
		yield return null;
		// WaitUntil is checked every frame regardless of time scale, so it can end while time is
		// frozen; the banner must be hidden elsewhere for time to resume.
		yield return new WaitUntil(() => !perfectObj.gameObject.activeSelf);
		Time.timeScale = 1f;
	}

	public void SetManaFillamount(int now, int max, UnityAction action = null)
	{
		// Float division; max should be positive, since 0 gives an infinite or undefined ratio
		// instead of an exception.
		float target = (float)now / (float)max;
		StartCoroutine(ManaMove(target, action));
		// The number updates at once while the bar animates toward the target.
		manaText.text = now.ToString();
	}

	private System.Collections.IEnumerator ManaMove(float target, UnityAction action)
	{
		float start = manaTopImage.fillAmount;
		float totaltime = 0f;
		float duration = 0.3f;
		while (true)
		{
			// Uses scaled delta time, so the bar does not move while time scale is 0.
			totaltime += Time.deltaTime;
			float ratio = Mathf.Clamp01(totaltime / duration);
			// Linear over 0.3 seconds; start 0.2 and target 0.8 give 0.5 at 0.15 seconds.
			manaTopImage.fillAmount = Mathf.Lerp(start, target, ratio);
			if (ratio >= 1f)
			{
				break;
			}
			yield return null;
		}
		// The callback runs 0.1 seconds after the bar finishes, not when the fill changes.
		yield return new WaitForSeconds(0.1f);
		action?.Invoke();
	}

	public void ManaUseOn(int cost, int max)
	{
		// Puts the preview segment at the end of the current fill along the 568-unit bar length;
		// fill 0.5 places it at x 284.
		Vector3 anchoredPosition3D = new Vector3(manaTopImage.fillAmount * 568f, 0f, 0f);
		Vector3 sizeDelta = manaUseImage.rectTransform.sizeDelta;
		// Width matches the cost share of the bar; cost 3 of max 10 gives 170.4.
		sizeDelta.x = (float)cost / (float)max * 568f;
		manaUseImage.gameObject.SetActive(value: true);
		manaUseImage.rectTransform.anchoredPosition3D = anchoredPosition3D;
		manaUseImage.rectTransform.sizeDelta = sizeDelta;
	}

	public void ManaUseOff()
	{
		manaUseImage.gameObject.SetActive(value: false);
	}

	public void TutoNoDamageActive()
	{
		if (!tutoNoDamage.activeSelf)
		{
			tutoNoDamage.SetActive(value: true);
		}
	}

	public void ItemListPopupOpen()
	{
		itemListPopup.SetActive(value: true);
	}

	public void ItemListPopupClose()
	{
		itemListPopup.SetActive(value: false);
	}

	public void SoundOn()
	{
		PlayerInfo.Instance.SoundOn();
		// The on button object is hidden and the off object shown, so each toggle shows the action
		// that switches the setting back.
		if (soundOn)
		{
			soundOn.SetActive(value: false);
		}
		if (soundOff)
		{
			soundOff.SetActive(value: true);
		}
		AudioManager.Instance.SFXStart();
		if (!soundFirst)
		{
			AudioManager.PlayButtonClick();
		}
		else
		{
			soundFirst = false;
		}
	}

	public void SoundOff()
	{
		PlayerInfo.Instance.SoundOff();
		if (soundOn)
		{
			soundOn.SetActive(value: true);
		}
		if (soundOff)
		{
			soundOff.SetActive(value: false);
		}
		AudioManager.Instance.SFXStop();
	}

	public void MusicOn()
	{
		PlayerInfo.Instance.MusicOn();
		if (musicOn)
		{
			musicOn.SetActive(value: false);
		}
		if (musicOff)
		{
			musicOff.SetActive(value: true);
		}
		// UnPauseBGM returning false means nothing was resumed, so a track is started by stage
		// mode instead.
		if (!BGMManager.Instance.UnPauseBGM())
		{
			if (PlayerInfo.Instance.myData.selectedStageMode == StageMode.Boss)
			{
				BGMManager.Instance.PlayBGM("Tomorrowville");
			}
			else
			{
				BGMManager.Instance.PlayBGM("Renegade_Jubilee");
			}
		}
		BGMManager.Instance.masterVolume = 0.2f;
	}

	public void MusicOff()
	{
		PlayerInfo.Instance.MusicOff();
		if (musicOn)
		{
			musicOn.SetActive(value: true);
		}
		if (musicOff)
		{
			musicOff.SetActive(value: false);
		}
		BGMManager.Instance.PauseBGM();
	}

	public void OpenLeaderBoard()
	{
		SocialPlatformManager.Instance.ShowLeaderBoard();
	}

	public void OpenAchievement()
	{
		SocialPlatformManager.Instance.ShowAchievements();
	}

	public void GameGoHomeButtonOpen()
	{
		goHomeRect.DOAnchorPosX(0f, 0.5f);
	}

	public void GameOverForce()
	{
		Instance.GameOver();
		GameManager.Instance.GameOver();
		// Moves the home button off screen by world X, while GameGoHomeButtonOpen slides it in by
		// anchored X.
		goHomeRect.DOMoveX(-1000f, 0.9f).SetEase(Ease.InBack);
	}

	public void AdsRegenerate()
	{
		// Players with ads removed get the reward directly without a video.
		if (PlayerInfo.Instance.myData.isRemoveADS)
		{
			AdsSuccess();
		}
		else
		{
			ADManager.Instance.ShowRewardedVideo(AdsSuccess);
		}
	}

	private void AdsSuccess()
	{
		// Set first so GameClear does not offer the recovery ad again.
		PlayerInfo.Instance.myData.isWatchedAds = true;
		AudioManager.Instance.PlaySFX("Mana Potion 2");
		BallBase ballBase = GameLogic.Instance.player[0];
		ballBase.AddHeal(1f);
		// Mana is set to 10 outright, not added to the current amount, and the bar is refreshed to
		// match.
		GameLogic.Instance.manaCostnow = 10;
		Instance.SetManaFillamount(GameLogic.Instance.manaCostnow, GameLogic.Instance.manaCostMax);
		if (adsCanvasgroup.gameObject.activeSelf)
		{
			adsCanvasgroup.gameObject.SetActive(value: false);
		}
		ParticleHp(ballBase.transform.position);
		ParticleMp(ballBase.transform.position);
		// Logs the analytics event only when a video was actually shown.
		if (!PlayerInfo.Instance.myData.isRemoveADS && (bool)GoogleAnalyticsV3.instance)
		{
			GoogleAnalyticsV3.instance.LogEvent("광고", "인게임", "recovery", 1L);
		}
	}

	public void ParticleHp(Vector3 pos)
	{
		// A missing prefab skips the effect without an error.
		if (adsHpParticle)
		{
			Object.Instantiate(adsHpParticle, pos, Quaternion.identity);
		}
	}

	public void ParticleMp(Vector3 pos)
	{
		if (adsMpParticle)
		{
			Object.Instantiate(adsMpParticle, pos, Quaternion.identity);
		}
	}
}
