using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the scene that Player/Scene.cs builds, as the Player does: frames, clicks and touches.
/// </summary>
public static class Play
{
    /// <summary>Builds the scene on the given save (prefs set before the start) and waits out the launch.</summary>
    public static void Launch(params (string key, object value)[] save)
    {
        Engine.Clear();
        PlayerPrefs.FilePath = null;
        PlayerPrefs.DeleteAll();
        foreach ((string key, object value) in save)
            if (value is int i) PlayerPrefs.SetInt(key, i); else PlayerPrefs.SetString(key, (string)value);
        GameDataScript.GjHint = GameDataScript.MxjHint = GameDataScript.NzjHint = false;
        Random.InitState(7);
        Umeng.Analytics.Events.Clear();
        Scene.Build();
        Wait(0.5f);
    }

    /// <summary>Launches and starts a game past the opening story (Story 1), at the given task.</summary>
    public static void Start(int taskId = 2, params (string key, object value)[] save)
    {
        Launch(save.Concat(new (string, object)[] { ("Story", 1), ("TaskId", taskId) }).ToArray());
        Click("BeginLoadClick");
        Wait(1);
    }

    /// <summary>A new run on the same save: the scene is built again and the game continued.</summary>
    public static void Restart()
    {
        Engine.Clear();
        Scene.Build();
        Wait(0.5f);
        Click("BeginLoadClick");
        Wait(1);
    }

    public static void Wait(float seconds) { Engine.Run(seconds); }

    public static void Click(string name, int n = 1)
    {
        GameObject go = Program.Clickables().Where(g => g.name == name).Skip(n - 1).FirstOrDefault();
        Assert.True(go != null, "nothing to click named " + name);
        Engine.Click(go);
        Engine.Step();
    }

    public static void Touch(float seconds, params string[] buttons) { Program.Touch(buttons, seconds); }

    public static string Screen { get { return Program.Show(); } }

    /// <summary>Asserts that the screen (what `show` prints) holds the text.</summary>
    public static void Sees(string text) { string s = Screen; Assert.True(s.Contains(text), "missing \"" + text + "\" on the screen:\n" + s); }

    /// <summary>Runs frames until the screen holds the text, for at most the given seconds.</summary>
    public static void WaitToSee(string text, float seconds)
    {
        for (float t = 0; t < seconds && !Screen.Contains(text); t += Engine.FrameTime) Engine.Step();
        Sees(text);
    }

    public static void DoesNotSee(string text) { string s = Screen; Assert.False(s.Contains(text), "unexpected \"" + text + "\" on the screen:\n" + s); }

    public static HeroScript Hero { get { return HeroScript.instance; } }

    /// <summary>A save entry that marks the hurt, no-oxygen and death guides as already seen.</summary>
    public static readonly (string, object) NoGuides = ("FristGetProps", "4;5;6;");

    public static (int x, int y) HeroCell { get { return CellOf(Hero); } }

    /// <summary>The map cell an object stands on.</summary>
    public static (int x, int y) CellOf(Component c)
    {
        Vector3 p = c.transform.localPosition;
        return (BattleMap.PositionToCoordinateX(p.x), BattleMap.PositionToCoordinateY(p.y));
    }

    /// <summary>Puts the hero on a cell, as if he had walked there, and lets the map window follow.</summary>
    public static void PutHero(int x, int y)
    {
        Hero.transform.localPosition = BattleMap.SetPosition(x, y);
        Camera.main.transform.localPosition = BattleMap.SetPosition(x, y);
        Wait(0.2f);
    }

    /// <summary>The first object in the scene with a T on it.</summary>
    public static T Find<T>() where T : Component
    {
        return Engine.SceneObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public static void NoErrors() { Assert.Empty(Engine.Errors.Select(e => e.ToString())); }
}
