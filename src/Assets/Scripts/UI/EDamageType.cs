/// <summary>
/// Two damage kinds; NORMAL is 0 and CRITICAL is 1 by declaration order.
/// </summary>
public enum EDamageType
{
    NORMAL,
    CRITICAL,
}
