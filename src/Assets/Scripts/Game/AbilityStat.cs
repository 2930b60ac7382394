/// <summary>
/// Serializable pair of an ability kind and its integer value.
/// </summary>
[System.Serializable]
public class AbilityStat
{
    public EAbility ability;
    public int value;
}
