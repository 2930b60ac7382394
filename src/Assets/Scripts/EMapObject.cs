/// <summary>
/// Map object kinds; ItemBox is the only one and serves as a lookup key.
/// </summary>
public enum EMapObject
{
    ItemBox
}
