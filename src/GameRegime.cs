/// <summary>
/// A race's setup: bots, bots under a timer, or a timer alone.
/// </summary>
public enum GameRegime
{
    Bots,
    BotsTimer,
    Timer
}
