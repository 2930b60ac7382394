/// <summary>
/// Ability kinds an AbilityStat can name: attack, health, speed and two critical stats.
/// </summary>
public enum EAbility
{
    ATK,
    HEALTH,
    SPEED,
    CRITICALDAMAGE,
    CRITICALPERCENT,
}
