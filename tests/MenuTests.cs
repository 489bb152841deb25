/*
 * Covers the front-end scenes 0 to 2: title screens waiting for input, the main menu's New and
 * Continue choices, the hatching intro, and FadeInOut's fading and scene switching. Tests press
 * buttons and advance time, then check scene indices, UI image alphas, audio volume and Animator
 * parameters. The time windows in the asserts pin down when each transition is expected to happen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void TitleScreensTakeAKeyAfterSignIn()
    {
        Load(0);
        // The title accepts input after 1.2 s; after two Jump presses canTransition is false.
        Scenes.Run(1.2f);
        Assert.True(Cam<MenuClick>().canTransition);
        Press("Jump");
        Press("Jump");
        Assert.False(Cam<MenuClick>().canTransition);
        // The scene switch falls between 2.1 and 2.3 s after the press.
        Scenes.Run(2.1f);
        Assert.Equal(0, Scenes.Index);
        Scenes.Run(0.2f);
        Assert.Equal(1, Scenes.Index);

        // Scene 1 takes a single Jump after one frame and moves on to scene 2 within 2.5 s.
        Engine.Frame();
        Press("Jump");
        Assert.True(Scenes.RunUntil(() => Scenes.Index == 2, 2.5f));
    }

    [Fact]
    public void NewGameFadesTheMenuAndStartsTheIntro()
    {
        Load(2);
        // With no save data only New is shown.
        Assert.True(GameObject.Find("New") && !GameObject.Find("Continue"));
        var music = Cam<AudioSource>();
        Press("Jump");
        Scenes.Run(1.5f);
        Assert.True(GameObject.Find("Title").GetComponent<Image>().color.a < 0.01f);
        Assert.True(GameObject.Find("New").GetComponent<Image>().color.a < 0.01f);
        Assert.True(music.volume > 0 && music.clip != null);
        // The music clip is cleared within 2.5 s, the volume ends at 1 and the first egg starts
        // hatching.
        Assert.True(Scenes.RunUntil(() => music.clip == null, 2.5f));
        Assert.Equal(1, music.volume);
        Assert.True(GameObject.Find("Egg 1").GetComponent<Animator>().GetBool("Hatching"));
    }

    [Theory]
    [InlineData("Checkpoint", 0, true)]
    [InlineData("Deaths", 0, true)]
    [InlineData("Worm_7", 1, true)]
    [InlineData("Animal_3", 1, true)]
    [InlineData("Worm_2", 0, false)]
    public void ContinueShowsForASaveAndEntersTheLevel(string key, int value, bool saved)
    {
        // Checkpoint or Deaths counts as a save even at 0, Worm_7 and Animal_3 count when set to
        // 1, and Worm_2 set to 0 leaves the menu on New.
        PlayerPrefs.SetInt(key, value);
        Load(2);
        Assert.Equal(saved, (bool)GameObject.Find("Continue"));
        Assert.Equal(!saved, (bool)GameObject.Find("New"));
        Press("Jump");
        // Jump enters scene 3 only when Continue is showing.
        Assert.Equal(saved, Scenes.RunUntil(() => Scenes.Index == 3, 2.5f));
    }

    [Fact]
    public void IntroHatchesInTurnThenFadesToTheLevel()
    {
        Load(2);
        Press("Jump");
        var egg = GameObject.Find("Egg 1");
        var playerEgg = GameObject.Find("Player Egg");
        var intro = Cam<Intro>();
        var (sibling, hatchling) = (intro.sibling_1_Bird, intro.player_Bird);
        var stages = new List<int>();
        var order = new List<string>();
        float runStart = 0, xAtRun = 0;
        // Runs up to 18 s at 60 frames per second, stopping early once the scene changes.
        for (int frame = 0; frame < 60 * 18 && Scenes.Index == 2; frame++)
        {
            Engine.Frame();
            // Records each event on the first frame it becomes true, so order holds first
            // occurrences only.
            void Note(string what, bool now) { if (now && !order.Contains(what)) order.Add(what); }
            Note("sibling", sibling.activeSelf);
            Note("egg gone", !egg.activeSelf);
            Note("hatchling", hatchling.activeSelf);
            Note("player egg gone", !playerEgg.activeSelf);
            int stage = hatchling.GetComponent<Animator>().GetInteger("Stage");
            // A stage is added only when it differs from the last one, so the list is the sequence
            // of distinct stages.
            if (stages.Count == 0 || stages[^1] != stage) stages.Add(stage);
            // Marks the time and x where the hatchling first moves right, checked later against a
            // speed of about 2 units per second.
            if (hatchling.GetComponent<Rigidbody2D>().velocity.x > 0 && runStart == 0) (runStart, xAtRun) = (Time.time, hatchling.transform.position.x);
            if (Cam<FadeInOut>() is { isFadingOut: true } fade && !order.Contains("fade"))
            {
                order.Add("fade");
                // The fade-out must start 14.5–15.1 s in.
                Assert.InRange(Time.time, 14.5f, 15.1f);
                Assert.Equal(2 * (Time.time - runStart), hatchling.transform.position.x - xAtRun, 1);
            }
        }
        Assert.Equal(new[] { "sibling", "egg gone", "hatchling", "player egg gone", "fade" }, order);
        Assert.Equal(new[] { 0, 1, 2 }, stages);
        Assert.Equal(3, Scenes.Index);
        // Scene 3 is reached 16.6–17.3 s after the start.
        Assert.InRange(Time.time, 16.6f, 17.3f);
    }

    [Fact]
    public void FadesInAtStartAndOutToTheNextScene()
    {
        Load(1);
        var fade = Cam<FadeInOut>();
        // The fade-in ends between 1.05 and 1.15 s.
        Scenes.Run(1.05f);
        Assert.True(fade.alpha > 0);
        Scenes.Run(0.1f);
        Assert.Equal(0, fade.alpha);

        fade.isFadingOut = true;
        // A fade-out lowers the listener volume along with the alpha; the next scene loads by
        // about 2.4 s with volume 0, and the volume rises to 0.4–0.5 within a second.
        Scenes.Run(2.1f);
        Assert.True(fade.alpha < 1 && AudioListener.volume < 0.1f);
        Assert.True(Scenes.RunUntil(() => Scenes.Index == 2, 0.3f));
        Assert.Equal(0, AudioListener.volume);
        Scenes.Run(1);
        Assert.InRange(AudioListener.volume, 0.4f, 0.5f);
    }

    [Theory]
    [InlineData(-1)]
    [InlineData(3)]
    public void FadeToNextSceneLoadsItOrQuits(int scene)
    {
        Load(1);
        // −1 quits the game and leaves scene 1 loaded, while any other index loads that scene.
        Cam<FadeInOut>().FadeToNextScene(scene);
        Scenes.Run(2.3f);
        Assert.Equal(scene == -1, Engine.quit);
        Assert.Equal(scene == -1 ? 1 : 3, Scenes.Index);
    }
}
