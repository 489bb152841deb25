using System;
using GameJolt.API;
using GameJolt.API.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Engine state is static: no parallel tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine, no save and a guest, with the example's scene builders.</summary>
public abstract class SceneTest
{
    static SceneTest() => SceneManager.sceneLoaded += (scene, _) => Scenes.Build(scene.buildIndex);

    protected SceneTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Trophies.Unlocked.Clear();
        SignIn(null);
    }

    protected static void SignIn(string user)
    {
        Environment.SetEnvironmentVariable("GAMEJOLT_USER", user);
        MonoSingleton<Manager>.Instance.ShowSignIn(null);
    }

    protected static bool Unlocked(string user, int trophy) => Trophies.Unlocked.TryGetValue(user, out var ids) && ids.Contains(trophy);

    /// <summary>Loads the scene, lets the test change what it built, and runs its first frame.</summary>
    protected static void Load(int index, Action built = null)
    {
        SceneManager.LoadScene(index);
        Engine.Frame();
        built?.Invoke();
        Engine.Frame();
    }

    protected static T Cam<T>() => Camera.main.GetComponent<T>();
    protected static GameObject Player => GameObject.Find("Player");
    protected static Player_Manager Manager => Player.GetComponent<Player_Manager>();
    protected static Player_Movement Movement => Player.GetComponent<Player_Movement>();
    protected static Rigidbody2D Body => Player.GetComponent<Rigidbody2D>();
    protected static void Press(string button) { Input.Press(button); Engine.Frame(); }
}
