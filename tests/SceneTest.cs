/*
 * Gives each test a newly built scene. The constructor points persistent data at a fresh temporary
 * folder and calls Load, which resets Pattern's static fields and the random seed before building
 * the scene and stepping one frame. Run, Get, AutoPatternRows and Logged are shared helpers.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a new scene, as example/ builds it, after its first frame.
public abstract class SceneTest
{
    protected const float Frame = 1f / 60f;
    /// <summary>
    /// A new GUID folder for each test instance keeps save files from one test out of another.
    /// </summary>
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "GameTests", Guid.NewGuid().ToString("N"));

    protected SceneTest()
    {
        Engine.SetPersistentDataPath(DataPath);
        Load();
    }

    protected void Load()
    {
        UnityEngine.Random.InitState(7);
        // These static fields outlive a scene rebuild, so they are reset before every build.
        Pattern.lastCurveEnd = Vector3.zero;
        Pattern.spawnState = true;
        Pattern.sameState = 0;
        Scene.Build();
        Engine.Step(Frame);
    }

    protected static void Run(float seconds)
    {
        // The time is rounded to whole frames: 0.05 s gives 3 steps, and 0.1 s gives 6.
        for (int i = (int)Math.Round(seconds / Frame); i > 0; i--) Engine.Step(Frame);
    }

    protected static T Get<T>(string name)
    {
        // Inactive objects are included, but active ones sort first, so an active object wins over
        // an inactive one of the same name. First throws if no object has that name.
        return Resources.FindObjectsOfTypeAll<GameObject>().OrderBy(g => !g.activeInHierarchy).First(g => g.name == name).GetComponent<T>();
    }

    // The patterns that AutoPattern spawned, in order, and the spawned pattern that holds them.
    protected static Transform[] AutoPatternRows(out Pattern spawned)
    {
        // Single throws unless exactly one spawned auto pattern exists.
        Pattern auto = UnityEngine.Object.FindObjectsOfType<Pattern>().Single(p => p.name.StartsWith("(Clone) Auto Pattern"));
        spawned = auto;
        return auto.GetComponentsInChildren<Transform>().Where(t => t.parent == auto.transform && t.gameObject != auto.trigger).ToArray();
    }

    protected static bool Logged(string text)
    {
        // This matches a substring of any line logged so far in the test.
        return Engine.Log.Exists(line => line.Contains(text));
    }
}
