/*
 * Checks the main menu's side paths: the free-chips offer for a user with too little gold, the
 * retry after its reward save fails, the leaderboard, the order of the logged analytics events,
 * and the text of the match-pattern log.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void FreeChipsOfferCanBeRefusedOrWatched()
    {
        // With 50 gold, play shows the offer instead of starting a match. Refusing leaves the gold
        // as it is; watching the ad adds 200, so 250 shows in both the text and PlayerPrefs.
        ReturningUser(offline: true, gold: 50);
        Do("MenuManager.PlayGame");
        Assert.True(Shown("_adOffer"));
        Do("MenuManager.RefuseToWatchAd", "wait 1.1");
        Assert.False(Shown("_adOffer"));
        Assert.Equal("50", Pref("PlayerGold"));

        Do("MenuManager.PlayGame", "MenuManager.AnythingForFreeChips");
        Assert.False(Shown("_adOffer"));
        Assert.Equal("250", Text("_playerGoldText"));
        Assert.Equal("250", Pref("PlayerGold"));
    }

    [Fact]
    public void FailedAdRewardSaveIsRetried()
    {
        ReturningUser(offline: false, gold: 50);
        Directory.Delete(Cloud, true);
        Do("MenuManager.PlayGame", "MenuManager.AnythingForFreeChips");
        Assert.True(Shown("_adRewardIssue"));
        Assert.False(Shown("_playVS"));

        Directory.CreateDirectory(Cloud);
        Do("MenuManager.RetryAdRewardsUpdate", "wait 1.1");
        Assert.False(Shown("_adRewardIssue"));
        Assert.True(Shown("_playVS"));
        Assert.Equal("250", Save()[0]);
    }

    [Fact]
    public void LeaderboardShowsTheChipsWhenSignedInElseTheNetworkIssue()
    {
        // The second ReturningUser call rewrites both stores and starts a new offline scene. There
        // the leaderboard cannot be shown, so the network issue appears.
        ReturningUser(offline: false, gold: 420);
        Do("MenuManager.ShowLeaderBoards");
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: 420", Screen.ToString());
        Assert.False(Shown("_networkIssue"));

        ReturningUser(offline: true, gold: 420);
        Do("MenuManager.ShowLeaderBoards");
        Assert.True(Shown("_networkIssue"));
    }

    [Fact]
    public void ScreensAndRedundantClicksAreLogged()
    {
        ReturningUser(offline: true, gold: 300);
        Do("MenuManager.PlayGame");
        PlayToResult(() => Shown("_betBoard"));
        Do("MenuManager.TrackRedundantBetClick");
        PlayToResult(() => Shown("_moveBoard"), bid: 100);
        Do("MenuManager.TrackRedundantMoveClicked");

        string screen = Screen.ToString();
        // Each event is searched for from where the previous one was found, so the test also fails
        // when events are logged out of order. MatchNumber=6 is 2 victories plus 3 defeats plus
        // this match.
        int at = 0;
        foreach (string analytics in new[] { "ScreenLog: Welcome=1", "ScreenLog: MainMenu=1", "NoOfChips: NoOfChips=300", "MatchNumber: MatchNumber=6",
            "ScreenLog: FindingOpponent=1", "ScreenLog: GameScreen=1", "BetButtonClicked: BetButtonClicked=1", "MoveButtonClicked: MoveButtonClicked=1" })
        {
            at = screen.IndexOf("Analytics " + analytics, at);
            Assert.True(at >= 0, analytics);
        }
    }

    [Fact]
    public void MatchPatternListsEachValueWithAComma()
    {
        Start(offline: true);
        // Each list item is followed by a comma. An empty list prints nothing, bot bids 3 and 5
        // print "3,5,", and a move of -1 prints "-1,".
        Scene.GameUtil._analyticsManager.LogMatchPattern(new List<int> { 3, 5 }, new List<int>(), new List<int> { -1 }, 4, 1, 2);

        Assert.Contains("Analytics MatchPattern: MatchNo=4, Victories=1, Defeats=2, BotBets=3,5,, UserBets=, Moves=-1,", Screen.ToString());
    }
}
