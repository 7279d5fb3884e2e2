/// <summary>
/// The kinds of UI element that GUIs match, together with elementName, when looking elements up.
/// </summary>
public enum UIType
{
    Label,
    Button,
    Image,
    Panel,
    Screen,
    Overlay,
    Timer,
    Canvas
}
