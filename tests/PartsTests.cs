/*
 * Tests the sound manager, the radial progress bar and the bot's move choice, each on its own. The
 * bot tests call GetBotMove with the player's bid, the bot's chips and a nine-spot board, where 1
 * is a player mark, 2 a bot mark and 0 a free spot. They get back a bid and a spot, and most of
 * them loop because the choice has random parts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests : GameTest
{
    /// <summary>
    /// Cuts each log line up to the closing bracket and the space after it, leaving text such as
    /// "_click: sound plays".
    /// </summary>
    private string[] Lines() => Screen.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Select(l => l.Substring(l.IndexOf(']') + 2)).ToArray();

    [Fact]
    public void SoundsAreGuardedToggledOrRestarted()
    {
        SoundManager sound = Start(offline: true).Sound;
        Screen.GetStringBuilder().Clear();
        // As the expected list shows: a second click sound adds nothing, and a second MoveMark
        // stops the first. A second pot sound stops the first and plays again, and a second hurry
        // timer adds nothing. The pop-up sound is held until half a second has passed.
        sound.PlayClickSound();
        sound.PlayClickSound();
        sound.MoveMark();
        sound.MoveMark();
        sound.PotCollectionSound();
        sound.PotCollectionSound();
        sound.PlayHurryTimer();
        sound.PlayHurryTimer();
        sound.StopHurryTimer();
        sound.PlayPopUpSound();
        Assert.Equal(new[] { "_click: sound plays", "_moveMark: sound plays", "_moveMark: sound stops", "_potCollection: sound plays",
            "_potCollection: sound stops", "_potCollection: sound plays", "_hurryTimer: sound plays", "_hurryTimer: sound stops" }, Lines());

        Do("wait 0.5");
        Assert.Equal("_popUp: sound plays", Lines().Last());
    }

    [Fact]
    public void RadialBarCountsUpThenIsSealed()
    {
        Engine.Reset();
        var bar = new GameObject("Bar").AddComponent<RadialProgressBar>();
        bar.LoadingBar = new GameObject("LoadingBar").transform;
        Image fill = bar.LoadingBar.gameObject.AddComponent<Image>();
        bar.TextIndicator = new GameObject("TextIndicator").transform;
        Text text = bar.TextIndicator.gameObject.AddComponent<Text>();
        // At speed 50, one second brings the count near 50 and the fill near 0.5. After 1.1 more
        // seconds it passes 100, where the text turns to Sealed.
        SetField(bar, "speed", 50f);

        Engine.Run(1);
        Assert.InRange(int.Parse(text.text), 48, 50);
        Assert.InRange(fill.fillAmount, 0.48f, 0.51f);
        Engine.Run(1.1);
        Assert.Equal("Sealed", text.text);
        Assert.True(fill.fillAmount >= 1);
    }

    private static int[] Move(int playerBid, int chips, params int[] board) => (int[])new MoveBot().GetBotMove(playerBid, chips, board).Clone();

    [Fact]
    public void BotOpensInTheCentreOrACornerWithABidByThePlayers()
    {
        for (int i = 0; i < 50; i++)
        {
            // On an empty board the bot bids 20 to 29 against a player bid of 10, 25 to 32 against
            // 25, and 30 to 35 against 40. A bid above 30 always comes with the centre spot.
            int[] low = Move(10, 100, new int[9]);
            Assert.InRange(low[0], 20, 29);
            Assert.Contains(low[1], new[] { 0, 2, 4, 6, 8 });
            Assert.InRange(Move(25, 100, new int[9])[0], 25, 32);
            int[] high = Move(40, 100, new int[9]);
            Assert.InRange(high[0], 30, 35);
            Assert.True(high[0] <= 30 || high[1] == 4);
        }
    }

    [Fact]
    public void BotSecondMoveTakesTheCentreElseACorner()
    {
        for (int i = 0; i < 20; i++)
        {
            // A player mark in a corner makes the bot bid 31 for the centre; a player mark in the
            // centre sends it to a corner.
            Assert.Equal(new[] { 31, 4 }, Move(10, 120, 1, 0, 0, 0, 0, 0, 0, 0, 0));
            Assert.Contains(Move(10, 120, 0, 0, 0, 0, 1, 0, 0, 0, 0)[1], new[] { 0, 2, 6, 8 });
        }
    }

    [Fact]
    public void BotWinsBeforeItBlocksAndBlocksBeforeAnythingElse()
    {
        for (int i = 0; i < 20; i++)
        {
            // With bot marks at 0 and 1 and spot 2 free, the bot goes for its own win with a bid
            // of 100 or 101 rather than block the player's 3-4. With only the player's 3-4 open,
            // it blocks at 5 with 101. With 60 chips it blocks the 0-4-8 diagonal at 8 with 141.
            int[] win = Move(10, 100, 2, 2, 0, 1, 1, 0, 0, 0, 0);
            Assert.Equal(2, win[1]);
            Assert.Contains(win[0], new[] { 100, 101 });
            Assert.Equal(new[] { 101, 5 }, Move(10, 100, 2, 0, 0, 1, 1, 0, 0, 0, 0));
            Assert.Equal(new[] { 141, 8 }, Move(10, 60, 1, 0, 0, 0, 1, 0, 0, 0, 0));
        }
    }

    [Fact]
    public void BotAboveHundredAndFiftyChipsSetsUpItsLine()
    {
        // With 170 chips, its own mark at 0 and the player in the centre, the bot takes spot 1
        // next to its mark with a bid of 31.
        Assert.Equal(new[] { 31, 1 }, Move(10, 170, 2, 0, 0, 0, 1, 0, 0, 0, 0));
    }

    [Fact]
    public void BotFallsBackToABidNearThePlayersOnAFreeSpot()
    {
        for (int i = 0; i < 20; i++)
        {
            // There is no line to win or block, so the bid lands from 35 to 44, near the player's
            // 40, and the spot avoids the taken 0 and 5.
            int[] move = Move(40, 100, 1, 0, 0, 0, 0, 1, 0, 0, 0);
            Assert.InRange(move[0], 35, 44);
            Assert.DoesNotContain(move[1], new[] { 0, 5 });
        }
    }
}
