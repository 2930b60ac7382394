/*
 * Holds shared game tuning values: three grade colors built from 0–255 channels, and numeric
 * constants for evolution levels, player stats, map bounds and durability.
 */
using UnityEngine;

public static class ConstValue
{
    /// <summary>
    /// These colors are static fields set once before the class is first used, while the const
    /// values below are copied into each use at compile time.
    /// </summary>
    public static Color FirstGradeColor = myColor.GetColor(128,120,252,255);
    public static Color SecondGradeColor = myColor.GetColor(226, 127, 248, 255);
    public static Color ThirdGradeColor = myColor.GetColor(247, 127, 127, 255);

    public const float floorHeight = -3.3f;

    public const int FirstEvolutionLevel = 15;
    public const int SecondEvolutionLevel = 60;
    public const int LevelUpAbilityPoint = 3;
    
    public const float tileTopHeight = 3.455f;
    public const int playerStartHp = 50;
    public const int playerHpIncrease = 15;

    public const int playerStartAtk = 10;
    public const int playerAtkIncrease = 1;
    public const float CriticalRatio = 2f;

    public const float MapSizeMinX = -5.66f;
    public const float MapSizeMaxX = 5.66f;
    public const float MapSizeMinY = -3.08f;

    public const float MapSizeMaxY = 3.8f;

    public const int durabilityMax = 10;


}
