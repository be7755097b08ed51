using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh game for each test: its own PlayerPrefs file and cloud folder, the screen kept in
/// Screen, and the scene built by the example's code.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected string Cloud => Path.Combine(Folder, "cloud");
    protected string Prefs => Path.Combine(Folder, "prefs.txt");
    protected readonly StringWriter Screen = new StringWriter();
    protected GameScene Scene;

    protected GameTest()
    {
        Directory.CreateDirectory(Cloud);
        Environment.SetEnvironmentVariable("PLAYGAMES_CLOUD", Cloud);
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Prefs);
        Engine.Output = Screen;
    }

    public void Dispose()
    {
        Directory.Delete(Folder, true);
    }

    /// <summary>Starts the game as a new process would, with no Play Games user signed in yet.</summary>
    protected GameScene Start(bool offline, bool reset = false)
    {
        PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
        Scene = new GameScene(offline, false, reset);
        Engine.Frame();
        return Scene;
    }

    /// <summary>Starts a user with a record and a hat, in PlayerPrefs and in the cloud save.</summary>
    protected void ReturningUser(bool offline, int gold = 300)
    {
        WritePrefs($"PlayerGold={gold} PlayerVictories=2 PlayerDefeats=3 LastLogin={Today} HatSelected=1");
        WriteSave($"{gold}+2+3+{Today}+1+5");
        Start(offline);
        Do("wait 3");
    }

    protected void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Scene.Do(line);
        }
    }

    protected bool Shown(string name) => Scene.Objects[name].activeSelf;

    protected string Text(string name) => Scene.Objects[name].GetComponent<Text>().text;

    protected (string gold, string victories, string defeats) Stats() => (Text("_playerGoldText"), Text("_playerVictoriesText"), Text("_playerDefeatsText"));

    protected (string gold, string victories, string defeats) PrefStats() => (Pref("PlayerGold"), Pref("PlayerVictories"), Pref("PlayerDefeats"));

    /// <summary>The cloud save's fields: gold, victories, defeats, last login, hat, saves.</summary>
    protected string[] Save() => Convert.ToBase64String(File.ReadAllBytes(Path.Combine(Cloud, "ZeroKaata"))).Split('+');

    /// <summary>A returning user's cloud save, laid out as the game writes it.</summary>
    protected void WriteSave(string fields) => File.WriteAllBytes(Path.Combine(Cloud, "ZeroKaata"), Convert.FromBase64String(fields.PadRight((fields.Length + 3) / 4 * 4, '+')));

    protected void WritePrefs(string lines) => File.WriteAllText(Prefs, lines.Replace(' ', '\n'));

    protected string Pref(string key) => File.ReadAllLines(Prefs).Single(l => l.StartsWith(key + "=")).Substring(key.Length + 1);

    protected static string Today => DateTime.Now.ToString("d", System.Globalization.CultureInfo.InvariantCulture);

    protected static T Field<T>(object owner, string name) =>
        (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);

    protected static void SetField(object owner, string name, object value) =>
        owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(owner, value);

    /// <summary>Runs the game until done, bidding and marking the first free spot whenever it may.</summary>
    protected void PlayToResult(Func<bool> done, int bid = 30)
    {
        Do("wait 2");
        for (int second = 0; second < 600 && !done(); second++)
        {
            if (Shown("_betSlider") && Scene.Slider.GetBetValue() == 0)
            {
                Do($"slide {bid}");
            }
            int spot = Enumerable.Range(0, 9).FirstOrDefault(i => Shown($"_boardButtons[{i}]"), -1);
            if (spot >= 0)
            {
                Do($"GameManager.MovePlayer {spot}");
            }
            Do("wait 1");
        }
        Assert.True(done(), "the match came to its end");
    }
}
