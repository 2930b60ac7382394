/// <summary>
/// Where a weapon is held: right hand (0), left hand, both hands or body.
/// </summary>
public enum EWeaponPosition
{
    RIGHT_HAND = 0,
    LEFT_HAND,
    BOTH_HANDS,
    BODY
}
