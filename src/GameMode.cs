public enum GameMode
{
    Normal = 0,
    Challenge = 1
}
