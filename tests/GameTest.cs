// Helpers for the tests: the example's start and commands, on a fresh PlayerPrefs file each test.
// The engine is one for the process, so the tests run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected GameTest()
    {
        PlayerPrefs.Path = Path.GetTempFileName();
        UnityEngine.Random.InitState(7);
    }

    // Every test has the same screen, taller than 9:16: the scripts read it once.
    protected static void Start(params string[] options) => Program.Start(options.Concat(new[] { "--screen", "1080x2340" }).ToArray());

    protected static void Do(params string[] commands)
    {
        foreach (var command in commands) { Program.Command(command); }
    }

    protected static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);

    protected static string Sprite(string name) => Find(name).GetComponent<Image>().sprite.name;

    // A digit row as it reads, its highest child first.
    protected static string Row(string name)
    {
        var row = Find(name).transform;
        return string.Concat(Enumerable.Range(0, row.childCount).Select(i => row.GetChild(i).gameObject).Where(g => g.activeSelf)
            .Select(g => g.GetComponent<Image>().sprite.name).Reverse());
    }

    protected static void LoadStage(int level)
    {
        CtrlGame.StageLevel = level;
        CtrlGame.TimeInGame = Time.time;
        Engine.Load("Stage" + level);
    }

    // Plays as a player would: a flick toward the nearest carrot every few frames.
    protected static void PlayUntil(Func<bool> done)
    {
        for (int i = 0; i < 3000 && !done(); i++)
        {
            var rabbit = Find("Rabbit");
            var carrot = rabbit == null || CtrlGame.SceneNumber != 1 ? null : Engine.Live().Where(g => g.CompareTag("ItemCarrot") && g.layer == 10)
                .OrderBy(g => (g.transform.position - rabbit.transform.position).magnitude).FirstOrDefault();
            if (carrot == null) { Do("wait 0.3"); continue; }
            var d = carrot.transform.position - rabbit.transform.position;
            Do($"flick {d.x * 300 / d.magnitude} {d.y * 300 / d.magnitude}", "wait 0.2");
        }
        Assert.True(done());
    }
}
