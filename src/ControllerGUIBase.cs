using System;
using UnityEngine;
using UnityEngine.UI;
using SunCubeStudio.Localization;

/// <summary>
/// What the menu and game GUIs share: the look-ups of their UI elements (inactive ones too),
/// overlays, localized phrases, the button sound, rate us and the events every GUI hears.
/// </summary>
public class ControllerGUIBase : MonoBehaviour
{
    protected virtual void Awake()
    {
        Subscribe();
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnDestroy()
    {
        Unsubscribe();
    }

    protected virtual void Subscribe()
    {
        Messenger<UIElement>.AddListener("UI_ELEMENT_ACTIVATED", OnUIElementActivated);
        Messenger<UIElement>.AddListener("UI_ELEMENT_DEACTIVATED", OnUIElementDeactivated);
        Messenger<EconomyAction>.AddListener("ECONOMY_ACTION_HAPPENED", OnEconomyActionHappened);
    }

    protected virtual void Unsubscribe()
    {
        Messenger<UIElement>.RemoveListener("UI_ELEMENT_ACTIVATED", OnUIElementActivated);
        Messenger<UIElement>.RemoveListener("UI_ELEMENT_DEACTIVATED", OnUIElementDeactivated);
        Messenger<EconomyAction>.RemoveListener("ECONOMY_ACTION_HAPPENED", OnEconomyActionHappened);
    }

    protected virtual void OnUIElementActivated(UIElement uiElement)
    {
    }

    protected virtual void OnUIElementDeactivated(UIElement uiElement)
    {
    }

    protected virtual void OnEconomyActionHappened(EconomyAction action)
    {
    }

    /// <summary>
    /// Loading runs the game's time and sound again, as after the pause or a mission's end, so
    /// that the load finishes and the next scene is heard.
    /// </summary>
    protected void OnLoadingStarted()
    {
        Managers.Instance.Audio.TurnOnGameSound();
        Managers.Instance.Game.Play();
    }

    /// <summary>
    /// Every button of this GUI can be pressed.
    /// </summary>
    protected void InteractableElements()
    {
        foreach (Button button in GetComponentsInChildren<Button>(true))
        {
            button.interactable = true;
        }
    }

    /// <summary>
    /// The first UI element of that type and name under this GUI, active or not; null if none.
    /// </summary>
    protected UIElement GetUIElement(UIType type, string elementName)
    {
        return Array.Find(GetComponentsInChildren<UIElement>(true), x => x.type == type && x.elementName == elementName);
    }

    protected UIElement[] GetUIElementContainString(UIType type, string part)
    {
        return Array.FindAll(GetComponentsInChildren<UIElement>(true), x => x.type == type && x.elementName.IndexOf(part) >= 0);
    }

    protected UIElement FindChildUIElement(UIElement parent, UIType type, string elementName)
    {
        return Array.Find(parent.GetComponentsInChildren<UIElement>(true), x => x != parent && x.type == type && x.elementName == elementName);
    }

    protected void ActiveChildUIElement(UIElement parent, UIType type, string elementName, bool enable)
    {
        FindChildUIElement(parent, type, elementName).gameObject.SetActive(enable);
    }

    protected UIElement FindOverlayByName(string overlay)
    {
        return GetUIElement(UIType.Overlay, overlay);
    }

    public virtual void OnButtonOverlayClicked(string overlay)
    {
        BaseButtonEvents();
        FindOverlayByName(overlay).gameObject.SetActive(true);
    }

    public virtual void OnButtonOverlayClosed(string overlay)
    {
        BaseButtonEvents();
        FindOverlayByName(overlay).gameObject.SetActive(false);
    }

    public virtual void OnButtonChangeLanguageClicked(string message)
    {
        BaseButtonEvents();
        Managers.Instance.Language.Change(message);
        Managers.Instance.Data.SetLanguage(message);
    }

    protected string LocalePhrase(string key)
    {
        return LocalizationService.Instance.GetTextValue(key);
    }

    protected void BaseButtonEvents()
    {
        Managers.Instance.Audio.PlayButtonSound();
    }

    /// <summary>
    /// Rate us is offered once.
    /// </summary>
    protected void RateUs()
    {
        if (Managers.Instance.Game.RateOffered)
        {
            return;
        }
        Managers.Instance.Game.RateOffered = true;
        Managers.Instance.URL.RateUs();
    }
}
