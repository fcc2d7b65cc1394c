using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the start's scenes as the start does: lines of typed input through Host.Play.
/// </summary>
static class Play
{
    public static void Load(int scene)
    {
        Scenes.Register();
        Time.timeScale = 1;
        SceneManager.LoadScene(scene);
        Host.Play("");
    }

    /// <summary>
    /// Plays the lines and returns what they printed: the sounds and the logs.
    /// </summary>
    public static string Lines(params string[] lines) => Printed(() => Array.ForEach(lines, Host.Play));

    public static string Printed(Action action)
    {
        StringWriter printed = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    public static int Count(string printed, string line) => printed.Split('\n').Count(l => l.Trim() == line);

    public static T Get<T>(string name) where T : class => GameObject.Find(name)?.GetComponent<T>();

    public static string Selected() => EventSystem.current.currentSelectedGameObject?.name;

    public static int Score(CollectibleType type) =>
        Engine.objects.First(o => o.name == type + " Carried").GetComponent<CollectibleSprites>().score;
}

/// <summary>
/// Steers one player with its own axes and buttons, always through the middle column, where no
/// other player stands, and remembers the types it picked.
/// </summary>
class Walker
{
    public static Walker Player1 => new Walker("Player1", "Horizontal", "Vertical", "L2", "L1", -4);
    public static Walker MPlayer1 => new Walker("MPlayer1", "G2HorizontalP1", "G2VerticalP1", "G2L2", "G2L1", 4);

    public readonly Stack<CollectibleType> carried = new Stack<CollectibleType>();
    readonly string name, horizontal, vertical, pull, drop;
    readonly float slotX;

    Walker(string name, string horizontal, string vertical, string pull, string drop, float slotX)
    {
        (this.name, this.horizontal, this.vertical, this.pull, this.drop, this.slotX) = (name, horizontal, vertical, pull, drop, slotX);
    }

    public Pickup pickup => Play.Get<Pickup>(name);
    public Vector3 position => pickup.transform.position;

    public void WalkTo(float x, float y)
    {
        Vector3 way = new Vector3(x, y, 0) - position;
        if (way.magnitude > 0.05f)
        {
            Play.Lines(FormattableString.Invariant($"{horizontal}={way.x / way.magnitude} {vertical}={way.y / way.magnitude} x{Math.Round(way.magnitude * 12)}"), "");
        }
    }

    public void Go(float x, float y)
    {
        WalkTo(0, position.y);
        WalkTo(0, y);
        WalkTo(x, y);
    }

    /// <summary>
    /// Pulls on the team's upper slot, waiting for it to refill between pulls and for the input
    /// lock after the last.
    /// </summary>
    public void Pick(int pulls)
    {
        Go(slotX, 1.5f);
        for (int i = 0; i < pulls; i++)
        {
            if (i > 0)
            {
                Play.Lines("x62");
            }
            carried.Push(Slot().heldCollectible.collectibleType);
            Play.Lines(pull + "=-1");
        }
        Play.Lines("x31");
    }

    public CollectibleSpawnPosition Slot() => Play.Get<CollectibleSpawnPosition>(slotX < 0 ? "Slot 1" : "Slot 3");

    /// <summary>
    /// Drops the top item on the basket of its type, or on the other, and waits out the lock.
    /// </summary>
    public string Deliver(bool right)
    {
        bool fruit = Play.Get<Basket>("Fruit Basket").collectibleType.Contains(carried.Pop()) == right;
        Go(0, fruit ? 3 : -3);
        return Play.Lines(drop, "x31");
    }
}
