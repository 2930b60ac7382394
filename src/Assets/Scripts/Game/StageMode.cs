/// <summary>
/// Normal (0) or Boss; EnemySpawnManager.RespawnEnemies picks the stage list by it.
/// </summary>
public enum StageMode
{
    Normal = 0,
    Boss,
}
