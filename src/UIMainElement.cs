using System;

/// <summary>
/// The elements shown together as one menu screen, and the name that sets the game state.
/// </summary>
[Serializable]
public class UIMainElement
{
    public string elementNameMain;
    public UIElement[] element;
}
