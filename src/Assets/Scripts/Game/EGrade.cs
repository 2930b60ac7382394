/// <summary>
/// Three grades with the explicit values 0, 1 and 2.
/// </summary>
public enum EGrade
{
    FIRST = 0,
    SECOND = 1,
    THIRD = 2,
}
