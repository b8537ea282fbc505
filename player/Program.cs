// The host's part (Unity's player is not here): loads the scene, runs frames and turns each line of
// standard input into a tap, a swipe, the physics of a kicked ball or a wait; `show` prints the screen.
using System;
using System.Globalization;
using System.Linq;
using SolsaNex.CrossPromo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Launch();
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
        if (!Host.quit)
        {
            Application.Quit();
        }
    }

    public static void Launch()
    {
        Host.Reset();
        Scene.Build();
        Host.Frame();
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : 0f).ToArray();
        switch (words.FirstOrDefault() + "/" + words.Length)
        {
            case "click/2":
                Click(words[1]);
                break;
            case "swipe/5":
                Swipe(numbers);
                break;
            case "hit/2":
                Hit(words[1]);
                break;
            case "wait/2":
                Host.Run(numbers[0]);
                break;
            case "show/1":
                Show(Find("Canvas").transform, "");
                GameObject ball = Find("Ball");
                Console.WriteLine("ball: texture " + ball.GetComponent<MeshRenderer>().material.mainTexture.name + " at " + ball.transform.position);
                Console.WriteLine("camera tilt: " + Camera.main.transform.rotation.eulerAngles.x);
                break;
            case "quit/1":
                Application.Quit();
                return;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        Host.Frame();
    }

    public static GameObject Find(string name)
    {
        return Host.scene.FirstOrDefault(g => g.name == name);
    }

    /// <summary>
    /// Presses a button on screen; Ball1..Ball9 are the shop's buttons.
    /// </summary>
    static void Click(string name)
    {
        GameObject g = name.StartsWith("Ball") && int.TryParse(name.Substring(4), out int n) ? ScrollPanel.buttons.ElementAtOrDefault(n - 1) : Host.Live().FirstOrDefault(o => o.name == name && o.GetComponent<Button>() != null);
        if (g == null || !g.activeInHierarchy || !g.GetComponent<Image>().enabled)
        {
            Console.WriteLine("refused: " + name + " is not on screen");
            return;
        }
        Host.Guard(g.GetComponent<Button>().onClick.Invoke);
    }

    static void Swipe(float[] p)
    {
        GameObject panel = Find("ControlPanel");
        if (!panel.activeInHierarchy || !panel.GetComponent<Image>().raycastTarget)
        {
            Console.WriteLine("refused: the control panel takes no swipe now");
            return;
        }
        ControlPanel control = panel.GetComponent<ControlPanel>();
        PointerEventData from = new PointerEventData { position = new Vector2(p[0], p[1]) };
        PointerEventData to = new PointerEventData { position = new Vector2(p[2], p[3]) };
        Host.Guard(() =>
        {
            control.OnBeginDrag(from);
            control.OnDrag(to);
            control.OnEndDrag(to);
        });
    }

    /// <summary>
    /// The kicked ball leaves the outer target, the centre or neither, then reaches the goal.
    /// </summary>
    static void Hit(string zone)
    {
        GameObject ball = GameObject.FindGameObjectWithTag("mainBall");
        if (ball.GetComponent<Rigidbody>().isKinematic)
        {
            Console.WriteLine("refused: the ball rests");
            return;
        }
        GameObject left = Find(zone == "center" ? "Center" : "Target");
        if (zone != "none" && left.activeInHierarchy)
        {
            ball.transform.position = left.transform.position;
            left.SendMessage("OnTriggerExit", ball.GetComponent<Collider>());
        }
        Find("Goal").SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
    }

    /// <summary>
    /// Prints the active objects under t that can be seen, with their texts and pictures.
    /// </summary>
    static void Show(Transform t, string indent)
    {
        foreach (Transform child in t)
        {
            GameObject g = child.gameObject;
            Graphic graphic = g.GetComponent<Graphic>();
            if (!g.activeInHierarchy || graphic != null && (graphic.color.a == 0 || !graphic.enabled))
            {
                continue;
            }
            MyButton shopButton = g.GetComponent<MyButton>();
            Sprite sprite = g.GetComponent<Image>()?.sprite;
            string line = indent + (shopButton != null ? "Ball" + (shopButton.num + 1) : g.name);
            line += graphic is Text text ? ": " + text.text : "";
            line += sprite != null ? " [" + sprite.name + "]" : "";
            line += g.GetComponent<CrossPromoObject>() != null && sprite != null ? " -> " + CrossPromoManager.Instance.GetLink(0) : "";
            Console.WriteLine(line);
            Show(child, indent + "  ");
        }
    }
}
