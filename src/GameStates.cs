/// <summary>
/// The menu screens and in-game states the game can be in.
/// </summary>
public enum GameStates
{
    MenuMain,
    MenuSelectMode,
    MenuGarage,
    MenuSelectLevel,
    MenuSettings,
    MenuCredits,
    GamePlayMain,
    GamePause,
    GameSettings
}
