/*
 * Plays each job of the start as a player would: Play.Lines feeds lines of input frame by frame,
 * and the checks then read the selected button, the scene index, the time scale, scores, animator
 * states and the printed sound lines. Play.Load resets the time scale to 1 and builds a scene
 * before each case. Walker drives a player through the middle column, so its path stays clear of
 * the other players. A scene asked for in one frame is built only in the next, so any input that
 * changes scene runs for two frames.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job in jobs.md, played through the start's scenes.
/// </summary>
public class JobTests
{
    [Fact]
    public void MainMenu()
    {
        Play.Load(0);
        Assert.Equal("Tutorial", Play.Selected());
        Play.Lines("click:Credits");
        Assert.Equal("Back", Play.Selected());
        Play.Lines("click:Back");
        Assert.Null(GameObject.Find("Credits Panel"));
        Assert.Equal("Tutorial", Play.Selected());
        // A click that names no object hits nothing and must leave Tutorial selected.
        Play.Lines("click:");
        Assert.Equal("Tutorial", Play.Selected());
        // The first Submit frame clicks Tutorial, which asks for scene 1; the second frame builds
        // it.
        Play.Lines("Submit x2");
        Assert.Equal(1, Engine.sceneIndex);

        Play.Load(0);
        // Zeroing the time scale first shows that pressing Play sets it back to 1.
        Time.timeScale = 0;
        Play.Lines("click:Play x2");
        Assert.Equal((2, 1f), (Engine.sceneIndex, Time.timeScale));

        Play.Load(0);
        bool quit = false;
        Application.quitting += () => quit = true;
        // Quit prints exactly Quit and raises Application.quitting.
        Assert.Equal("Quit", Play.Lines("click:Quit").Trim());
        Assert.True(quit);
    }

    [Fact]
    public void Tutorial()
    {
        Play.Load(1);
        Assert.Equal("Next 1", Play.Selected());
        // Each Submit clicks the current Next button, which hides its slide and selects the next
        // one's button, so three presses go from slide 1 to slide 4.
        Play.Lines("Submit", "Submit", "Submit");
        Assert.Null(GameObject.Find("Slide 3"));
        Assert.NotNull(GameObject.Find("Slide 4"));
        Assert.Equal("Next 4", Play.Selected());
        // Next on the last slide returns to scene 0, built a frame later.
        Play.Lines("Submit x2");
        Assert.Equal(0, Engine.sceneIndex);
    }

    [Fact]
    public void Moving()
    {
        Play.Load(2);
        // 36 frames at 5 units a second walk 3 units, the diagonal too.
        string printed = Play.Lines("Horizontal=1 Vertical=1 HorizontalP2=-1 G2VerticalP1=1 G2HorizontalP2=-1 x36", "");
        Vector3 p1 = GameObject.Find("Player1").transform.position;
        // Diagonal input is normalized, so the 3 units split as 3/√2, about 2.12, on each axis.
        float diagonal = 3 / (float)System.Math.Sqrt(2);
        Assert.Equal(-2 + diagonal, p1.x, 2);
        Assert.Equal(1.5f + diagonal, p1.y, 2);
        Assert.Equal(-5, GameObject.Find("Player2").transform.position.x, 2);
        // Walking left turns Player2 to face left by flipping its x scale to -1.
        Assert.Equal(-1, GameObject.Find("Player2").transform.localScale.x);
        Assert.Equal(4.5f, GameObject.Find("MPlayer1").transform.position.y, 2);
        Assert.Equal(-1, GameObject.Find("MPlayer2").transform.position.x, 2);
        // One input-free frame after walking, the run state still shows; a second one turns it to
        // Idle.
        Assert.Equal("Run Ani", Play.Get<Animator>("Player1").state);
        // Footsteps play between 4 and 8 times over 36 walking frames.
        Assert.InRange(Play.Count(printed, "sound: footsteps"), 4, 8);
        Play.Lines("");
        Assert.Equal("Idle", Play.Get<Animator>("Player1").state);
    }

    [Fact]
    public void Spawning()
    {
        Play.Load(2);
        // All four slots are filled at the start.
        Assert.All(new[] { "Slot 1", "Slot 2", "Slot 3", "Slot 4" }, s => Assert.NotNull(Play.Get<CollectibleSpawnPosition>(s).heldCollectible));
        Walker player = Walker.Player1;
        player.Pick(1);
        // Pick already waited 31 frames after the pull, so the slot is still empty 56 frames after
        // it and refilled by 66.
        Play.Lines("x25");
        Assert.True(player.Slot().free);
        Play.Lines("x10");
        Assert.False(player.Slot().free);
        Assert.Equal(player.Slot().transform, player.Slot().heldCollectible.transform.parent);
    }

    [Fact]
    public void PickingUp()
    {
        Play.Load(2);
        Walker player = Walker.Player1;
        player.WalkTo(-4, 1.5f);
        // Bumped by Player2, Player1 has no input, the keyboard pickup included, until it ends.
        Play.Lines("HorizontalP2=-1 x24", "VerticalP2=1 x30", "kL2");
        // The keyboard pull came during the bump's lock, so nothing was taken.
        Assert.Equal(0, player.pickup.collectedIndex);
        // Once the lock has run out, a trigger pull takes the slot's item.
        Play.Lines("x30");
        CollectibleType type = player.Slot().heldCollectible.collectibleType;
        string printed = Play.Lines("L2=-1");
        Assert.Equal(1, player.pickup.collectedIndex);
        Assert.True(player.Slot().free);
        Assert.Equal(type, player.pickup.GetComponentInChildren<CollectibleSprites>().collectibleType);
        Assert.Equal("Pick Up Items", Play.Get<Animator>("Player1").state);
        Assert.Contains("sound: pickUp", printed);
        Vector3 at = player.position;
        // A pull locks movement: 29 frames of input plus an empty frame leave Player1 in place,
        // while 5 more move it, which is why Walker waits 31 frames.
        Play.Lines("Horizontal=1 x29", "");
        Assert.Equal(at.x, player.position.x);
        Play.Lines("Horizontal=1 x5", "");
        Assert.True(player.position.x > at.x);
    }

    [Fact]
    public void Dropping()
    {
        Play.Load(2);
        Walker player = Walker.Player1;
        player.Pick(1);
        CollectibleType type = player.carried.Peek();
        string printed = player.Deliver(true);
        // A first correct drop scores the item at 2x.
        float score = Play.Score(type) * 2;
        Assert.Equal(score, ScoreHandler.Instance.p1Score);
        Assert.Equal(score.ToString(), Play.Get<Text>("Score 1").text);
        Assert.Equal(0, player.pickup.collectedIndex);
        // Deliver(true) walks to the basket that lists the type, so the particles play on Fruit
        // Basket when it lists the type and on Lost Basket otherwise.
        bool fruit = Play.Get<Basket>("Fruit Basket").collectibleType.Contains(type);
        Assert.True(Play.Get<ParticleSystem>(fruit ? "Fruit Basket" : "Lost Basket").isPlaying);
        Assert.Contains("sound: itemDropped", printed);
    }

    [Fact]
    public void Combo()
    {
        Play.Load(2);
        Walker player = Walker.Player1;
        player.Pick(2);
        player.Deliver(true);
        Assert.Equal("2x", Play.Get<Text>("Combo 1 Text").text);
        string printed = player.Deliver(true);
        Assert.Contains("sound: comboUp", printed);
        Assert.Equal("3x", Play.Get<Text>("Combo 1 Text").text);
        // The last tier drains over 2 seconds: half a second after the drop a quarter is gone.
        Image bar = Play.Get<Image>("Combo 1 Fill");
        Assert.InRange(bar.fillAmount, 0.7f, 0.8f);
        // Sixty frames later, about one and a half seconds after the drop, a quarter of the bar is
        // left.
        Play.Lines("x60");
        Assert.InRange(bar.fillAmount, 0.2f, 0.3f);
        // Forty more frames pass the two seconds, so the combo falls to 1x with a losingPoints
        // sound and the bar is hidden.
        printed = Play.Lines("x40");
        Assert.Contains("sound: losingPoints", printed);
        Assert.Equal("1x", Play.Get<Text>("Combo 1 Text").text);
        Assert.False(bar.enabled);
    }

    [Fact]
    public void Bumping()
    {
        Play.Load(2);
        Walker player = Walker.Player1;
        player.Pick(3);
        player.Go(0, 1.5f);
        // MPlayer1 walks left into Player1 for 16 frames, giving two bump sounds and one fumble
        // that loses all three carried items.
        string printed = Play.Lines("G2HorizontalP1=-1 x16");
        Assert.Equal(2, Play.Count(printed, "sound: bump"));
        Assert.Equal(1, Play.Count(printed, "sound: fumble"));
        Assert.Contains("sound: losingPoints", printed);
        Assert.Equal(0, player.pickup.collectedIndex);
        Assert.Equal("Fumble Ani", Play.Get<Animator>("Player1").state);
        Assert.Equal("Bump Ani", Play.Get<Animator>("MPlayer1").state);
        float p1 = player.position.x, m1 = GameObject.Find("MPlayer1").transform.position.x;
        // For 20 frames both push toward each other, yet each is driven apart.
        Play.Lines("Horizontal=1 G2HorizontalP1=-1 x20");
        Assert.True(player.position.x < p1);
        Assert.True(GameObject.Find("MPlayer1").transform.position.x > m1);
    }

    [Fact]
    public void MatchEnd()
    {
        Play.Load(2);
        // After 7100 frames the timer reads 2 and no end panel is shown; the next 120 frames end
        // the match.
        Play.Lines("x7100");
        Assert.Equal("2", Play.Get<Text>("Timer Text").text);
        Assert.Null(GameObject.Find("End Panel"));
        string printed = Play.Lines("x120");
        // Time up sounds once, though frames go on after the end.
        Assert.Equal(1, Play.Count(printed, "sound: timeUp"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("0", Play.Get<Text>("Final Score 1").text);
        Assert.Equal("Main Menu", Play.Selected());
        Play.Lines("Submit x2");
        // Main Menu loads scene 0 and sets the time scale back to 1.
        Assert.Equal((0, 1f), (Engine.sceneIndex, Time.timeScale));
    }

    [Fact]
    public void Pause()
    {
        Play.Load(2);
        Play.Lines("Escape");
        Assert.NotNull(GameObject.Find("Pause Panel"));
        Assert.Equal("Resume", Play.Selected());
        Assert.Equal(0, Time.timeScale);
        Play.Lines("click:Resume");
        Assert.Null(GameObject.Find("Pause Panel"));
        Assert.Equal(1, Time.timeScale);
        // Joystick button 7 pauses as Escape does.
        Play.Lines("JoystickButton7");
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Sound()
    {
        Play.Load(2);
        AudioHandler audio = AudioHandler.Instance;
        string printed = Play.Printed(() =>
        {
            audio.PlayTimeUp();
            audio.PlayFootsteps();
            audio.PlayBump();
            audio.PlayFumble();
            audio.PlayPickUp();
            audio.PlayItemDropped();
            audio.PlayComboUp();
            audio.PlayLosingPoints();
        });
        string[] clips = { "timeUp", "footsteps", "bump", "fumble", "pickUp", "itemDropped", "comboUp", "losingPoints" };
        // Each Play method prints one line, in the order of the calls.
        Assert.Equal(clips.Select(c => "sound: " + c), printed.Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()));
    }
}
