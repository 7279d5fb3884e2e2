/// <summary>
/// String constants that name the two play modes and, in the nested class, their submodes.
/// </summary>
public static class PlayModes
{
    public const string PLAY_MAIN = "PLAY_MAIN";
    public const string PLAY_DAILY_CHALLENGE = "PLAY_DAILY_CHALLENGE";   

    public class Submodes
    {
        public const string ON_TIME = "ON_TIME";
        public const string WITH_BOTS = "WITH_BOTS";
    }
}
