// The start: the host's part. Builds the menu scene (0) and the game scene (1), loads scene 0 and
// plays typed input, one command a line; after each it prints the texts and the panels shown.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Status lines report these names in this order, but only while the object is active, since
    /// Find skips inactive objects; a name whose object has a Text shows that text instead.
    /// </summary>
    static readonly string[] Shown = { "Health", "Charge", "menu", "credit", "how", "warning", "spark" };
    static bool quit;

    public static void Main()
    {
        Start();
        // Stops at end of input or once a quit click has raised Application.quitting.
        for (string line; !quit && (line = Console.ReadLine()) != null; ) Console.WriteLine(Command(line));
    }

    public static void Start()
    {
        SceneManager.builders = new Action[] { BuildMenu, BuildGame };
        // Clearing the axes keeps values typed in an earlier run from steering the new one.
        Input.axes.Clear();
        quit = false;
        Application.quitting += () => quit = true;
        SceneManager.LoadSceneAsync(0);
        // LoadSceneAsync only records the request; one frame is run so scene 0 is built before the
        // first command.
        Engine.Frame();
    }

    public static string Command(string line)
    {
        // The last word is the value when it parses and the rest is the name: "Mouse X 1" gives
        // name "Mouse X" and value 1. "click OnPlayClick" gives name "click", and words[1] is the
        // handler.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = string.Join(' ', words.SkipLast(1));
        // The invariant culture makes "1.5" parse with a dot in any locale.
        bool number = float.TryParse(words.LastOrDefault(), CultureInfo.InvariantCulture, out float value);
        if (name == "click")
        {
            // Only public instance methods declared on MenuController itself match, so inherited
            // methods cannot be clicked.
            MethodInfo handler = typeof(MenuController).GetMethod(words[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            GameObject canvas = GameObject.Find("Canvas");
            if (handler == null || canvas == null) return "There is no " + words[1] + " button here.";
            handler.Invoke(canvas.GetComponent<MenuController>(), null);
            if (quit) return "Quit: the game has ended.";
            // Two frames follow a click: if it requested a scene, the first frame builds it at its
            // end and the second starts its behaviours.
            value = 2 * Time.deltaTime;
        }
        else if (!number || name == "") return "Commands: click NAME, AXIS VALUE, wait SECONDS";
        else if (name != "wait")
        {
            // An axis command only stores the value and runs no frames.
            Input.axes[name] = value;
            value = 0;
        }
        // Frames run equal seconds divided by 1/64, rounded: "wait 0.25" runs 16 frames.
        for (int i = 0; i < MathF.Round(value / Time.deltaTime); i++) Engine.Frame();
        Vector3? robot = GameObject.Find("Robot")?.transform.position;
        string seen = string.Concat(Shown.Select(GameObject.Find).Where(g => g != null).Select(g => " | " + (g.GetComponent<Text>()?.text ?? g.name)));
        // Holes counts the active objects tagged Damage.
        string status = $"{Time.time:F2}s{seen} | holes {GameObject.FindGameObjectsWithTag("Damage").Length}";
        return robot == null ? status : status + $" | robot {robot:F1}";
    }

    static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged")
    {
        GameObject made = new GameObject(name, tag);
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    public static void BuildMenu()
    {
        GameObject credit = Make("credit"), how = Make("how");
        credit.SetActive(false);
        how.SetActive(false);
        // Credit and how start hidden, leaving the menu panel shown; Set fills the controller's
        // fields by name.
        Make("Canvas").AddComponent<MenuController>().Set("credit", credit).Set("menu", Make("menu")).Set("how", how);
    }

    public static void BuildGame()
    {
        // Three spawn points tagged Hole lie along y = -4 at x = -4, 0 and 4.
        foreach (float x in new[] { -4f, 0f, 4f }) Make("Spawn point", x, -4, "Hole");
        // The hole is built with live false, so it is a template outside the scene and is never
        // found or counted itself.
        GameObject hole = new GameObject("Hole", "Damage", false), warning = Make("warning"), spark = Make("spark"), robot = Make("Robot");
        hole.AddComponent<Collider>();
        hole.AddComponent<SpawnCheck>();
        warning.SetActive(false);
        spark.SetActive(false);
        Make("Game Master").AddComponent<FallingApart>().Set("hole", hole).Set("warning", warning).Set("healthText", Make("Health").AddComponent<Text>());
        Make("Recharger", 0, 4, "Recharger").AddComponent<Collider>().radius = 1;
        robot.AddComponent<Rigidbody>().drag = 10;
        robot.AddComponent<Animator>();
        robot.AddComponent<Collider>();
        robot.AddComponent<MovementController>().Set("speed", 2f).Set("rot", 1f).Set("startTime", 1f).Set("spark", spark).Set("chargeText", Make("Charge").AddComponent<Text>());
    }
}
