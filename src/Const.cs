/// <summary>
/// Holds the saved-level key, the default level of 1, and the win and lose messages.
/// </summary>
public class Const
{
    public const string CURRENT_LEVEL = "CurrentLevel";
    public const int LEVEL_COUNT = 1;
    public const string LOSE = "Lose";
    public const string WIN = "Win";
}
