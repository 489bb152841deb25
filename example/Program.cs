// The start: Unity would load the scripts itself; here the frames are run, keys pressed and contacts sent
// for one short session, through the engine stand-in, printing what happens.
using System;
using System.Linq;
using GameJolt.API;
using GameJolt.API.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

int loads = 0;
SceneManager.sceneLoaded += (scene, _) =>
{
    Scenes.Build(scene.buildIndex);
    loads++;
    Console.WriteLine($"Scene {scene.buildIndex} loaded");
};
SceneManager.LoadScene(0);
Engine.Frame();
Engine.Frame();
var user = MonoSingleton<Manager>.Instance.CurrentUser;
Console.WriteLine(user != null ? $"Signed in as {user.Name}" : "Playing as a guest");

// Title screens: a key once each takes keys.
for (int index = 0; index < 2 && !Engine.quit; index++)
{
    Scenes.RunUntil(() => Camera.main.GetComponent<MenuClick>().canTransition, 5);
    Input.Press("Jump");
    Scenes.RunUntil(() => Scenes.Index == index + 1, 5);
}

// Main menu: whichever of New or Continue it shows.
Engine.Frame();
Console.WriteLine(GameObject.Find("Continue") ? "Menu: Continue" : "Menu: New, the intro plays");
Input.Press("Jump");
Scenes.RunUntil(() => Scenes.Index == 3, 30);

// Level: walk right, eating worms, touching checkpoints and the thorns on the way.
Engine.Frame();
var player = Report();
var targets = new[] { "Worm 0", "Checkpoint 1", "Worm 1", "Thorns" }.Select(GameObject.Find)
    .Where(t => t && t.transform.position.x > player.transform.position.x + 0.5f).ToList();
Input.SetAxis("Horizontal", 1);
foreach (var target in targets)
{
    Scenes.RunUntil(() => player.transform.position.x >= target.transform.position.x - 0.3f, 20);
    if (target.name == "Thorns")
    {
        Scenes.Collide(player, target);
        Console.WriteLine("Touched the thorns");
    }
    else
    {
        Scenes.Trigger(player, target);
        Engine.Frame();
        Console.WriteLine(target.name.StartsWith("Worm") ? $"Ate {target.name}" : $"Reached {target.name}: saved checkpoint {PlayerPrefs.GetInt("Checkpoint")}");
    }
}
Input.SetAxis("Horizontal", 0);
int before = loads;
Scenes.RunUntil(() => loads > before, 10);
Engine.Frame();
Report();

// Pause, choose Menu.
Scenes.RunUntil(() => Camera.main.GetComponent<FadeInOut>().alpha == 0, 5);
Input.Press("Pause");
Scenes.Run(0.1f);
Console.WriteLine(Time.timeScale == 0 ? "Paused" : "Not paused");
Input.SetAxis("Vertical", -1);
Engine.Frame();
Input.SetAxis("Vertical", 0);
Input.Press("Jump");
Console.WriteLine("Chose Menu");
Scenes.RunUntil(() => Scenes.Index == 2, 5);
if (user != null)
    Console.WriteLine($"Trophies of {user.Name}: " + (Trophies.Unlocked.TryGetValue(user.Name, out var ids) ? string.Join(", ", ids.Order()) : "none"));

static GameObject Report()
{
    var player = GameObject.Find("Player");
    Console.WriteLine($"Player at {player.transform.position}; saved checkpoint {PlayerPrefs.GetInt("Checkpoint")}, deaths {PlayerPrefs.GetInt("Deaths")}");
    return player;
}
