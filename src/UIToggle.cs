using UnityEngine;

/// <summary>
/// A UI element that shows one of its states at a time.
/// </summary>
public class UIToggle : UIElement
{
    public GameObject[] states;

    public void TurnOn(string state)
    {
        foreach (GameObject item in states)
        {
            item.SetActive(item.name == state);
        }
    }
}
