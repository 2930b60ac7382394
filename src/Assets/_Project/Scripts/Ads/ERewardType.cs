/// <summary>
/// Two reward kinds, with GOLD pinned to 0 and RUBY to 1 explicitly.
/// </summary>
public enum ERewardType
{
    GOLD = 0,
    RUBY = 1,
}
