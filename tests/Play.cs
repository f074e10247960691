/*
 * Base class for the game tests. Each instance points saved values at a fresh temporary file,
 * restores every public static of Global to its value when the class was first used, and captures
 * engine output for Output to read. Tests then drive the game with typed command lines through
 * Host.Execute, step frames directly with Until, and inspect scene objects and pools through the
 * helpers. Dispose deletes the prefs file and fails the test if the engine recorded any errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Game.SpriteGame;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh run of the start: new saved values, the game's statics as at launch, and
/// the typed commands of the README.
/// </summary>
public abstract class Play : IDisposable
{
    /// <summary>
    /// This is filled once, when the class is first used, so it holds the values from before any
    /// test changed them.
    /// </summary>
    private static readonly Dictionary<FieldInfo, object> atLaunch =
        typeof(Global).GetFields(BindingFlags.Static | BindingFlags.Public).ToDictionary(f => f, f => f.GetValue(null));
    private readonly StringWriter output = new StringWriter();

    protected Play()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "lane-defence-" + Guid.NewGuid() + ".txt");
        // Arrays are cloned so that a test writing into one does not alter the snapshot that the
        // next test restores.
        foreach (var (field, value) in atLaunch) field.SetValue(null, value is Array array ? array.Clone() : value);
        AdRequest.NoFill = false;
        Engine.Output = output;
        Engine.Errors.Clear();
    }

    public void Dispose()
    {
        File.Delete(PlayerPrefs.FilePath);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Saved values first, then the game from Splash to Home.</summary>
    protected void Launch(params (string key, int value)[] prefs)
    {
        // When any prefs are given, isFirst is also set to 1. With none, nothing is written and
        // the file stays absent.
        foreach (var (key, value) in prefs.Length > 0 ? prefs.Append(("isFirst", 1)) : prefs) PlayerPrefs.SetInt(key, value);
        Host.Start();
        Do("wait 1");
    }

    protected void Do(string commands)
    {
        foreach (string line in commands.Split('\n')) Host.Execute(line);
    }

    /// <summary>Frames until the condition holds, for at most the given seconds.</summary>
    protected static void Until(Func<bool> condition, float seconds)
    {
        // The loop counts 60 frames a second, so seconds 2 allows at most 120 steps. The final
        // assert fails the test if the condition never held.
        for (int i = 0; i < seconds * 60 && !condition(); i++) Engine.Step();
        Assert.True(condition());
    }

    protected string Output { get { return output.ToString(); } }

    protected static int Pref(string key) { return PlayerPrefs.GetInt(key); }

    protected static T Script<T>() where T : MonoBehaviour { return (T)Engine.Script(typeof(T).Name); }

    protected static string Label(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    protected static Image Picture(string name) { return GameObject.Find(name).GetComponent<Image>(); }

    protected static List<GameObject> Active(ObjectPooler pool) { return pool.PooledObjects.Where(o => o.activeSelf).ToList(); }

    protected static List<Enemy> Enemies { get { return Active(ObjectPoolerManager.Instance.EnemyPooler).Select(o => o.GetComponent<Enemy>()).ToList(); } }

    protected static List<Tower> Towers { get { return Active(ObjectPoolerManager.Instance.TowerPooler).Select(o => o.GetComponent<Tower>()).ToList(); } }

    protected static Tower TowerOn(int step, int column)
    {
        return GameObject.Find("Tile" + step + "-" + column).GetComponent<Tile>().mTower.GetComponent<Tower>();
    }

    protected static List<string> Sounds { get { return Active(ObjectPoolerManager.Instance.AudioPooler).Select(o => o.name).ToList(); } }

    /// <summary>Campaign level at MaxLevel below 10: the fixed set, play after 3 s.</summary>
    protected void Campaign(int maxLevel = 1)
    {
        Launch(("MaxLevel", maxLevel), (kw.coin, 100), (kw.endlessLevel, 1));
        Do("click Home.clickPlay\nwait 1");
        // If the play click led to the NewTower scene, that scene's own play button is pressed to
        // go on to the level.
        if (Engine.SceneName == "NewTower") Do("click InitNewTower.clickPlay\nwait 0.1");
        Do("wait 3");
    }

    /// <summary>The world y of a lane's tiles.</summary>
    protected static float Lane(int step) { return Global.posY[step] + 1; }

    /// <summary>The world x of a tile column.</summary>
    protected static float Column(int column) { return -5.2f + 1.3f * column; }

    protected static Enemy Walker(int state, int step, float x)
    {
        Enemy enemy = Game.Screen.InitNewTower.initEnemy(state, step).GetComponent<Enemy>();
        enemy.transform.position = new Vector3(x, Lane(step));
        return enemy;
    }

    protected void Build(int slot, int step, int column)
    {
        // Clicks the slot's build button, then drags from (0, -4.5) to the centre of the tile at
        // that lane and column.
        Do("click InitCanvas.clickGenerateTower " + slot + "\ndrag 0 -4.5 " + Column(column) + " " + Lane(step));
    }
}
