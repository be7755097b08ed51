// The host's part that Unity's scene and event system play in the game: builds the objects the
// scripts look up and fill their fields with, runs the game clock, and delivers taps typed on
// standard input to the buttons that are shown.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class GameScene
{
    /// <summary>Each handler and the object the player taps to reach it ({0} is the tap's number).</summary>
    private static readonly Dictionary<string, string> Buttons = new Dictionary<string, string>
    {
        ["MenuManager.PlayGame"] = "_playButton",
        ["MenuManager.SelectHat"] = "_hatOptions[{0}]",
        ["MenuManager.RefuseToWatchAd"] = "_adOffer",
        ["MenuManager.AnythingForFreeChips"] = "_adOffer",
        ["MenuManager.RetryLogin"] = "_loginIssue",
        ["MenuManager.RetryInternetConnection"] = "_networkIssue",
        ["MenuManager.RetryStatsUpdate"] = "_updateIssue",
        ["MenuManager.RetryAdRewardsUpdate"] = "_adRewardIssue",
        ["MenuManager.RetryChooseHatForLife"] = "_chooseHatIssue",
        ["MenuManager.ShowLeaderBoards"] = "_leaderboard",
        ["MenuManager.TrackRedundantBetClick"] = "_betBoard",
        ["MenuManager.TrackRedundantMoveClicked"] = "_moveBoard",
        ["GameManager.TutorialNext"] = "_tutorials",
        ["GameManager.MovePlayer"] = "_boardButtons[{0}]",
        ["SliderScript.Increment"] = "_betSlider",
        ["SliderScript.Decrement"] = "_betSlider",
        ["SliderScript.DragBegin"] = "_betSlider",
        ["SliderScript.Drag"] = "_betSlider",
        ["SliderScript.DragEnd"] = "_betSlider",
    };

    public readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();
    public readonly MenuManager Menu;
    public readonly MenuManagerUtil MenuUtil;
    public readonly GameManager Game;
    public readonly GameManagerUtil GameUtil;
    public readonly SoundManager Sound;
    public readonly SliderScript Slider;

    public GameScene(bool offline, bool debug, bool reset)
    {
        Engine.Reset();
        // The scene is laid out before the screen is on, so hiding its panels prints nothing.
        TextWriter screen = Engine.Output;
        Engine.Output = TextWriter.Null;
        var managers = new GameObject("Managers");
        GameObject gameManager = Child("GameManager", managers);
        Game = gameManager.AddComponent<GameManager>();
        GameUtil = gameManager.AddComponent<GameManagerUtil>();
        gameManager.AddComponent<MoveBot>();
        GameObject menuManager = Child("MenuManager", managers);
        Menu = menuManager.AddComponent<MenuManager>();
        MenuUtil = menuManager.AddComponent<MenuManagerUtil>();
        var analytics = Child("AnalyticsManager", managers).AddComponent<AnalyticsManager>();
        Sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        Slider = Get("_betSlider", typeof(SliderScript)) as SliderScript;
        var slider = Get("_betSlider", typeof(Slider)) as Slider;
        slider.onValueChanged = value => Slider.ReflectBetChange();

        var scripts = new Dictionary<Type, object>
        {
            [typeof(SoundManager)] = Sound, [typeof(MenuManagerUtil)] = MenuUtil, [typeof(AnalyticsManager)] = analytics,
            [typeof(SliderScript)] = Slider, [typeof(Slider)] = slider,
        };
        foreach (object script in new object[] { Sound, Slider, GameUtil, MenuUtil })
        {
            foreach (FieldInfo field in script.GetType().GetFields().Where(f => !f.FieldType.IsValueType))
            {
                field.SetValue(script, scripts.TryGetValue(field.FieldType, out object known) ? known : Make(field.Name, field.FieldType));
            }
        }
        MenuUtil._offlineMode = offline;
        MenuUtil._debugMode = debug;
        MenuUtil._reset = reset;
        Engine.Output = screen;
    }

    private static GameObject Child(string name, GameObject parent)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>An array of objects named "field[i]": 36 stacks, 6 bullets, 4 hats, else the 9 spots of the board.</summary>
    private object Make(string name, Type type)
    {
        if (!type.IsArray)
        {
            return Get(name, type);
        }
        int size = name.EndsWith("Stash") ? 36 : name == "_gunBullets" ? 6 : name.Contains("Hat") ? 4 : 9;
        var array = Array.CreateInstance(type.GetElementType(), size);
        for (int i = 0; i < size; i++)
        {
            array.SetValue(Get($"{name}[{i}]", type.GetElementType()), i);
        }
        return array;
    }

    /// <summary>The object named after a field, made hidden the first time (sounds stay on), with the component that the field's type needs.</summary>
    private object Get(string name, Type type)
    {
        if (!Objects.TryGetValue(name, out GameObject gameObject))
        {
            gameObject = Objects[name] = new GameObject(name);
            if (type != typeof(AudioSource))
            {
                gameObject.SetActive(false);
            }
        }
        if (type == typeof(GameObject))
        {
            return gameObject;
        }
        var getter = typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(type);
        return getter.Invoke(gameObject, null) ?? typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(gameObject, null);
    }

    /// <summary>Carries out one typed line: "wait SECONDS", "slide N" or a tap "Class.Method [N]".</summary>
    public void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        if (words.Length == 2 && words[0] == "wait" && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
        {
            Engine.Run(seconds);
        }
        else if (words.Length == 2 && words[0] == "slide" && int.TryParse(words[1], out int bet))
        {
            if (Shown("_betSlider", line))
            {
                Engine.Guard(() =>
                {
                    Slider.DragBegin();
                    Slider._slider.value = bet;
                    Slider.Drag();
                    Slider.DragEnd();
                });
            }
        }
        else if (Buttons.TryGetValue(words[0], out string button) && Tap(words, out object target, out MethodInfo handler, out object[] args))
        {
            if (Shown(string.Format(button, args), line))
            {
                Engine.Guard(() => handler.Invoke(target, args));
            }
        }
        else
        {
            Engine.Print($"Unknown line: {line}");
        }
    }

    /// <summary>The script and handler that a tap names, with its number when the handler takes one.</summary>
    private bool Tap(string[] words, out object target, out MethodInfo handler, out object[] args)
    {
        string[] names = words[0].Split('.');
        target = names[0] == "MenuManager" ? Menu : names[0] == "GameManager" ? Game : Slider;
        handler = target.GetType().GetMethod(names[1]);
        args = words.Skip(1).Select(w => int.TryParse(w, out int n) ? (object)n : w).ToArray();
        return handler.GetParameters().Length == args.Length && args.All(a => a is int);
    }

    /// <summary>As Unity's event system does, a tap reaches only a button that is shown.</summary>
    private bool Shown(string button, string line)
    {
        bool shown = Objects.TryGetValue(button, out GameObject gameObject) && gameObject.activeInHierarchy;
        if (!shown)
        {
            Engine.Print($"{button} is not shown: {line} does nothing");
        }
        return shown;
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        var scene = new GameScene(args.Contains("--offline"), args.Contains("--debug"), args.Contains("--reset"));
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            scene.Do(line.Trim());
        }
    }
}
