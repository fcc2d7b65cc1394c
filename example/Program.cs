using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Does Unity's part: loads scene 0, then plays one line of typed input at a time and prints what
// the screen would show, until the input ends or the game quits.
Application.quitting += () => Host.quit = true;
Scenes.Register();
SceneManager.LoadScene(0);
string line = "";
do
{
    int scene = Engine.sceneIndex;
    Host.Play(line);
    Console.Write(Host.Screen(scene != Engine.sceneIndex));
}
while (!Host.quit && (line = Console.ReadLine()) != null);

/// <summary>
/// One line of input is the players' input for one frame of 1/60 s, or for N with a token xN:
/// Axis=value holds an axis for the line's frames, a bare name is a button or key going down on
/// its first frame, click:Name clicks a button and click: alone clicks on nothing.
/// </summary>
public static class Host
{
    public static bool quit;

    public static void Play(string line)
    {
        int frames = 1;
        Input.axes.Clear();
        foreach (string token in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] axis = token.Split('=');
            if (token.StartsWith("click:"))
            {
                GameObject clicked = GameObject.Find(token.Substring(6));
                EventSystem.current.SetSelectedGameObject(clicked);
                clicked?.GetComponent<Button>()?.onClick.Invoke();
            }
            else if (axis.Length == 2)
            {
                Input.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
            }
            else if (token.StartsWith("x") && int.TryParse(token.Substring(1), out int count))
            {
                frames = count;
            }
            else
            {
                Input.down.Add(token);
            }
        }
        for (int i = 0; i < frames && !quit; i++)
        {
            Engine.Frame(1f / 60);
        }
    }

    /// <summary>
    /// The shown UI under the canvas, the players and the slots; with the layout of the field
    /// when a scene has just loaded.
    /// </summary>
    public static string Screen(bool loaded)
    {
        StringBuilder screen = new StringBuilder();
        GameObject selected = EventSystem.current?.currentSelectedGameObject;
        screen.AppendLine(FormattableString.Invariant($"scene {Engine.sceneIndex} | time scale {Time.timeScale} | selected {selected?.name ?? "none"}"));
        screen.AppendLine("shown: " + string.Join(" | ", Engine.objects.Where(o => o.activeInHierarchy && OnCanvas(o)).Select(Describe)));
        List<CollectibleSpawnPosition> slots = Shown<CollectibleSpawnPosition>();
        if (loaded && slots.Count > 0)
        {
            foreach (Basket basket in Shown<Basket>())
            {
                screen.AppendLine($"{basket.gameObject.name} at {Place(basket)} takes {string.Join(", ", basket.collectibleType)}");
            }
            screen.AppendLine("slots at " + string.Join(", ", slots.Select(Place)));
        }
        foreach (Pickup player in Shown<Pickup>())
        {
            string facing = player.transform.localScale.x < 0 ? "left" : "right";
            screen.AppendLine($"{player.gameObject.name} at {Place(player)} facing {facing}, {player.GetComponent<Animator>().state}, carrying {player.collectedIndex}");
        }
        if (slots.Count > 0)
        {
            screen.AppendLine("slots: " + string.Join(" | ", slots.Select(s => s.free ? "empty" : s.heldCollectible.collectibleType.ToString())));
        }
        return screen.ToString();
    }

    static bool OnCanvas(GameObject gameObject)
    {
        Transform root = gameObject.transform;
        while (root.parent != null)
        {
            root = root.parent;
        }
        return root != gameObject.transform && root.gameObject.name == "Canvas";
    }

    static string Describe(GameObject gameObject)
    {
        Text text = gameObject.GetComponent<Text>();
        Image image = gameObject.GetComponent<Image>();
        string fill = image == null ? "" : image.enabled ? FormattableString.Invariant($" {image.fillAmount:0.00}") : " hidden";
        return gameObject.name + (text == null ? "" : $" \"{text.text}\"") + fill;
    }

    static List<T> Shown<T>() where T : class =>
        Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();

    static string Place(Component component) =>
        FormattableString.Invariant($"({component.transform.position.x:0.00}, {component.transform.position.y:0.00})");
}
