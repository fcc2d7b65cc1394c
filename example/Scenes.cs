/*
 * Registers a builder for each scene index with Engine, and each builder creates that scene's
 * objects, adds the game's components and fills their serialized fields by reflection through Set.
 * UI objects go under a top-level object named Canvas, and world objects are placed by x and y.
 * Engine calls a builder and only then sends Awake to the components it added, so every field
 * wired here is in place before any Awake runs, as a scene file's values would be. Panels that
 * start hidden are deactivated only after their children exist, because a child's
 * activeInHierarchy follows its parent.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's three scenes as its Unity scene files would hold them: the objects, their
/// components and serialized fields, from the real classes of src/. Scene 0 is the main menu,
/// 1 the tutorial and 2 the match.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Engine looks builders up by these keys, so they must match the indexes the game loads;
        // Program loads index 0 first.
        Engine.scenes[0] = MainMenuScene;
        Engine.scenes[1] = TutorialScene;
        Engine.scenes[2] = MatchScene;
    }

    static void MainMenuScene()
    {
        AddEventSystem();
        Transform canvas = Create("Canvas").transform;
        MainMenu menu = Create("MainMenu").AddComponent<MainMenu>();
        // The lambdas capture menu, so the scene index reaches SceneSelection only when the button
        // is clicked. Of the four buttons, only Tutorial is kept, as tutorialSelected.
        menu.tutorialSelected = Button("Tutorial", canvas, () => menu.SceneSelection(1));
        Button("Play", canvas, () => menu.SceneSelection(2));
        Button("Credits", canvas, menu.Credits);
        Button("Quit", canvas, menu.Quit);
        menu.credits = Create("Credits Panel", canvas);
        menu.creditsSelected = Button("Back", menu.credits.transform, menu.BackToMenu);
        // Back is built under the panel before the panel is deactivated, so Back stays hidden
        // until the panel is made active again.
        menu.credits.SetActive(false);
    }

    static void TutorialScene()
    {
        AddEventSystem();
        Transform canvas = Create("Canvas").transform;
        andareavantibene tutorial = Create("Tutorial").AddComponent<andareavantibene>();
        // next and order are indexed by the loop variable, so slide i+1 gets button i+1. The
        // fourth button's handler is tornaIndrioSemo, not a fourth slide method.
        Action[] next = { tutorial.slideA, tutorial.slideB, tutorial.slideC, tutorial.tornaIndrioSemo };
        string[] order = { "first", "second", "third", "fourth" };
        for (int i = 0; i < 4; i++)
        {
            GameObject slide = Create("Slide " + (i + 1), canvas);
            GameObject button = Button("Next " + (i + 1), canvas, next[i]);
            // Each button fills two fields, button1 to button4 and firstButton to fourthButton.
            // Set throws if andareavantibene lacks any of these names.
            Set(tutorial, ("slide" + (i + 1), slide), ("button" + (i + 1), button), (order[i] + "Button", button));
            // i == 0 holds only on the first pass, so only Slide 1 and Next 1 start shown.
            slide.SetActive(i == 0);
            button.SetActive(i == 0);
        }
    }

    /// <summary>
    /// A compact field: the baskets sit above and below the middle, each team's players and
    /// slots to its side, a second's walk apart.
    /// </summary>
    static void MatchScene()
    {
        Transform canvas = Create("Canvas").transform;

        AudioHandler audio = Create("AudioHandler").AddComponent<AudioHandler>();
        // The clip fields are private, so they are filled through Set. Each clip is named after
        // its field, and that name is what the console prints when the clip is played.
        Set(audio, ("audioSource", audio.gameObject.AddComponent<AudioSource>()));
        foreach (string sound in new[] { "timeUp", "footsteps", "bump", "fumble", "pickUp", "itemDropped", "comboUp", "losingPoints" })
        {
            Set(audio, (sound, new AudioClip { name = sound }));
        }

        // Prefabs are assets, not in play: they wait under an inactive object.
        GameObject prefabs = Create("Prefabs");
        List<GameObject> carried = new List<GameObject>();
        List<SpawnRate> rates = new List<SpawnRate>();
        foreach ((CollectibleType type, int rate, int score) in new[] { (CollectibleType.Mela, 3, 1), (CollectibleType.Pera, 2, 1), (CollectibleType.Chiavi, 1, 2), (CollectibleType.Monete, 1, 3) })
        {
            // Each type gets two prefabs: the item that goes into the factory's spawn table with
            // its rate, and the carried sprite with its score. For example, Mela has rate 3 and
            // score 1, and Monete has rate 1 and score 3.
            GameObject item = Create(type.ToString(), prefabs.transform);
            item.AddComponent<Collectible>().collectibleType = type;
            rates.Add(new SpawnRate { collectible = item, spawnRate = rate });
            GameObject sprite = Create(type + " Carried", prefabs.transform);
            Set(sprite.AddComponent<CollectibleSprites>(), ("collectibleType", type), ("score", score));
            carried.Add(sprite);
        }
        // Prefabs is deactivated after its children are made, so none of the prefabs is active in
        // the hierarchy and none gets Start or Update.
        prefabs.SetActive(false);
        // carried and rates keep the same order, Mela, Pera, Chiavi, Monete.
        // collectiblesRandomList starts as a new empty list.
        Set(Create("CollectibleSpriteFactory").AddComponent<CollectibleSpriteFactory>(), ("sprites", carried.ToArray()), ("collectibles", rates.ToArray()), ("collectiblesRandomList", new List<GameObject>()));

        List<CollectibleSpawnPosition> slots = new List<CollectibleSpawnPosition>();
        // There are two slots on each side, at x = -4 and x = 4, level with the players' rows at y
        // = 1.5 and y = -1.5.
        foreach ((float x, float y) in new[] { (-4f, 1.5f), (-4f, -1.5f), (4f, 1.5f), (4f, -1.5f) })
        {
            // The name is taken from the list's size before the add, which gives Slot 1 to Slot 4.
            slots.Add(Trigger("Slot " + (slots.Count + 1), "Collectible", x, y).AddComponent<CollectibleSpawnPosition>());
        }
        Set(Create("CollectibleSpawner").AddComponent<CollectibleSpawner>(), ("positions", slots.ToArray()));

        // Both baskets sit on the middle line x = 0: the one at y = 3 takes Mela and Pera, the one
        // at y = -3 takes Chiavi and Monete. The params array becomes Basket's collectibleType
        // field.
        Basket("Fruit Basket", 3, CollectibleType.Mela, CollectibleType.Pera);
        Basket("Lost Basket", -3, CollectibleType.Chiavi, CollectibleType.Monete);

        UIScorePresenter presenter = Create("UIScorePresenter").AddComponent<UIScorePresenter>();
        Set(presenter, ("scoreTextP1", Label("Score 1", canvas, "0")), ("scoreTextP2", Label("Score 2", canvas, "0")));
        // One presenter holds both score labels, so scorePresenterP1 and scorePresenterP2 refer to
        // the same object.
        Set(Create("ScoreHandler").AddComponent<ScoreHandler>(), ("scorePresenterP1", presenter), ("scorePresenterP2", presenter));

        UIBasketComboBar team1 = ComboBar("Combo 1", canvas);
        UIBasketComboBar team2 = ComboBar("Combo 2", canvas);
        // Player1 and Player2 start at x = -2 and share team1's bar; MPlayer1 and MPlayer2 start
        // at x = 2 and share team2's bar. Each player stands in a slot's row, 2 units from it, for
        // example (-2, 1.5) to Slot 1 at (-4, 1.5).
        Player(PlayerInput.Player1, -2, 1.5f, team1);
        Player(PlayerInput.Player2, -2, -1.5f, team1);
        Player(PlayerInput.MPlayer1, 2, 1.5f, team2);
        Player(PlayerInput.MPlayer2, 2, -1.5f, team2);

        EndScreenMenu end = Create("EndScreenMenu").AddComponent<EndScreenMenu>();
        GameObject endPanel = Create("End Panel", canvas);
        // The labels and the Main Menu button are children of the panel, so they are shown and
        // hidden together with it.
        Set(end, ("endPanel", endPanel), ("finalScoreTextG1", Label("Final Score 1", endPanel.transform, "")), ("finalScoreTextG2", Label("Final Score 2", endPanel.transform, "")), ("mainMenuButton", Button("Main Menu", endPanel.transform, end.BackToMainMenu)));
        endPanel.SetActive(false);

        // maxTime is 120, matching the timer label's starting text. When time ends, the event
        // calls ShowEndPanel.
        UnityEvent onTimeEnd = new UnityEvent();
        onTimeEnd.AddListener(end.ShowEndPanel);
        Set(Create("Timer").AddComponent<Timer>(), ("maxTime", 120f), ("timerText", Label("Timer Text", canvas, "120")), ("onTimeEnd", onTimeEnd));

        PauseMenu pause = Create("PauseMenu").AddComponent<PauseMenu>();
        GameObject pausePanel = Create("Pause Panel", canvas);
        // Resume calls DisablePauseMenu directly. Like the end panel, the pause panel starts
        // hidden once its button exists.
        Set(pause, ("pausePanel", pausePanel), ("resumeButton", Button("Resume", pausePanel.transform, pause.DisablePauseMenu)));
        pausePanel.SetActive(false);

        // Last, so that a press on the end panel's button is handled after the timer has frozen
        // time again that frame, and the menu loads with time running.
        AddEventSystem();
    }

    static void Player(PlayerInput input, float x, float y, UIBasketComboBar comboBar)
    {
        // The object takes its PlayerInput value as its name, and Screen prints that name.
        GameObject player = Create(input.ToString(), null, x, y);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<CircleCollider2D>();
        player.AddComponent<Animator>();
        // Three carry points sit above the player, at y + 0.6, y + 0.9 and y + 1.2. Because they
        // are children of the player, they move with it. maxCollectibles is read from the array's
        // length, so the two always agree.
        Transform[] stack = new Transform[3];
        for (int i = 0; i < stack.Length; i++)
        {
            stack[i] = Create("Stack " + (i + 1), player.transform, x, y + 0.6f + 0.3f * i).transform;
        }
        // fumbleChance holds four values, one more than the number of stack points.
        Set(player.AddComponent<Movement>(), ("player", input), ("fumbleChance", new[] { 0, 40, 70, 100 }));
        Set(player.AddComponent<Pickup>(), ("maxCollectibles", stack.Length), ("collectedPositions", stack), ("comboBar", comboBar));
    }

    static void Basket(string name, float y, params CollectibleType[] types)
    {
        GameObject basket = Trigger(name, "Basket", 0, y);
        // The ParticleSystem is added to the basket's own object and then passed in as its
        // particles field.
        Set(basket.AddComponent<Basket>(), ("collectibleType", types), ("particles", basket.AddComponent<ParticleSystem>()));
    }

    static UIBasketComboBar ComboBar(string name, Transform canvas)
    {
        UIBasketComboBar bar = Create(name, canvas).AddComponent<UIBasketComboBar>();
        Image fill = Create(name + " Fill", bar.transform).AddComponent<Image>();
        fill.fillAmount = 0;
        // The bar passes itself as its own comboBar field. The fill starts at 0, and the fill, the
        // text and the background are all children of the bar.
        Multiplier[] tiers = { new Multiplier { multiplier = 1, duration = 3 }, new Multiplier { multiplier = 2, duration = 3 }, new Multiplier { multiplier = 3, duration = 2 } };
        return Set(bar, ("multipliers", tiers), ("negMultiplier", -1f), ("comboBar", bar), ("comboText", Label(name + " Text", bar.transform, "")), ("image", fill), ("background", Create(name + " Background", bar.transform).AddComponent<Image>()));
    }

    static void AddEventSystem()
    {
        // A scene load clears all objects, so each builder that needs UI selection adds its own
        // EventSystem.
        Create("EventSystem").AddComponent<EventSystem>();
    }

    static GameObject Create(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject gameObject = new GameObject(name);
        // The position is set before the parent, and setting the parent keeps the world position,
        // so x and y are world coordinates even for children.
        gameObject.transform.position = new Vector3(x, y, 0);
        gameObject.transform.parent = parent;
        return gameObject;
    }

    static GameObject Trigger(string name, string tag, float x, float y)
    {
        GameObject gameObject = Create(name, null, x, y);
        gameObject.tag = tag;
        // Slots and baskets are trigger circles without a Rigidbody2D, so they never move and only
        // the players' colliders test against them.
        gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
        return gameObject;
    }

    static GameObject Button(string name, Transform parent, Action onClick)
    {
        GameObject button = Create(name, parent);
        button.AddComponent<Button>().onClick.AddListener(onClick);
        return button;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Create(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Sets serialized fields by name, public or private, as Unity's scene loader does.
    /// </summary>
    static T Set<T>(T component, params (string field, object value)[] fields)
    {
        foreach ((string field, object value) in fields)
        {
            // GetField finds private fields only on T itself, so T must be the component's own
            // class. A misspelt name gives null, which makes SetValue throw, and a value of the
            // wrong type also makes SetValue throw.
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        }
        return component;
    }
}
