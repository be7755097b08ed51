/*
 * Plays whole matches against the bot through the scene's command strings. Its helpers wait for
 * the bid slider, bid 100 chips for the move, and force a win by writing marks straight into the
 * board array. The tests cover the tutorial match, the entry fee and the result counts, the bid
 * round, the move timer, the cloud saves of fee and result with retries when they fail, and a
 * doubled play tap.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests : GameTest
{
    /// <summary>Runs the game until the first bid round of the match opens.</summary>
    private void UntilBidding() => UntilShown("_betSlider", 40);

    /// <summary>
    /// A bid of 100 is expected to take the round. The method then waits up to 20 seconds until
    /// spot 0 can be clicked.
    /// </summary>
    private void UntilMyMove()
    {
        Do("slide 100");
        UntilShown("_boardButtons[0]", 20);
    }

    /// <summary>Runs the game in tenths of a second until the object is shown, at most for the given seconds.</summary>
    private void UntilShown(string name, int seconds)
    {
        // The loop runs at most seconds*10 steps of 0.1 seconds each, so UntilShown(name, 40)
        // checks up to 400 times before the assert fails.
        for (int i = 0; i < seconds * 10 && !Shown(name); i++)
        {
            Do("wait 0.1");
        }
        Assert.True(Shown(name));
    }

    /// <summary>
    /// Wins the first bid, puts the player's marks on spots 0 and 1 as earlier turns would leave
    /// them, marks spot 2 for the line of three and runs the game until the play button is back.
    /// </summary>
    private void WinTheMatch()
    {
        UntilBidding();
        UntilMyMove();
        // The array is changed in place through reflection, so a 1 at spots 0 and 1 counts as the
        // player's marks in the win check. The two _zeroes objects are shown by hand so the screen
        // matches. Marking spot 2 then completes the top row 0-1-2.
        int[] board = Field<int[]>(Scene.GameUtil, "_boardStat");
        board[0] = board[1] = 1;
        Scene.Objects["_zeroes[0]"].SetActive(true);
        Scene.Objects["_zeroes[1]"].SetActive(true);
        Do("GameManager.MovePlayer 2");
        UntilShown("_playButton", 30);
        Assert.Contains("_winBanner: shown", Screen.ToString());
    }

    [Fact]
    public void TutorialMatchChangesNoStats()
    {
        Start(offline: true);
        // A new offline user picks hat 0, so the next play is the tutorial match against _player2.
        // The bet board stays hidden until both tutorial steps have been passed.
        Do("wait 3", "MenuManager.SelectHat 0", "wait 5", "MenuManager.PlayGame", "wait 9");
        Assert.True(Shown("_tutorials"));
        Assert.True(Shown("_player2"));

        Do("GameManager.TutorialNext 0");
        Assert.True(Shown("_tutorials"));
        Assert.False(Shown("_betBoard"));
        Do("GameManager.TutorialNext 1", "wait 2");
        Assert.False(Shown("_tutorials"));
        Assert.True(Shown("_betBoard"));

        WinTheMatch();
        Assert.Contains("Analytics TutorialsCompleted", Screen.ToString());
        // Even after a won tutorial, the stats stay at the new user's 500/0/0, both on screen and
        // in PlayerPrefs.
        Assert.Equal(("500", "0", "0"), Stats());
        Assert.Equal(("500", "0", "0"), PrefStats());
    }

    [Fact]
    public void PaidMatchTakesTheFeeAndCountsTheResult()
    {
        ReturningUser(offline: true);
        // The returning user starts with 300 gold, so 200 right after the play tap shows that the
        // fee of 100 is taken at once. After the win, gold is 200+200=400, victories go from 2 to
        // 3, and defeats stay at 3.
        Do("MenuManager.PlayGame");
        Assert.Equal("200", Text("_playerGoldText"));
        Assert.Equal("200", Pref("PlayerGold"));
        Do("wait 1");
        Assert.True(Shown("_findingOpponent"));

        WinTheMatch();
        Assert.Equal(("400", "3", "3"), Stats());
        Assert.Equal(("400", "3", "3"), PrefStats());
    }

    [Fact]
    public void BidRoundFixesTheSliderAtTheShotAndTheHigherBidderPays()
    {
        ReturningUser(offline: true);
        Do("MenuManager.PlayGame");
        UntilBidding();

        // Decrement at 0 stays at 0. A slide of 500 is held at 100, and Increment cannot go past
        // 100. After the 13-second wait closes the slider, a slide of 5 changes nothing. The
        // winning bid of 100 is paid to the bot, so the chips go from 100 each to 0 and 200.
        Do("SliderScript.Decrement");
        Assert.Equal(0, Scene.Slider.GetBetValue());
        Do("SliderScript.Increment", "SliderScript.Decrement");
        Assert.Equal("1", Text("_betValue"));
        Do("slide 500", "SliderScript.Increment");
        Assert.Equal("100", Text("_betValue"));
        Do("wait 13");
        Assert.False(Shown("_betSlider"));
        Do("slide 5", "wait 4");

        Assert.Contains("_betWonLost: Won", Screen.ToString());
        Assert.Equal("100", Text("_playerBetText"));
        Assert.InRange(int.Parse(Text("_botBetText")), 30, 35);
        Assert.Equal(("0", "200"), (Text("_playerChipsText"), Text("_botChipsText")));
        Assert.True(Shown("_playerStash[0]") && Shown("_opponentStash[35]"));
    }

    [Fact]
    public void BidWinnerMarksThenTheBotMarksAfterTwoOrThreeSeconds()
    {
        ReturningUser(offline: true);
        Do("MenuManager.PlayGame");
        UntilBidding();
        UntilMyMove();
        // After spot 4 is marked, no spot is clickable. The text logged after _zeroes[4] must show
        // the next bid lost, since no bid is made. The bot's mark appears between 1.8 and 3.1
        // seconds after the move board shows.
        Do("GameManager.MovePlayer 4");

        Assert.True(Shown("_zeroes[4]"));
        Assert.All(Enumerable.Range(0, 9), i => Assert.False(Shown($"_boardButtons[{i}]")));
        Do("wait 17");
        Assert.Contains("_betWonLost: Lost", Screen.ToString().Split("_zeroes[4]")[1]);
        UntilShown("_moveBoard", 5);
        Do("wait 1.8");
        Assert.DoesNotContain(Enumerable.Range(0, 9), i => Shown($"_katas[{i}]"));
        Do("wait 1.3");
        Assert.Single(Enumerable.Range(0, 9), i => Shown($"_katas[{i}]"));
    }

    [Fact]
    public void MoveNotMadeInSixSecondsLosesTheTurn()
    {
        ReturningUser(offline: true);
        Do("MenuManager.PlayGame");
        UntilBidding();
        UntilMyMove();
        // Spot 0 is still clickable at 5.9 seconds and closed by 6.7. The timeout is logged, the
        // gun timer shoots after that log line, and a late MovePlayer on spot 0 puts no mark.
        Do("wait 5.9");
        Assert.True(Shown("_boardButtons[0]"));
        Do("wait 0.8");

        Assert.All(Enumerable.Range(0, 9), i => Assert.False(Shown($"_boardButtons[{i}]")));
        Assert.Contains("Analytics MoveNotPlaced", Screen.ToString());
        Assert.Contains("_gunTimer: Shoot", Screen.ToString().Split("MoveNotPlaced=1")[1]);
        Do("GameManager.MovePlayer 0");
        Assert.False(Shown("_zeroes[0]"));
    }

    [Fact]
    public void OnlineResultIsSavedAndReported()
    {
        // Online, the fee is already in the cloud save one second after play. With no bids and no
        // marks the bot wins, so defeats go from 3 to 4, and the 200 gold is also written to the
        // leaderboard file.
        ReturningUser(offline: false);
        Do("MenuManager.PlayGame", "wait 1");
        Assert.Equal("200", Save()[0]);

        // The player never bids and never marks, so the bot takes every bid and the match.
        UntilShown("_playButton", 300);
        Assert.Contains("_loseBanner: shown", Screen.ToString());
        Assert.Equal(new[] { "200", "2", "4" }, Save()[..3]);
        Assert.Equal("200", File.ReadAllText(Path.Combine(Cloud, "leaderboard-YOUR_LEADERBOARD_ID.txt")));
    }

    [Fact]
    public void FailedFeeSaveShowsTheNetworkIssueUntilRetried()
    {
        ReturningUser(offline: false);
        // Deleting the cloud folder makes the fee save fail. Once the folder is back, the retry
        // writes gold 200 and the search for an opponent continues.
        Directory.Delete(Cloud, true);
        Do("MenuManager.PlayGame", "wait 2");
        Assert.True(Shown("_networkIssue"));
        Assert.False(Shown("_findingOpponent"));

        Directory.CreateDirectory(Cloud);
        Do("MenuManager.RetryInternetConnection", "wait 3");
        Assert.False(Shown("_networkIssue"));
        Assert.True(Shown("_findingOpponent"));
        Assert.Equal("200", Save()[0]);
    }

    [Fact]
    public void FailedResultSaveShowsTheUpdateIssueUntilRetried()
    {
        ReturningUser(offline: false);
        Do("MenuManager.PlayGame");
        UntilBidding();
        // The folder is removed only after the bid slider is up, so the fee save has already gone
        // through and only the result save fails. The 2 victories and 3 defeats plus the one
        // retried result give the sum of 6.
        Directory.Delete(Cloud, true);
        PlayToResult(() => Shown("_updateIssue"));
        Assert.False(Shown("_playButton"));

        Directory.CreateDirectory(Cloud);
        Do("MenuManager.RetryStatsUpdate", "wait 2");
        Assert.False(Shown("_updateIssue"));
        Assert.True(Shown("_playButton"));
        Assert.Equal(6, int.Parse(Save()[1]) + int.Parse(Save()[2]));
    }

    [Fact]
    public void SecondPlayTapWithinASecondDoesNothing()
    {
        ReturningUser(offline: true);
        // The second tap, 0.5 seconds after the first, is ignored. Gold drops by only one fee of
        // 100, and the chip count is logged once.
        Do("MenuManager.PlayGame", "wait 0.5", "MenuManager.PlayGame");

        Assert.Equal("200", Pref("PlayerGold"));
        Assert.Single(Screen.ToString().Split('\n'), l => l.Contains("Analytics NoOfChips"));
    }
}
