using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host's part: loads scene 0, then takes the player's commands, one a line, each followed by
// one frame, and prints what the screen shows after each.
public static class Program
{
    public static void Main()
    {
        Start(0);
        for (string line = ""; line != null && !Host.HasQuit; line = Console.ReadLine())
        {
            Host.Call(() => Do(line));
            Console.WriteLine("[" + SceneManager.GetActiveScene().name + "]");
            Show(Scenes.Canvas, "  ");
            if (GameObject.Find("Player"))
            {
                Console.WriteLine("  Player at " + GameObject.Find("Player").transform.position + ", Enemy at " + GameObject.Find("Enemy").transform.position);
            }
        }
    }

    public static void Start(int scene)
    {
        Scenes.Register();
        Host.Load(scene);
        Host.Frame();
    }

    // The commands are listed in the README.
    public static void Do(string command)
    {
        string[] words = command.Split(' ');
        switch (words[0])
        {
            case "":
                return;
            case "wait":
                for (int i = 0; i < Math.Round(float.Parse(words[1]) / 0.02); i++)
                {
                    Host.Frame();
                }
                break;
            case "type":
                Scenes.SpawnField.text = command.Substring(4).Trim();
                Click("type");
                break;
            case "slider":
                (words[1] == "Player" ? Scenes.PlayerSlider : Scenes.EnemySlider).value = float.Parse(words[2]);
                break;
            case "axis":
                SimpleInput.Axes[words[1]] = float.Parse(words[2]);
                break;
            case "press":
                SimpleInput.Press(words[1]);
                break;
            default:
                Click(words[0]);
                break;
        }
        // A scene that loads gets its first frame before it is on screen.
        if (!Host.HasQuit && Host.Frame())
        {
            Host.Frame();
        }
    }

    // A click works only while its button is on screen.
    static void Click(string name)
    {
        Action click = Scenes.Buttons.FirstOrDefault(b => b.name == name && b.button.activeInHierarchy).click;
        Host.Call(click ?? (() => Console.WriteLine("No " + name + " on screen.")));
    }

    // Prints the active objects under the canvas, with their texts and images.
    static void Show(Transform parent, string indent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject o = parent.GetChild(i).gameObject;
            string text = o.GetComponent<Text>()?.text ?? o.GetComponent<InputField>()?.text;
            Image image = o.GetComponent<Image>();
            if (o.activeSelf)
            {
                Console.WriteLine(indent + o.name + (text != null ? ": " + text : "") + (image ? $" [{image.sprite?.name}, alpha {image.color.a:F2}]" : ""));
                Show(o.transform, indent + "  ");
            }
        }
    }
}
