/*
 * Plays the engine's side for a text-driven game session. Start registers both scene builders,
 * loads Menu and runs one frame. Execute splits each line with Words and sends the command to a
 * handler. The handlers find objects by name or tag through Named, then click buttons, step frames
 * or send trigger, collision and context-menu messages, printing what they did. Any exception a
 * handler throws is caught and printed, so a bad command never ends the session. Only quit makes
 * Execute return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part that Unity plays for a game: it loads the scenes, runs frames and passes on a
/// player's clicks and the physics' trigger and collision messages. Each command prints what it did.
/// </summary>
public static class Host
{
    public static void Start()
    {
        // The builders must be registered before LoadScene, which looks them up by name.
        SceneManager.Register("Menu", MenuScene.Make);
        SceneManager.Register("Game", GameScene.Make);
        SceneManager.LoadScene("Menu");
        // Runs one frame before the first command is read.
        Engine.Step();
    }

    /// <summary>
    /// Runs one command line; false once it has quit.
    /// </summary>
    public static bool Execute(string line)
    {
        List<string> words = Words(line);
        if (words.Count == 0)
        {
            // Blank lines are ignored and keep the session running.
            return true;
        }
        // A missing argument becomes null. Commands that parse it, such as "wait" with no number,
        // then throw and are reported by the catch below.
        string argument = words.Count > 1 ? words[1] : null;
        string option = words.Count > 2 ? words[2] : null;
        try
        {
            switch (words[0])
            {
                case "click": Click(argument); break;
                case "wait": Wait(float.Parse(argument)); break;
                case "enter": Trigger("OnTriggerEnter", argument, option); break;
                case "stay": Trigger("OnTriggerStay", argument, option); break;
                case "exit": Trigger("OnTriggerExit", argument, option); break;
                case "hit": Hit(float.Parse(argument)); break;
                case "speed": Speed(float.Parse(argument)); break;
                case "move": Move(argument, option); break;
                case "menu": Menu(argument); break;
                case "show": Console.Write(Show()); break;
                case "where": Where(argument); break;
                case "quit": Quit(); return false;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            // This catches ArgumentException from Named, parse errors and faults inside game
            // handlers, so one failed command does not stop the loop.
            Console.WriteLine("failed: " + e);
        }
        return true;
    }

    private static List<string> Words(string line)
    {
        List<string> words = new List<string>();
        // Splitting on quotes makes every odd-indexed part text that was inside quotes. For
        // example, 'enter "Finish Stop" Cargo' gives enter, Finish Stop, Cargo.
        string[] parts = line.Trim().Split('"');
        for (int i = 0; i < parts.Length; i++)
        {
            if (i % 2 == 1)
            {
                // Quoted text is kept as one word, including spaces, and "" gives an empty word.
                words.Add(parts[i]);
            }
            else
            {
                // Outside quotes, runs of spaces count as one separator.
                words.AddRange(parts[i].Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
        }
        return words;
    }

    /// <summary>
    /// Clicks the active button whose UI element or object has that name; the click's frame runs.
    /// </summary>
    public static void Click(string name)
    {
        // Matches on either the object name or the UIElement's elementName. When several active
        // buttons match, the last one FindObjectsOfType returns wins.
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().LastOrDefault(x => x.name == name || x.GetComponent<UIElement>()?.elementName == name);
        if (button == null)
        {
            Console.WriteLine("no active button " + name);
            return;
        }
        // A disabled button is reported, and no frame runs.
        if (!button.interactable)
        {
            Console.WriteLine(name + " can't be pressed");
            return;
        }
        Console.WriteLine("> click " + name);
        button.onClick.Invoke();
        // Runs one frame so the effects of the click are processed before the next command.
        Engine.Step();
    }

    /// <summary>
    /// Runs that many seconds of frames at the fixed frame step, whatever the time scale is.
    /// </summary>
    public static void Wait(float seconds)
    {
        Console.WriteLine("> wait " + seconds);
        // The frame count is the nearest whole number to seconds / FrameStep. With a step of 0.02
        // s, "wait 1" runs 50 frames. The count does not depend on Time.timeScale.
        for (int i = 0; i < Math.Round(seconds / Engine.FrameStep); i++)
        {
            Engine.Step();
        }
    }

    public static GameObject Named(string name)
    {
        // A name is tried first, then a tag, so an object named like a tag wins over the tagged
        // object.
        GameObject go = GameObject.Find(name) ?? Tagged(name);
        if (go == null)
        {
            throw new ArgumentException("nothing active is named or tagged " + name);
        }
        return go;
    }

    /// <summary>
    /// The newest active object with that tag.
    /// </summary>
    private static GameObject Tagged(string tag)
    {
        return UnityEngine.Object.FindObjectsOfType<Transform>().LastOrDefault(x => x.CompareTag(tag))?.gameObject;
    }

    private static GameObject PlayerCar()
    {
        return Controllers.Instance.Player.player;
    }

    /// <summary>
    /// Trigger messages both ways between a zone and the object tagged tag (the player's car by
    /// default).
    /// </summary>
    public static void Trigger(string message, string zone, string tag = null)
    {
        GameObject area = Named(zone);
        // With no tag given, the other side is the player's current car from the player
        // controller.
        GameObject other = tag == null ? PlayerCar() : Named(tag);
        Console.WriteLine("> " + message + " " + area.name + ": " + other.name);
        // Both sides get the message, each with the other's collider. DontRequireReceiver lets
        // objects with no handler ignore it.
        area.SendMessage(message, other.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
        other.SendMessage(message, area.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
    }

    public static void Hit(float speed)
    {
        Console.WriteLine("> hit at " + speed);
        // The collision always uses the Wall's collider and a velocity straight ahead, so "hit 50"
        // gives a relativeVelocity of (0, 0, 50).
        Collision collision = new Collision { collider = Named("Wall").GetComponent<Collider>(), relativeVelocity = Vector3.forward * speed };
        PlayerCar().SendMessage("OnCollisionEnter", collision, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// The player's car moves at that speed in km/h, unless it is held.
    /// </summary>
    public static void Speed(float kilometresAnHour)
    {
        Rigidbody body = PlayerCar().GetComponent<Rigidbody>();
        // A kinematic body is treated as held, and its velocity is left alone.
        if (body.isKinematic)
        {
            Console.WriteLine("> speed: " + body.name + " is held");
            return;
        }
        // km/h is divided by 3.6 to get m/s, so 72 km/h becomes 20 m/s along the car's forward
        // axis.
        body.velocity = body.transform.forward * (kilometresAnHour / 3.6f);
        // The speed printed is read back from the car controller, not the value just requested.
        Console.WriteLine("> speed " + body.name + ": " + PlayerCar().GetComponent<RCC_CarControllerV3>().speed.ToString("F0") + " km/h");
    }

    public static void Move(string name, string target)
    {
        GameObject go = Named(name);
        go.transform.position = Named(target).transform.position;
        Console.WriteLine("> move " + go.name + " to " + go.transform.position);
    }

    /// <summary>
    /// Runs the [ContextMenu] item of that label on every live behaviour that has it.
    /// </summary>
    public static void Menu(string label)
    {
        foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            // Public and private instance methods are both searched. Every match on every
            // behaviour runs, so one label can call several methods.
            foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (method.GetCustomAttribute<ContextMenu>()?.menuItem == label)
                {
                    Console.WriteLine("> menu " + label + ": " + behaviour.GetType().Name + "." + method.Name);
                    // No arguments are passed. A menu method with parameters would throw, and
                    // Execute prints that as a failure.
                    method.Invoke(behaviour, null);
                }
            }
        }
    }

    public static void Where(string name)
    {
        Transform t = Named(name).transform;
        Console.WriteLine("> where " + t.name + ": position " + t.position + ", rotation " + t.rotation + ", scale " + t.localScale);
    }

    public static void Quit()
    {
        Console.WriteLine("> quit");
        Engine.Quit();
    }

    /// <summary>
    /// The state, the money, and every UI element on screen with its text, fill or whether it can
    /// be pressed.
    /// </summary>
    public static string Show()
    {
        StringBuilder shown = new StringBuilder();
        ManagerGame game = Managers.Instance.Game;
        shown.AppendLine("> show: state " + game.state + ", money " + Managers.Instance.Economy.money + ", level " + game.levelCurrent + ", max level " + game.levelMax
            + ", language " + Managers.Instance.Data.language + ", steering " + game.steeringType + ", time scale " + Time.timeScale);
        foreach (UIElement element in UnityEngine.Object.FindObjectsOfType<UIElement>())
        {
            Image image = element.GetComponent<Image>();
            // An element is skipped if any CanvasGroup on it or above it has alpha 0, or if its
            // own Image is fully transparent.
            if (element.GetComponentsInParents().Any(x => x.alpha == 0) || image != null && image.color.a == 0)
            {
                continue;
            }
            shown.Append("  " + element.type + " " + element.elementName);
            Text text = element.GetComponent<Text>();
            Button button = element.GetComponent<Button>();
            if (text != null)
            {
                shown.Append(": \"" + text.text + "\"");
            }
            if (image != null)
            {
                // Fill is shown to two decimals. Alpha is added only when it is below 1, and the
                // sprite name only when a sprite is set.
                shown.Append(": fill " + image.fillAmount.ToString("F2") + (image.color.a < 1 ? ", alpha " + image.color.a.ToString("F2") : "") + (image.sprite == null ? "" : ", " + image.sprite.name));
            }
            if (element is UIToggle toggle)
            {
                // Lists only the toggle's states whose own object is active, in the order the
                // states were built.
                shown.Append(" (" + string.Join(", ", toggle.states.Where(x => x.activeSelf).Select(x => x.name)) + ")");
            }
            if (button != null)
            {
                shown.Append(button.interactable ? " [pressable]" : " [disabled]");
            }
            shown.AppendLine();
        }
        return shown.ToString();
    }

    /// <summary>
    /// Walks from the component's own transform up to the root and yields each CanvasGroup it
    /// meets, nearest first.
    /// </summary>
    private static IEnumerable<CanvasGroup> GetComponentsInParents(this Component component)
    {
        for (Transform t = component.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null)
            {
                yield return group;
            }
        }
    }
}
