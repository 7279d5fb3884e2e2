using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What the scene builders use to make objects and UI elements as a scene file would hold them.
/// </summary>
public static class Build
{
    public static GameObject Object(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    public static GameObject Object(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// A trigger zone at a position, with a component of T.
    /// </summary>
    public static T Zone<T>(string name, Vector3 position, bool active = true) where T : Component
    {
        GameObject go = Object(name, position);
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.SetActive(active);
        return go.AddComponent<T>();
    }

    public static T Element<T>(string name, UIType type, Transform parent, bool active = true) where T : UIElement
    {
        T element = Object(name, parent, active).AddComponent<T>();
        element.type = type;
        element.elementName = name;
        return element;
    }

    public static UIElement Element(string name, UIType type, Transform parent, bool active = true)
    {
        return Element<UIElement>(name, type, parent, active);
    }

    public static Text Label(string name, Transform parent, UIType type = UIType.Label, bool active = true)
    {
        return Element(name, type, parent, active).gameObject.AddComponent<Text>();
    }

    public static Image Image(string name, Transform parent, bool active = true)
    {
        return Element(name, UIType.Image, parent, active).gameObject.AddComponent<Image>();
    }

    public static Button Button(string name, Transform parent, UnityAction onClick)
    {
        return Button(Element(name, UIType.Button, parent), onClick);
    }

    public static Button Button(UIElement element, UnityAction onClick)
    {
        Button button = element.gameObject.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// A UIToggle with a child object for each of its states.
    /// </summary>
    public static UIToggle Toggle(string name, UIType type, Transform parent, params string[] states)
    {
        UIToggle toggle = Element<UIToggle>(name, type, parent);
        toggle.states = System.Array.ConvertAll(states, x => Object(x, toggle.transform));
        return toggle;
    }

    /// <summary>
    /// Sets a serialized private field, as the scene file does.
    /// </summary>
    public static void Field(object target, string name, object value)
    {
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// The loading screen of a scene: ControllerGUILoading with its screen and progress bar.
    /// </summary>
    public static void LoadingScreen()
    {
        ControllerGUILoading loading = Object("Loading", (Transform)null).AddComponent<ControllerGUILoading>();
        UIElement screen = Element("Loading", UIType.Screen, loading.transform, false);
        Image progress = Image("Loading Progress", screen.transform);
        progress.fillAmount = 0;
        Field(loading, "screenLoading", screen.gameObject);
        Field(loading, "imageLoadingProgress", progress);
    }

    public static AudioClip Clip(string name, float seconds)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}
