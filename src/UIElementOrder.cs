using System;

/// <summary>
/// A menu screen's place in the walk through the screens, from 1.
/// </summary>
[Serializable]
public class UIElementOrder
{
    public int order;
    public UIMainElement group;
}
