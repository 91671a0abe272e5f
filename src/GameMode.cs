/// <summary>
/// Normal levels or the daily challenge; MainUI casts its button's int to it.
/// </summary>
public enum GameMode
{
    Normal = 0,
    Challenge = 1
}
