/*
 * Serializable save record of the player's progress, money, equipment, current run and settings.
 * Level and currencies use obscured types, and ATK and HEALTH derive stats from playerLevel.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class MyData
{
    public ECharacter mySelectSkin = ECharacter.NORMAL;
    public ObscuredInt playerLevel = 1;
    public ObscuredInt coin;
    public ObscuredInt ruby;

    public ObscuredInt bestStage;
    public int lastSelectStageNum;
    public int newBestSelect;
    public StageMode selectedStageMode = StageMode.Normal;
    public EEnemy selectedBoss = EEnemy.Protein;

    public EWeapon myFirstWeapon = EWeapon.NONE;
    public EWeapon mySecondWeapon = EWeapon.NONE;
    public EWeapon myThirdWeapon = EWeapon.NONE;
    public EWeapon myItem = EWeapon.NONE;
    public ObscuredInt itemDurabilityTime;

    public bool isGamePlaying;
    public bool isGameNextStage;
    public int isGamePlayingCoin;
    public int hpNow;
    public int hpMax;
    public int mana;

    public ObscuredBool isSoundOn = true;
    public ObscuredBool isMusicOn = true;

    public ObscuredBool isTutorialPlaying;
    public bool isTutorialGoWeapon;
    public ObscuredBool isTutorialUseWeapon;
    public bool isTutorialStatus;

    public bool isGetHidden;
    public bool isRemoveADS;
    public bool isCoinDouble;
    public bool starterPackBuy;
    public bool isWatchedAds;

    public int ATK {
        get {
            // Grows in a straight line with level: level 1 gives playerStartAtk, and level 3 gives
            // playerStartAtk plus two playerAtkIncrease.
            return ConstValue.playerStartAtk + ((int)playerLevel - 1) * ConstValue.playerAtkIncrease;
        }
    }

    public int HEALTH {
        get {
            // Same rule for hit points: level 5 adds four playerHpIncrease to playerStartHp.
            return ConstValue.playerStartHp + ((int)playerLevel - 1) * ConstValue.playerHpIncrease;
        }
    }
}
