/*
 * Drives GameManagerUtil's rule methods in a started offline scene whose board is reset first. The
 * board array, chip counts and bids are written straight into its fields through reflection. The
 * tests cover all eight lines of three for both sides, draws, who pays whom after a bid, the chip
 * stacks shown, ties, and the bot's bid held within its chips.
 */
using System.Linq;
using System.Reflection;
using Xunit;

/// <summary>The board and the bid, driven inside a match's own code with the state set by hand.</summary>
public class RulesTests : GameTest
{
    /// <summary>
    /// Returns the game's own array, so writing Board[i] changes the board that CheckForWinner
    /// reads.
    /// </summary>
    private int[] Board => Field<int[]>(Scene.GameUtil, "_boardStat");

    /// <summary>
    /// The bot's bid is the first item of _botMove; its spot is left at 0 because these tests only
    /// look at the bids.
    /// </summary>
    private void Bid(int playerChips, int playerBid, int botChips, int botBid)
    {
        SetField(Scene.GameUtil, "_playerChips", playerChips);
        SetField(Scene.GameUtil, "_botChips", botChips);
        SetField(Scene.GameUtil, "_playerBid", playerBid);
        SetField(Scene.GameUtil, "_botMove", new[] { botBid, 0 });
    }

    public RulesTests()
    {
        Start(offline: true);
        Scene.GameUtil.ResetGameBoard();
    }

    [Fact]
    public void EachLineWinsForItsSideAndAnimatesItsSpots()
    {
        // Three rows, three columns and two diagonals, checked for side 1 and then side 2. The log
        // is cleared on each pass, so only that line's three spots should show as animated.
        int[][] lines = { new[] { 0, 1, 2 }, new[] { 3, 4, 5 }, new[] { 6, 7, 8 }, new[] { 0, 3, 6 }, new[] { 1, 4, 7 }, new[] { 2, 5, 8 }, new[] { 0, 4, 8 }, new[] { 2, 4, 6 } };
        foreach (int side in new[] { 1, 2 })
        {
            foreach (int[] line in lines)
            {
                System.Array.Clear(Board);
                Screen.GetStringBuilder().Clear();
                foreach (int spot in line)
                {
                    Board[spot] = side;
                }
                Assert.Equal(side, Scene.GameUtil.CheckForWinner());
                Scene.GameUtil.ShowWinner(side);
                Assert.Equal(line, Enumerable.Range(0, 9).Where(i => Screen.ToString().Contains($"_spots[{i}]: Animate")));
            }
        }
    }

    [Fact]
    public void FullBoardWithNoLineIsADrawAndAnOpenOneGoesOn()
    {
        // This full board has no line, so CheckForWinner gives 0 and no spot animates. Freeing
        // spot 8 gives -1: play goes on.
        new[] { 1, 2, 1, 1, 2, 2, 2, 1, 1 }.CopyTo(Board, 0);
        Assert.Equal(0, Scene.GameUtil.CheckForWinner());
        Scene.GameUtil.ShowWinner(0);
        Assert.DoesNotContain("Animate", Screen.ToString());

        Board[8] = 0;
        Assert.Equal(-1, Scene.GameUtil.CheckForWinner());
    }

    [Fact]
    public void HigherBidderPaysItsBidToTheOtherSide()
    {
        // The player's 30 beats 20, ShowBetWinner gives 1 and the player pays 30, so 100/100
        // becomes 70/130. Next the bot's 45 beats 10 and is paid to the player: 70+45=115 and
        // 130-45=85.
        Bid(100, 30, 100, 20);
        Assert.Equal(1, Scene.GameUtil.ShowBetWinner());
        Do("wait 4");
        Assert.Equal(("70", "130"), (Text("_playerChipsText"), Text("_botChipsText")));

        Bid(70, 10, 130, 45);
        Assert.Equal(0, Scene.GameUtil.ShowBetWinner());
        Assert.Equal("You  get  45  chips", Text("_betLostText"));
        Do("wait 4");
        Assert.Equal(("115", "85"), (Text("_playerChipsText"), Text("_botChipsText")));
    }

    [Fact]
    public void StacksFollowTheChipCounts()
    {
        // The player's bid of 5 beats 0, so the chips end at 0 and 200, shown as player stash 0
        // and bot stash 35. With 100 and 173 chips and no bids, player stash 20 and bot stash 35
        // show, but bot stash 34 does not.
        Bid(5, 5, 195, 0);
        Scene.GameUtil.ShowBetWinner();
        Do("wait 0.5");
        Assert.True(Shown("_playerBetStash[1]") && Shown("_opponentBetStash[0]"));
        Do("wait 3.5");
        Assert.True(Shown("_playerStash[0]") && Shown("_opponentStash[35]"));

        Bid(100, 0, 173, 0);
        Scene.GameUtil.ShowBetWinner();
        Do("wait 0.5");
        Assert.True(Shown("_playerStash[20]") && Shown("_opponentStash[35]"));
        Assert.False(Shown("_opponentStash[34]"));
    }

    [Fact]
    public void TieMovesNothingAndBidsAgain()
    {
        // The bid-round coroutine is started by hand, so the 13-second round ends on equal bids of
        // 30. A draw is shown and logged, the chips stay at 100 each, and the slider and bet board
        // return for a new bid.
        Scene.Game.StartCoroutine(Scene.Game.WaitTillBidRoundOver());
        Bid(100, 30, 100, 30);
        Do("wait 13.1");
        Assert.Contains("_betWonLost: Draw", Screen.ToString());
        Assert.Contains("Analytics BetDraw", Screen.ToString());
        Do("wait 4");
        Assert.Equal(("100", "100"), (Text("_playerChipsText"), Text("_botChipsText")));
        Assert.True(Shown("_betSlider") && Shown("_betBoard"));
    }

    [Fact]
    public void BidOfNothingWithChipsInHandIsLogged()
    {
        // BetNotPlaced is logged for a bid of 0 only when the player holds chips; with 0 chips it
        // is not logged.
        Bid(0, 0, 200, 1);
        Scene.GameUtil.ShowBetWinner();
        Assert.DoesNotContain("BetNotPlaced", Screen.ToString());

        Bid(40, 0, 160, 1);
        Scene.GameUtil.ShowBetWinner();
        Assert.Contains("Analytics BetNotPlaced", Screen.ToString());
    }

    [Fact]
    public void BotBidIsHeldWithinItsChips()
    {
        // FixBid is private, so it is called through reflection. With the bot holding 20 chips,
        // the bid stays from 0 to 20 for both boards.
        MethodInfo fixBid = typeof(GameManagerUtil).GetMethod("FixBid", BindingFlags.Instance | BindingFlags.NonPublic);
        for (int i = 0; i < 40; i++)
        {
            // A winning line bids all 20 chips or 181; no line and a bid of 0 bids -5 to 4.
            int[] board = i % 2 == 0 ? new[] { 2, 2, 0, 1, 1, 0, 0, 0, 0 } : new[] { 1, 0, 0, 0, 0, 1, 0, 0, 0 };
            board.CopyTo(Board, 0);
            Bid(180, 0, 20, 0);
            fixBid.Invoke(Scene.GameUtil, null);
            Assert.InRange(Field<int[]>(Scene.GameUtil, "_botMove")[0], 0, 20);
        }
    }
}
