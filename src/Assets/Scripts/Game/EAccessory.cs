/// <summary>
/// Accessory kinds; NONE is the only member.
/// </summary>
public enum EAccessory
{
    NONE,
}
