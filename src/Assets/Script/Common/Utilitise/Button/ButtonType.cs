/// <summary>
/// Two button kinds: Color and Sprite.
/// </summary>
public enum ButtonType
{
    Color,
    Sprite,
}
