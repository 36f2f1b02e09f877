// One short test a job of ../shared/jobs.md, through play/'s scenes and the real scripts, then the
// rules they rest on. They share the engine's static state, so they run one at a time.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        GameManager.Instance.character = 1;
        GameManager.Instance.sound = 1;
        GameManager.Instance.vibration = 1;
        Gameplay.score = 0;
        UnityEngine.Random.InitState(1);
        Console.SetOut(output);
    }

    static void Do(params string[] commands) => Array.ForEach(commands, Play.Run);

    static GameObject Find(string name) => GameObject.Find(name);

    static void StartRound()
    {
        Play.Start();
        Do("wait 2.5", "click play");
    }

    /// <summary>Runs frames until the condition holds, for at most the given seconds.</summary>
    static void Until(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds / Time.deltaTime && !condition(); i++) Engine.Frame();
    }

    static GameObject WaitFor(string name)
    {
        Until(() => Find(name) != null, 10);
        return Find(name);
    }

    static void DragTo(float x) =>
        Do("drag " + Camera.main.WorldToScreenPoint(new Vector3(x, 0, 0)).x.ToString(CultureInfo.InvariantCulture));

    [Fact]
    public void BombsFallAtTheirSpeedStopWhilePausedAndGoAfterThreeSeconds()
    {
        StartRound();
        var bomb = WaitFor("blackbomb(Clone)");
        DragTo(bomb.transform.position.x > 0 ? -3 : 3);
        var y = bomb.transform.position.y;
        Do("wait 0.5");
        Assert.Equal(y - 6 * 26 * Time.deltaTime, bomb.transform.position.y, 3);
        y = bomb.transform.position.y;
        Do("click pause", "wait 1");
        Assert.Equal(y, bomb.transform.position.y);
        Do("wait 2");
        Assert.DoesNotContain(bomb, Engine.Objects);
    }
}
