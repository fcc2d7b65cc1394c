/*
 * Checks the rules under the jobs at their edges: the weights of the spawn pool, which pulls count
 * and how many items a player can hold, the combo's top tier and the cost of a wrong drop,
 * per-team scores, and fumble chances of 0 and 100. Each case loads the match scene, then drives
 * Player1 or MPlayer1 through Walker or calls a component directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, with their edges.
/// </summary>
public class RuleTests
{
    [Fact]
    public void ThePoolHoldsEachItemAsOftenAsItsRate()
    {
        Play.Load(2);
        // Counting the pool's entries by name gives 7 entries, weighted 1, 3, 1 and 2.
        var pool = CollectibleSpriteFactory.Instance.collectiblesRandomList.GroupBy(p => p.name).ToDictionary(g => g.Key, g => g.Count());
        Assert.Equal(new[] { ("Chiavi", 1), ("Mela", 3), ("Monete", 1), ("Pera", 2) }, pool.OrderBy(p => p.Key).Select(p => (p.Key, p.Value)));
    }

    [Fact]
    public void APullPicksOnceFromAFilledSlotUpToTheStackLimit()
    {
        Play.Load(2);
        Walker player = Walker.Player1;
        player.WalkTo(-4, 1.5f);
        // Held through the refill, the trigger still counts once.
        Play.Lines("L2=-1", "L2=-1 x70");
        Assert.Equal(1, player.pickup.collectedIndex);
        // A frame with the trigger released lets the next pull count.
        Play.Lines("", "L2=-1");
        Assert.Equal(2, player.pickup.collectedIndex);
        // The slot has not refilled yet.
        Play.Lines("x31", "L2=-1");
        Assert.Equal(2, player.pickup.collectedIndex);
        // After 31 more frames the slot is full again and the keyboard pull takes a third item.
        Play.Lines("x31", "kL2");
        Assert.Equal(3, player.pickup.collectedIndex);
        // With three items held, a further pull is refused and the slot stays full.
        Play.Lines("x62", "kL2");
        Assert.Equal(3, player.pickup.collectedIndex);
        Assert.False(player.Slot().free);
    }

    [Fact]
    public void TheComboStaysAtItsLastTierAndAWrongDropCostsAndResetsIt()
    {
        Play.Load(2);
        Walker player = Walker.Player1;
        player.Pick(3);
        float[] gained = new float[3];
        for (int i = 0; i < 3; i++)
        {
            CollectibleType type = player.carried.Peek();
            float before = ScoreHandler.Instance.p1Score;
            player.Deliver(true);
            gained[i] = (ScoreHandler.Instance.p1Score - before) / Play.Score(type);
        }
        // Divided by each item's score, the gains show 2x for the first right drop, then 3x, and
        // 3x again at the top tier.
        Assert.Equal(new[] { 2f, 3f, 3f }, gained);

        player.Pick(1);
        CollectibleType wrong = player.carried.Peek();
        float total = ScoreHandler.Instance.p1Score;
        string printed = player.Deliver(false);
        // A wrong drop takes away the item's score once and resets the combo to 1x.
        Assert.Equal(total - Play.Score(wrong), ScoreHandler.Instance.p1Score);
        Assert.Contains("sound: losingPoints", printed);
        Assert.Equal("1x", Play.Get<Text>("Combo 1 Text").text);
    }

    [Fact]
    public void EachTeamScoresToItsOwnTotal()
    {
        Play.Load(2);
        Walker player = Walker.MPlayer1;
        player.Pick(1);
        CollectibleType type = player.carried.Peek();
        player.Deliver(true);
        // MPlayer1's drop goes only to p2Score, the Score 2 text and the second combo.
        Assert.Equal((0f, Play.Score(type) * 2f), (ScoreHandler.Instance.p1Score, ScoreHandler.Instance.p2Score));
        Assert.Equal(ScoreHandler.Instance.p2Score.ToString(), Play.Get<Text>("Score 2").text);
        Assert.Equal("2x", Play.Get<Text>("Combo 2 Text").text);
    }

    [Fact]
    public void AFumbleChanceOfZeroNeverFumblesAndOfAHundredAlways()
    {
        Play.Load(2);
        Pickup pickup = Walker.Player1.pickup;
        // A thousand calls at 0 give no fumble; a hundred calls at 100 give one each.
        string never = Play.Printed(() => Enumerable.Range(0, 1000).ToList().ForEach(_ => pickup.Fumble(new[] { 0 })));
        Assert.Equal(0, Play.Count(never, "sound: fumble"));
        string always = Play.Printed(() => Enumerable.Range(0, 100).ToList().ForEach(_ => pickup.Fumble(new[] { 100 })));
        Assert.Equal(100, Play.Count(always, "sound: fumble"));
    }
}
