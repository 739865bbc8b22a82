using System;
using System.Globalization;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The console host that plays Unity's part: it loads "Car Selection", then turns each typed line into
/// taps, animation events, trigger and collision calls, and frames of 1/60 s.
/// </summary>
public static class Program
{
    const float frame = 1f / 60;

    public static void Main()
    {
        Scenes.Register();
        Engine.Start("Car Selection");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("Can't follow: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Follows one command; it takes at least one frame.
    /// </summary>
    public static void Run(string line)
    {
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (word.Length == 0 || word[0].StartsWith("#") ? "" : word[0])
            {
                case "":
                    break;
                case "click":
                    Button button = Find(word[1]).GetComponent<Button>() ?? throw new ArgumentException(word[1] + " is no button");
                    button.onClick.Invoke();
                    break;
                case "send":
                    Find(word[1]).transform.SendMessage(word[2]);
                    break;
                case "stay":
                    GameObject trigger = Find(word[1]);
                    Collider other = Find(word[2]).GetComponent<Collider>();
                    for (int i = Frames(word[3]); i > 0; i--)
                    {
                        // A hidden or disabled trigger gets no more calls, as with Unity's physics.
                        if (trigger.activeInHierarchy && trigger.GetComponent<Collider>().enabled)
                        {
                            trigger.transform.SendMessage("OnTriggerStay", other);
                        }
                        Engine.Step(frame);
                    }
                    break;
                case "exit":
                    Find(word[1]).transform.SendMessage("OnTriggerExit", Find(word[2]).GetComponent<Collider>());
                    break;
                case "hit":
                    Find(word[1]).transform.SendMessage("OnCollisionEnter", new Collision { gameObject = Find(word[2]) });
                    break;
                case "wait":
                    for (int i = Frames(word[1]); i > 0; i--)
                    {
                        Engine.Step(frame);
                    }
                    break;
                case "show":
                    Show();
                    break;
                default:
                    throw new ArgumentException("unknown command " + word[0]);
            }
        }
        finally
        {
            Engine.Step(frame);
        }
    }

    /// <summary>
    /// A shown object by name; a clone answers to its prefab's name too.
    /// </summary>
    public static GameObject Find(string name)
    {
        return Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && (g.name == name || g.name == name + "(Clone)"))
            ?? throw new ArgumentException("no shown object " + name);
    }

    static int Frames(string seconds)
    {
        return (int)Math.Round(float.Parse(seconds, CultureInfo.InvariantCulture) / frame);
    }

    static void Show()
    {
        foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            Text text = g.GetComponent<Text>();
            DOTweenAnimation star = g.GetComponent<DOTweenAnimation>();
            CarLocking car = g.GetComponent<CarLocking>();
            if (text != null)
            {
                Console.WriteLine("  " + g.name + ": " + text.text);
            }
            else if (star != null)
            {
                Console.WriteLine("  " + g.name + (star.played ? " (animated)" : ""));
            }
            else if (car != null)
            {
                Console.WriteLine("  car " + car.carName + (car.isLocked == 1 ? " (locked)" : ""));
            }
            else if (g.name.EndsWith("Panel"))
            {
                Console.WriteLine("  panel " + g.name);
            }
        }
        Console.WriteLine("  cash " + LevelManager.cash + ", volume on " + UIManager.isVolumeOn + ", steering wheel " + LevelManager.isSteeringControls);
    }
}
