/*
 * Loads the example's scenes for the tests and feeds them the same commands the start reads from
 * input. Parallel tests are off because every test shares the engine's static state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the example's scenes and plays them as the start does.
static class Play
{
    public static void Load(int scene)
    {
        // Input, the quit flag and the random seed are reset so every test starts alike.
        Input.MouseHeld = false;
        Input.HeldKeys.Clear();
        Engine.QuitRequested = false;
        UnityEngine.Random.InitState(1);
        Scenes.Register();
        SceneManager.LoadScene(scene);
    }

    public static GameObject Named(string name) => Engine.Objects.First(o => o.name == name);

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    public static GameController ToCritique()
    {
        Load(1);
        // 57.3 s lands just after the critique begins, which the statue test sees between 56.2 and
        // 57.2 s.
        Run("wait 57.3");
        return Find<GameController>();
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
    }
}
