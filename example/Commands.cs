/*
 * Rebuilds the scene and then replays typed commands from standard input, one line at a time,
 * through Run. Time moves only when Host.Frame is called, and each call advances it by one fixed
 * Step. The restart command clears the host before Scene.Build. The click, slide, enter, exit and
 * stay commands reach a named Button, Slider or Collider, either through its UI event or through
 * SendMessage on the object named Car.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// The start: builds the scene and plays the player's typed commands, one a line, frame by frame
/// </summary>
public static class Commands
{
    /// <summary>
    /// This is the length of one frame in seconds. Each Host.Frame called from here advances this
    /// much real time, scaled by Time.timeScale.
    /// </summary>
    const float Step = 0.02f;
    public static void Main()
    {
        // Makes interpolated output such as timeScale and slider values print with a decimal
        // point, and fixes the culture that the culture-less int.Parse of stay uses.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The scene is built, and one frame run, before the first line is read, so the new scripts
        // have had Awake and Start by the first command.
        Run("restart");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }
    /// <summary>
    /// Plays one command; an input is followed by a frame, as it takes one in the game
    /// </summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length == 0 ? "" : words[0])
        {
            case "":
                return;
            case "restart":
                Host.Clear();
                Scene.Build();
                Host.Frame(Step);
                return;
            case "wait":
                // The seconds are rounded to whole frames: wait 1 gives 1 / 0.02 = 50 frames, and
                // wait 0 runs none.
                for (int n = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Step); n > 0; n--)
                {
                    Host.Frame(Step);
                }
                return;
            case "show":
                Scene.Roots.ForEach(root => Show(root, ""));
                Console.WriteLine($"timeScale {Time.timeScale}  cash {GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.gameCashKey)}");
                return;
            case "click":
            case "slide":
            case "enter":
            case "exit":
            case "stay":
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                return;
        }
        // Find returns only objects active in the hierarchy, so a button on the inactive popup is
        // reported as no active button.
        var target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        var car = GameObject.Find("Car");
        string kind = words[0] == "click" ? "button" : words[0] == "slide" ? "slider" : "trigger";
        Component part = kind == "button" ? target?.GetComponent<Button>() : kind == "slider" ? target?.GetComponent<Slider>() : target?.GetComponent<Collider>();
        // A hidden screen's canvas group blocks no raycasts, so its buttons take no clicks.
        if (part == null || kind == "button" && Hidden(target.transform))
        {
            Console.WriteLine($"no active {kind} named {(words.Length > 1 ? words[1] : "")}");
            return;
        }
        switch (words[0])
        {
            case "click":
                ((Button)part).onClick.Invoke();
                break;
            case "slide":
                ((Slider)part).value = float.Parse(words[2], CultureInfo.InvariantCulture);
                break;
            case "enter":
                // Calls OnTriggerEnter on every script of Car, passing the named object's
                // Collider, as if the car had entered that trigger.
                car.SendMessage("OnTriggerEnter", part);
                break;
            case "exit":
                car.SendMessage("OnTriggerExit", part);
                break;
            case "stay":
                // For example, stay Task1 3 sends OnTriggerStay and runs a frame three times. It
                // stops early once the target is deactivated or destroyed, and it returns instead
                // of breaking because its frames have already run.
                for (int n = int.Parse(words[2]); n > 0 && target && target.activeInHierarchy; n--)
                {
                    car.SendMessage("OnTriggerStay", part);
                    Host.Frame(Step);
                }
                return;
        }
        Host.Frame(Step);
    }
    static bool Hidden(Transform transform)
    {
        // Climbs through the parents, so SoundButton counts as hidden while the Settings screen's
        // CanvasGroup blocks no raycasts. Only buttons are checked this way, so slide still
        // reaches a slider on a hidden screen.
        return transform != null && (transform.GetComponent<CanvasGroup>() is CanvasGroup group && !group.blocksRaycasts || Hidden(transform.parent));
    }
    /// <summary>
    /// Prints an active object with what it shows, then its children beneath it
    /// </summary>
    static void Show(GameObject go, string indent)
    {
        // An inactive object is skipped together with its whole subtree, even children that are
        // active themselves. Destroyed objects left in Roots from an earlier scene are skipped
        // too.
        if (!go || !go.activeSelf)
        {
            return;
        }
        var line = indent + go.name;
        if (go.GetComponent<Text>() is Text text)
        {
            line += $"  text \"{text.text}\"";
        }
        if (go.GetComponent<Image>() is Image image)
        {
            // The 0.## format prints a fill of 0.5 as 0.5, 1 as 1 and 0.333 as 0.33.
            line += $"  sprite {(image.sprite ? image.sprite.name : "none")}  fill {image.fillAmount:0.##}";
        }
        if (go.GetComponent<Slider>() is Slider slider)
        {
            line += $"  value {slider.value}";
        }
        if (go.GetComponent<CanvasGroup>() is CanvasGroup group)
        {
            line += $"  alpha {group.alpha:0.##}";
        }
        if (go.GetComponent<Rigidbody>() is Rigidbody body && body.isKinematic)
        {
            line += "  kinematic";
        }
        if (go.GetComponent<AudioSource>() is AudioSource audio && audio.mute)
        {
            line += "  muted";
        }
        Console.WriteLine(line);
        foreach (Transform child in go.transform)
        {
            Show(child.gameObject, indent + "  ");
        }
    }
}
