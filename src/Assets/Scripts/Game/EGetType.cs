/// <summary>
/// How a character skin is obtained, as read from CharacterData.skinGetType: ads, gold, ruby or
/// item.
/// </summary>
public enum EGetType
{
    ADS,
    GOLD,
    RUBY,
    ITEM,
}
