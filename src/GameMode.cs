/// <summary>
/// The kinds of play: career, Sandwich, and the daily challenge.
/// </summary>
public enum GameMode
{
    Career,
    Sandwich,
    DailyChallenge
}
