/*
 * Starts the game again and again against the same PlayerPrefs file and cloud folder. It checks
 * what a new or returning user sees once three seconds have passed, both offline and online. The
 * tests cover the hat menu, daily chips, saved stats and hat read back on the next start, the date
 * kept in the save, reset, and retries after a failed sign-in or hat save.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void OfflineNewUserGetsTheHatMenu()
    {
        // A new offline user starts with 500 gold and no record and sees all four hat options.
        // There is no play button until a hat is chosen.
        Start(offline: true);
        Do("wait 3");

        Assert.True(Shown("_base"));
        Assert.True(Shown("_chooseHat"));
        Assert.All(Enumerable.Range(0, 4), i => Assert.True(Shown($"_hatOptions[{i}]")));
        Assert.Equal(("500", "0", "0"), PrefStats());
        Assert.False(Shown("_playButton"));
    }

    [Fact]
    public void OfflineReturningUserWalksInWithDailyChipsOnceADay()
    {
        // LastLogin is a past date, so this start adds 200 daily chips (150 to 350) and sets
        // LastLogin to today; the second start on the same day adds none. HatSelected=2 shows
        // _playerHats[1], so stored hats count from 1.
        WritePrefs("PlayerGold=150 PlayerVictories=2 PlayerDefeats=3 LastLogin=01/01/2000 HatSelected=2");
        Start(offline: true);
        Do("wait 3");

        Assert.Equal(("350", "2", "3"), Stats());
        Assert.True(Shown("_playerHats[1]"));
        Assert.True(Shown("_playVS"));
        Assert.False(Shown("_chooseHat"));

        Start(offline: true);
        Do("wait 3");
        Assert.Equal("350", Text("_playerGoldText"));
        Assert.Equal(Today, Pref("LastLogin"));
    }

    [Fact]
    public void OnlineNewUserIsSavedThenReadBack()
    {
        Start(offline: false);
        Do("wait 3");

        Assert.True(Shown("_chooseHat"));
        // The first online start writes a new user's save, with 500 gold, no record, today's date
        // and hat 0. The rewritten save with hat 4 is read back on the next start as
        // _playerHats[3].
        Assert.Equal(new[] { "500", "0", "0", Today, "0" }, Save().Take(5));

        WriteSave($"300+4+5+{Today}+4+9");
        Start(offline: false);
        Do("wait 3");
        Assert.Equal(("300", "4", "5"), Stats());
        Assert.True(Shown("_playerHats[3]"));
        Assert.False(Shown("_chooseHat"));
    }

    [Fact]
    public void OnlineSaveHoldsTheDateWhateverTheDeviceDateFormat()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // With the current culture set to a day.month.year pattern, the save must still hold the
        // date in the invariant form that Today uses. The finally block puts the culture back for
        // the tests that follow.
        CultureInfo dotted = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        dotted.DateTimeFormat.ShortDatePattern = "dd.MM.yyyy";
        CultureInfo.CurrentCulture = dotted;
        try
        {
            Start(offline: false);
            Do("wait 3");
            Assert.True(Shown("_chooseHat"));
            Assert.Equal(Today, Save()[3]);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void UserWhoLeftOnTheHatMenuGetsItAgain(bool offline)
    {
        // The first start leaves the user on the hat menu without a choice. The second start must
        // show the menu again without an exception, and a choice then leads to the tutorial
        // button.
        Start(offline);
        Do("wait 3");
        Start(offline);
        Do("wait 3");
        Assert.True(Shown("_chooseHat"));
        Assert.DoesNotContain("Exception", Screen.ToString());

        Do("MenuManager.SelectHat 1", "wait 5");
        Assert.True(Shown("_playerHats[1]"));
        Assert.True(Shown("_playTut"));
    }

    [Fact]
    public void ChosenHatIsKeptForLife()
    {
        Start(offline: false);
        // Choosing hat 2 logs it as Selected, hides the other three, stores 3 in the save and
        // leaves the stats at 500/0/0. The later offline start uses PlayerPrefs, where hat 0 is
        // stored as 1.
        Do("wait 3", "MenuManager.SelectHat 2");

        Assert.Contains("_hatOptions[2]: Selected", Screen.ToString());
        Do("wait 5");
        Assert.Equal(3, Enumerable.Range(0, 4).Count(i => Screen.ToString().Contains($"_hatOptions[{i}]: Hide")));
        Assert.All(Enumerable.Range(0, 4), i => Assert.False(Shown($"_hatOptions[{i}]")));
        Assert.Equal("3", Save()[4]);
        Assert.True(Shown("_playerHats[2]"));
        Assert.Equal(("500", "0", "0"), Stats());

        Start(offline: true);
        Do("wait 3", "MenuManager.SelectHat 0", "wait 5");
        Assert.Equal("1", Pref("HatSelected"));
        Assert.True(Shown("_playerHats[0]"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void StatsWrittenByOneStartAreReadByTheNext(bool offline)
    {
        Start(offline);
        Do("wait 3", "MenuManager.SelectHat 3", "wait 5");
        Start(offline);
        Do("wait 3");

        Assert.Equal(("500", "0", "0"), Stats());
        Assert.True(Shown("_playerHats[3]"));
        Assert.True(Shown("_playButton"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ResetStartsANewUser(bool offline)
    {
        // With reset, the stored record is dropped and the user is handled as new: the hat menu
        // shows, and gold in whichever store is in use goes back to 500.
        WritePrefs($"PlayerGold=90 PlayerVictories=7 PlayerDefeats=8 LastLogin={Today} HatSelected=2");
        WriteSave($"90+7+8+{Today}+2+3");
        Start(offline, reset: true);
        Do("wait 3");

        Assert.True(Shown("_chooseHat"));
        Assert.False(Shown("_playVS"));
        Assert.DoesNotContain("Exception", Screen.ToString());
        Assert.Equal("500", offline ? Pref("PlayerGold") : Save()[0]);
    }

    [Fact]
    public void FailedSignInShowsTheLoginIssueUntilRetried()
    {
        // With no cloud folder the sign-in fails. Once the folder exists, RetryLogin signs in and
        // goes on to the hat menu.
        Directory.Delete(Cloud);
        Start(offline: false);
        Do("wait 3");
        Assert.True(Shown("_loginIssue"));

        Directory.CreateDirectory(Cloud);
        Do("MenuManager.RetryLogin", "wait 3");
        Assert.False(Shown("_loginIssue"));
        Assert.True(Shown("_chooseHat"));
    }

    [Fact]
    public void FailedHatSaveIsRetried()
    {
        Start(offline: false);
        Do("wait 3");
        // The folder is removed after sign-in, so only the hat save fails. The retry then stores 2
        // for hat 1.
        Directory.Delete(Cloud, true);
        Do("MenuManager.SelectHat 1", "wait 3");
        Assert.True(Shown("_chooseHatIssue"));
        Assert.False(Shown("_playButton"));

        Directory.CreateDirectory(Cloud);
        Do("MenuManager.RetryChooseHatForLife", "wait 5");
        Assert.False(Shown("_chooseHatIssue"));
        Assert.Equal("2", Save()[4]);
        Assert.True(Shown("_playerHats[1]"));
    }
}
