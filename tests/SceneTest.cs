// Each test runs the scripts on its own objects in the engine stand-in's frame loop, one test at a time.
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Engine state and the GameController statics outlive a test, so every test starts from a reset.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Reset();
        // These flags are static and would otherwise carry a finished game into the next test.
        GameController.isVictory = GameController.isDefeat = GameController.StopGame = false;
    }

    protected static GameObject Make(string name, params Type[] components) => Level.Make(name, null, components);
    protected static GameObject Make(string name, Vector3 position, params Type[] components) => Level.Make(name, null, position, components);
    protected static GameObject Prefab(string name, params Type[] components) => Engine.Prefab(Make(name, components));
    protected static void Click(GameObject button) => button.GetComponent<Button>().onClick.Invoke();
    protected static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    /// <summary>
    /// Presses at the screen point of a world position for exactly one frame.
    /// </summary>
    protected static void Tap(Vector3 world)
    {
        Input.mousePosition = Level.ScreenPoint(world);
        Input.mouseButton = true;
        Engine.Frame();
        Input.mouseButton = false;
    }

    // A level started and its ball thrown.
    protected static Level Play()
    {
        // The first frame lets the scripts start before Play is clicked. The half second lets the
        // ball get under way.
        var level = new Level();
        Engine.Frame();
        Click(level.PlayButton);
        Engine.Run(0.5f);
        return level;
    }
}
