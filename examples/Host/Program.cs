// The host: it does what the Unity player does for the game. It builds the scenes, runs the frames
// (1/60 s each) and reads the player's input, one command a line, from standard input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The loop tests Player.quit before it reads a line, so after a command quits the game no
    /// further input is read.
    /// </summary>
    public static void Main()
    {
        Start("Splash");
        string line;
        while (!Player.quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>
    /// Register only reassigns dictionary entries, so calling Start again is harmless. Resetting
    /// touching stops a held touch from one run turning into a drag in the next.
    /// </summary>
    public static void Start(string scene)
    {
        Scenes.Register();
        Player.quit = Input.touching = false;
        Player.Load(scene);
    }

    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        switch (words.FirstOrDefault())
        {
            case "wait":
                // Seconds become frames at 60 per second, rounded. For example, "wait 4.3" runs
                // 258 frames and "wait 0.5" runs 30.
                frames = (int)Math.Round(float.Parse(words[1]) * 60);
                break;
            case "down":
            case "move":
                // Both commands hold the touch. Player.Frame sends OnMouseDown on the first held
                // frame and OnMouseDrag on later ones.
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                Input.touching = true;
                break;
            case "up":
                Input.touching = false;
                break;
            case "key":
                // Player.Frame clears the key after Update, so a key counts for one frame only.
                Input.key = Enum.Parse<KeyCode>(words[1]);
                break;
            case "click":
                var target = words[1].Split('.');
                // The first component whose type name matches receives the call, with the number
                // or null as its argument. If no component matches, nothing is called, but one
                // frame still runs.
                Player.Find(target[0])?.gameObject.SendMessage(target[1], words.Length > 2 ? int.Parse(words[2]) : null);
                break;
            case "show":
                // Show and unknown commands return before the frame loop, so they advance no time.
                Show();
                return;
            default:
                Console.WriteLine("commands: wait S, down X Y, move X Y, up, key Escape, click Type.Method [N], show");
                return;
        }
        for (int i = 0; i < frames && !Player.quit; i++)
        {
            Player.Frame();
        }
    }

    static void Show()
    {
        Console.WriteLine("scene " + Player.scene);
        foreach (var o in Player.objects.Where(o => o.activeInHierarchy))
        {
            var text = o.GetComponent<Text>();
            var image = o.GetComponent<Image>();
            var angles = o.transform.localEulerAngles;
            Console.WriteLine("  " + Path(o.transform) + (text != null ? " \"" + text.text + "\"" : "")
                + (image != null ? $" fill {image.fillAmount:0.##} sprite {image.sprite?.name}" : "")
                + (angles.Equals(new Vector3()) ? "" : " turned " + angles));
        }
    }

    /// <summary>
    /// Joins parent names with "/", for example "upgrade_UI/buyButtons[3]".
    /// </summary>
    static string Path(Transform t) => (t.parent == null ? "" : Path(t.parent) + "/") + t.gameObject.name;
}
