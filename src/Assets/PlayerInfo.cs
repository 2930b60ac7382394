/*
 * Keeps the player's saved profile and the state of an unfinished battle in ObscuredPrefs, behind
 * a lazily created singleton that survives scene loads. The profile is one MyData object,
 * serialized with BinaryFormatter into a Base64 string under a single key. LoadData reads it once
 * in Awake, and SaveData rewrites the whole string after each change. Coin and ruby changes update
 * MyData at once, while SHOWCOIN and SHOWRUBY count toward the new totals in a short coroutine for
 * display. Battle state (enemies, characters, map objects, mana, turn and wave) is kept under
 * separate prefs keys built from per-index format strings, written and read by matching Save and
 * Get pairs.
 */
using System;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;


public class PlayerInfo : MonoBehaviour
{
	static PlayerInfo sInstance = null;
	/// <summary>
	/// Reading Instance before any PlayerInfo exists builds one on a new GameObject. Unity runs
	/// Awake inside AddComponent, so the profile is already loaded when the getter returns.
	/// </summary>
	public static PlayerInfo Instance
	{
		get
		{
			if(sInstance == null)
			{
				sInstance = new GameObject("@PlayerInfo").AddComponent<PlayerInfo>();
				DontDestroyOnLoad(sInstance.gameObject);
			}
			return sInstance;
		}
	}

	public MyData myData;
	private const string MYDATA = "MyData";

	/// <summary>
	/// This is only a starting value; Awake replaces it with the saved last selected stage.
	/// </summary>
	public int stageSelect = 35;

	/// <summary>
	/// These are the displayed counters. They trail myData.coin and myData.ruby while CoinCoroutine
	/// or RubyCoroutine is animating them.
	/// </summary>
	public int SHOWCOIN { get; set; }
	public int SHOWRUBY { get; set; }
	

	#region UI 카운트
	/// <summary>
	/// AddCoin and AddRuby set these just before restarting a coroutine, which reads them once when
	/// it starts.
	/// </summary>
	private float coinDuration = 0.2f;
	private float rubyDuration = 0.2f;
	private float coinDelay;
	private float rubyDelay;
	#endregion


	public string facebookURL { get; private set; }
	public string youtubeURL { get; private set; }
	
	public string aosVersion { get; private set; }
	public string iosVersion { get; private set; }
	
	/// <summary>
	/// These are the prefs keys for the saved battle. {0} is the object's index and {1} its
	/// position in the extra data list, so each Save method and its Get partner must build the same
	/// key.
	/// </summary>
	const string enemyCount = "enemy_spawned";
	const string enemySpawnedwave = "enemy_spawnedwave";
	const string enemyPos = "enemy{0}_pos";
	const string enemyType = "enemy{0}_type";
	const string enemyHp = "enemy{0}_hp";
	const string enemyMaxHp = "enemy{0}_maxHp";
	const string enemyExtraDataCount = "enemy{0}_ExtraCount";
	const string enemyExtraData = "enemy{0}_ExtraData_{1}";

	const string playerPos = "player{0}_pos";
	const string playerType = "player{0}_type";
	const string playerHp = "player{0}_hp";
	const string playerMaxHp = "player{0}_maxHp";
	const string playerTurn = "playerTurnNum";

	const string enemyOverlapCheckCount = "enemyOverlapCheckCount";
	const string enemyOverlapIndex = "enemyOverlap_{0}";

	const string leftManaAmount = "LeftManaAmount";

	const string mapObjCount = "mapObject_count";
	const string mapObjType = "mapObject{0}_type";
	const string mapObjPos = "mapObject{0}_pos";
	
	/// <summary>
	/// Only the first instance sets itself as sInstance, changes the frame rate and sleep settings,
	/// and loads data. A later instance keeps the field defaults and loads nothing.
	/// </summary>
	void Awake()
	{
		iosVersion = "-1";
		aosVersion = "-1";
		facebookURL = "https://www.facebook.example/examplestudio";
		youtubeURL = "https://www.youtube.example/channel/example-channel";

		if(sInstance == null)
		{
			sInstance = this;
			DontDestroyOnLoad(this);
			Application.targetFrameRate = 60;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
			LoadData();

			// The displayed amounts start equal to the saved ones, so no count animation plays at
			// launch.
			SHOWCOIN = myData.coin;
			SHOWRUBY = myData.ruby;

			stageSelect = myData.lastSelectStageNum;
		}
	}

	void Start()
	{
		Percent.CrossPromotion.instance.onLoadData += LoadExtraData;
	}
	
	/// <summary>
	/// Only keys present in the remote data replace the values set in Awake. If there is no remote
	/// data, every value stays as it was.
	/// </summary>
	public void LoadExtraData(bool isSuccess)
	{
		if(Percent.CrossPromotion.ExtraData != null)
		{
			if(Percent.CrossPromotion.ExtraData.ContainsKey("facebook"))
			{
				facebookURL = Percent.CrossPromotion.ExtraData.GetString("facebook");
			}
			if(Percent.CrossPromotion.ExtraData.ContainsKey("youtube"))
			{
				youtubeURL = Percent.CrossPromotion.ExtraData.GetString("youtube");
			}
			if(Percent.CrossPromotion.ExtraData.ContainsKey("aosVersion"))
			{
				aosVersion = Percent.CrossPromotion.ExtraData.GetString("aosVersion");
			}
			if(Percent.CrossPromotion.ExtraData.ContainsKey("iosVersion"))
			{
				iosVersion = Percent.CrossPromotion.ExtraData.GetString("iosVersion");
			}
		}
	}

	void LoadData()
	{
		// An empty or missing string means no profile has been saved yet, and the else branch
		// builds a new one.
		string savaeData = ObscuredPrefs.GetString(MYDATA);

		if(!string.IsNullOrEmpty(savaeData))
		{
			BinaryFormatter bf = new BinaryFormatter();
			MemoryStream ms = new MemoryStream(Convert.FromBase64String(savaeData));

			myData = (MyData)bf.Deserialize(ms);
			// A stage or level of zero is raised to 1, the same starting value a new profile gets.
			if(myData.lastSelectStageNum == 0)
			{
				myData.lastSelectStageNum = 1;
			}
			if(myData.playerLevel == 0)
			{
				myData.playerLevel = 1;
			}
		}
		else
		{
			myData = new MyData();
			myData.mySelectSkin = ECharacter.NORMAL;
			myData.playerLevel = 1;
			myData.coin = 500;
			myData.bestStage = 1;
			myData.lastSelectStageNum = 1;
			myData.isTutorialPlaying = true;

			// The new profile is saved at once, so the next launch takes the load branch.
			SaveData();
		}
	}

	/// <summary>
	/// Each call serializes the whole MyData object and writes it back under one key, followed by
	/// ObscuredPrefs.Save.
	/// </summary>
	public void SaveData()
	{
		BinaryFormatter bf = new BinaryFormatter();
		MemoryStream ms = new MemoryStream();
		bf.Serialize(ms, myData);
		ObscuredPrefs.SetString(MYDATA, Convert.ToBase64String(ms.GetBuffer()));
		ObscuredPrefs.Save();
	}
	
	public void SoundOn()
	{
		myData.isSoundOn = true;
		SaveData();
	}
	
	public void SoundOff()
	{
		myData.isSoundOn = false;
		SaveData();
	}
	
	public void MusicOn()
	{
		myData.isMusicOn = true;
		SaveData();
	}
	
	public void MusicOff()
	{
		myData.isMusicOn = false;
		SaveData();
	}

	/// <summary>
	/// Adds i to both the saved coin total and the isGamePlayingCoin tally; a negative i subtracts
	/// from both. With isSave false, the change waits for a later SaveData. The animation restarts
	/// from whatever SHOWCOIN currently shows, so a second call in mid-count continues from there.
	/// </summary>
	public void AddCoin(int i, bool isSave = true, float delay = 0f, float duration = 0.2f)
	{
		myData.coin += i;
		myData.isGamePlayingCoin += i;
		if(isSave)
		{
			SaveData();
		}

		this.coinDelay = delay;
		this.coinDuration = duration;
		StopCoroutine("CoinCoroutine");
		StartCoroutine("CoinCoroutine");
	}
	
	/// <summary>
	/// Counts SHOWCOIN from its value at the start to myData.coin using unscaled time, so it keeps
	/// running while Time.timeScale is 0. Mathf.Lerp clamps the ratio, so the last frame lands
	/// exactly on the target. Example: counting from 100 to 150 over 0.2 s, after 0.1 s the ratio
	/// is 0.5 and SHOWCOIN is 125.
	/// </summary>
	IEnumerator CoinCoroutine()
	{
		int startCoin = SHOWCOIN;

		float totalTime = 0f;
		float duration = coinDuration;

		yield return new WaitForSecondsRealtime(coinDelay);

		while(true)
		{
			totalTime += Time.unscaledDeltaTime;
			float ratio = totalTime / duration;
			SHOWCOIN = (int)Mathf.Lerp(startCoin, myData.coin, ratio);
			if(ratio >= 1f)
				break;

			yield return null;
		}
	}
	
	/// <summary>
	/// Works like AddCoin for rubies, but has no separate in-game tally.
	/// </summary>
	public void AddRuby(int i, bool isSave = true, float delay = 0f, float duration = 0.2f)
	{
		myData.ruby += i;
		if(isSave)
		{
			SaveData();
		}

		this.rubyDelay = delay;
		this.rubyDuration = duration;
		StopCoroutine("RubyCoroutine");
		StartCoroutine("RubyCoroutine");
	}

	/// <summary>
	/// Mirrors CoinCoroutine, driving SHOWRUBY toward myData.ruby after rubyDelay.
	/// </summary>
	IEnumerator RubyCoroutine()
	{
		int startRuby = SHOWRUBY;
		
		float totalTime = 0f;
		float duration = rubyDuration;

		yield return new WaitForSecondsRealtime(rubyDelay);

		while(true)
		{
			totalTime += Time.unscaledDeltaTime;
			float ratio = totalTime / duration;
			SHOWRUBY = (int)Mathf.Lerp(startRuby, myData.ruby, ratio);
			if(ratio >= 1f)
				break;
			
			yield return null;
		}
	}

	/// <summary>
	/// Rebuilds one saved enemy from prefs. Missing keys give a zero position, the zero EEnemy
	/// value, zero hp and an empty extra list.
	/// </summary>
	public EnemyRespawnData GetEnemyRespawnData(int index)
	{
		EnemyRespawnData enemyRespawnData = new EnemyRespawnData();
		enemyRespawnData.pos = ObscuredPrefs.GetVector3(string.Format(enemyPos, index.ToString()), Vector3.zero);
		enemyRespawnData.enemyType = (EEnemy)ObscuredPrefs.GetInt(string.Format(enemyType, index.ToString()), 0);
		enemyRespawnData.nowHp = ObscuredPrefs.GetInt(string.Format(enemyHp, index), 0);
		enemyRespawnData.maxHp = ObscuredPrefs.GetInt(string.Format(enemyMaxHp, index), 0);

		enemyRespawnData.extraData = new List<float>();
		int extraCount = ObscuredPrefs.GetInt(string.Format(enemyExtraDataCount, index), 0);
		for(int i = 0; i < extraCount; i++)
		{
			enemyRespawnData.extraData.Add(ObscuredPrefs.GetFloat(string.Format(enemyExtraData, index, i), 0));
		}

		return enemyRespawnData;
	}

	/// <summary>
	/// Writes the count of extra floats before the values, so GetEnemyRespawnData knows how many to
	/// read back. These writes do not call ObscuredPrefs.Save themselves.
	/// </summary>
	public void SaveEnemyRespawnData(int index, EnemyBase enemy)
	{
		ObscuredPrefs.SetVector3(string.Format(enemyPos, index.ToString()), enemy.transform.position);
		ObscuredPrefs.SetInt(string.Format(enemyType, index.ToString()), (int)enemy.myType);
		ObscuredPrefs.SetInt(string.Format(enemyHp, index), enemy.myHp);
		ObscuredPrefs.SetInt(string.Format(enemyMaxHp, index), enemy.myHpMax);

		List<float> extras = new List<float>();
		enemy.GetExtraDataInGame(ref extras);
		ObscuredPrefs.SetInt(string.Format(enemyExtraDataCount, index), extras.Count);
		for(int i = 0; i < extras.Count; i++)
		{
			ObscuredPrefs.SetFloat(string.Format(enemyExtraData, index, i), extras[i]);
		}
	}

	/// <summary>
	/// The count has its own key. The per-index Get methods do not read it, so callers choose which
	/// indices to load.
	/// </summary>
	public void SaveEnemyCount(int count)
	{
		ObscuredPrefs.SetInt(enemyCount, count);
	}

	public int GetEnemyRespawnCount()
	{
		return ObscuredPrefs.GetInt(enemyCount);
	}

	public void SaveSpawnedWave(int count)
	{
		ObscuredPrefs.SetInt(enemySpawnedwave, count);
	}

	public int GetSpawnedWave()
	{
		return ObscuredPrefs.GetInt(enemySpawnedwave, 0);
	}

	public void SavePlayerTurnNum(int count)
	{
		ObscuredPrefs.SetInt(playerTurn, count);
	}

	public int GetPlayerTurnNum()
	{
		return ObscuredPrefs.GetInt(playerTurn);
	}

	/// <summary>
	/// Uses the same layout as the enemy data but has no extra list. Missing keys read back as zero
	/// values.
	/// </summary>
	public CharacterRespawnData GetCharacterRespawnData(int index)
	{
		CharacterRespawnData data = new CharacterRespawnData();
		data.pos = ObscuredPrefs.GetVector3(string.Format(playerPos, index.ToString()), Vector3.zero);
		data.characterType = (ECharacter)ObscuredPrefs.GetInt(string.Format(playerType, index.ToString()), 0);
		data.nowHp = ObscuredPrefs.GetInt(string.Format(playerHp, index), 0);
		data.maxHp = ObscuredPrefs.GetInt(string.Format(playerMaxHp, index), 0);
		return data;
	}

	public void SaveCharacterRespawnData(int index, BallBase player)
	{
		ObscuredPrefs.SetVector3(string.Format(playerPos, index.ToString()), player.transform.position);
		ObscuredPrefs.SetInt(string.Format(playerType, index.ToString()), (int)player.myType);
		ObscuredPrefs.SetInt(string.Format(playerHp, index), player.myHp);
		ObscuredPrefs.SetInt(string.Format(playerMaxHp, index), player.myHpMax);
	}

	public void SaveEnemyOverlapCheckIndexCount(int count)
	{
		ObscuredPrefs.SetInt(enemyOverlapCheckCount, count);
	}

	public int GetEnemyOverlapCheckIndexCount()
	{
		return ObscuredPrefs.GetInt(enemyOverlapCheckCount, 0);
	}

	/// <summary>
	/// Each overlap entry is a plain int under its own index key, paired with the count stored by
	/// SaveEnemyOverlapCheckIndexCount.
	/// </summary>
	public void SaveEnemyOverlapCheckIndex(int index, int value)
	{
		ObscuredPrefs.SetInt(string.Format(enemyOverlapIndex, index), value);
	}

	public int GetEnemyOverlapCheckIndex(int index)
	{
		return ObscuredPrefs.GetInt(string.Format(enemyOverlapIndex, index));
	}

	public void SaveLeftMana(int value)
	{
		ObscuredPrefs.SetInt(leftManaAmount, value);
	}

	public int GetLeftMana()
	{
		return ObscuredPrefs.GetInt(leftManaAmount);
	}

	public void SaveMapObjectCount(int count)
	{
		ObscuredPrefs.SetInt(mapObjCount, count);
	}

	public int GetMapObjectCount()
	{
		return ObscuredPrefs.GetInt(mapObjCount);
	}

	public void SaveMapObject(int index, EMapObject id, Vector3 pos)
	{
		ObscuredPrefs.SetInt(string.Format(mapObjType, index), (int)id);
		ObscuredPrefs.SetVector3(string.Format(mapObjPos, index), pos);
	}

	/// <summary>
	/// An index that was never saved reads back as id -1 with a zero position.
	/// </summary>
	public MapObjectSaveData GetMapObject(int index)
	{
		MapObjectSaveData data = new MapObjectSaveData();
		data.id = (EMapObject)ObscuredPrefs.GetInt(string.Format(mapObjType, index), -1);
		data.pos = ObscuredPrefs.GetVector3(string.Format(mapObjPos, index), Vector3.zero);
		return data;
		}
}
