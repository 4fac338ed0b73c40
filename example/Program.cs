// The host program: plays the engine's part for the game on the engine stand-in. It loads the
// start screen, then runs typed commands, one a line, until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    const string Usage = "Commands: wait SECONDS, tap X Y, key NAME, click BUTTON, look";

    public static void Main()
    {
        Start();
        Console.WriteLine(Usage);
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null) Do(line);
    }

    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene(Scenes.StartScreenScene);
        EngineHost.Frame();
    }

    /// <summary>Runs one command; a tap, key or click is followed by one frame, in which the game sees it.</summary>
    public static void Do(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    return;
                case "wait":
                    EngineHost.Run(Number(words[1]));
                    return;
                case "look":
                    Look();
                    return;
                case "tap":
                    EngineHost.Tap(Number(words[1]), Number(words[2]));
                    break;
                case "key":
                    EngineHost.Press(Enum.Parse<KeyCode>(words[1], true));
                    break;
                case "click":
                    Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1] && b.interactable);
                    if (button == null)
                    {
                        Console.WriteLine("No button to click: " + words[1]);
                        return;
                    }
                    button.onClick.Invoke();
                    break;
                default:
                    Console.WriteLine(Usage);
                    return;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Console.WriteLine(Usage);
            return;
        }
        EngineHost.Frame();
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>Each active object in the camera's view that shows something, and each active button.</summary>
    static void Look()
    {
        float view = Camera.main.orthographicSize;
        foreach (GameObject g in Object.FindObjectsOfType<GameObject>())
        {
            Vector3 position = g.transform.position;
            if (Math.Abs(position.y) > view) continue;
            string shown = string.Join(" ", new[]
            {
                (g.GetComponent<SpriteRenderer>()?.sprite ?? g.GetComponent<Image>()?.sprite)?.name,
                g.GetComponent<Text>() is Text text && text.text != "" ? "\"" + text.text + "\"" : null,
                g.GetComponent<Animator>()?.trigger,
                g.GetComponent<Button>() is Button button ? (button.interactable ? "[button]" : "[locked]") : null,
            }.Where(part => part != null));
            if (shown != "") Console.WriteLine(g.name + " " + shown + " " + position);
        }
    }
}
