using UnityEngine;

/// <summary>
/// A named element of a GUI; it tells the GUI when it is shown or hidden.
/// </summary>
public class UIElement : MonoBehaviour
{
    public UIType type;
    public string elementName;

    private void OnEnable()
    {
        Messenger<UIElement>.Broadcast("UI_ELEMENT_ACTIVATED", this, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnDisable()
    {
        Messenger<UIElement>.Broadcast("UI_ELEMENT_DEACTIVATED", this, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
