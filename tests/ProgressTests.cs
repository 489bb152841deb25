/*
 * Drives level 3 through the shared scene harness to check progress rules: which checkpoints save
 * and which start hit, when and to which track the music switches, how eaten worms are recorded,
 * and how signs and animals type their pages while holding the player. Each test loads the scene,
 * then builds or finds objects and triggers the player against them. It then advances time and
 * asserts on save fields, components and PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : SceneTest
{
    /// <summary>
    /// GameObject.Find returns null when no object has that name, which the music theory relies on
    /// to build checkpoints the scene lacks.
    /// </summary>
    static GameObject Checkpoint(int id) => GameObject.Find("Checkpoint " + id);
    static bool Hit(GameObject checkpoint) => checkpoint.GetComponent<Animator>().GetBool("Hit");

    [Fact]
    public void CheckpointsSaveOnlyOnProgressAndStartHitBehindTheSave()
    {
        Load(3);
        var save = Cam<SaveLoad>();
        // Pretend checkpoint 1 is already saved, so touching checkpoint 0 is no progress and must
        // leave PlayerPrefs without a key.
        save.checkpoint = 1;
        Scenes.Trigger(Player, Checkpoint(0));
        Assert.False(PlayerPrefs.HasKey("Checkpoint"));
        // Lowered to 0 so that touching checkpoint 1 now counts as progress and is written.
        save.checkpoint = 0;
        Scenes.Trigger(Player, Checkpoint(1));
        Assert.Equal(1, PlayerPrefs.GetInt("Checkpoint"));
        Assert.True(Hit(Checkpoint(1)));

        // After reload with 1 saved, checkpoint 0 lies behind the save and starts hit, while the
        // saved checkpoint 1 itself does not.
        Load(3);
        Assert.Equal((true, false), (Hit(Checkpoint(0)), Hit(Checkpoint(1))));
    }

    /// <summary>
    /// Checkpoints 1 and 8 switch when 0 is saved, but 5 does not, and 1 does not when 1 is already
    /// saved because that is no first touch.
    /// </summary>
    [Theory]
    [InlineData(1, 0, true)]
    [InlineData(8, 0, true)]
    [InlineData(5, 0, false)]
    [InlineData(1, 1, false)]
    public void FirstTouchOfCheckpointOneOrEightSwitchesTheMusic(int id, int saved, bool switches)
    {
        PlayerPrefs.SetInt("Checkpoint", saved);
        Load(3);
        // Checkpoints absent from the scene, such as 8, are built at x 30 with the components the
        // checkpoint script uses.
        var checkpoint = Checkpoint(id) ?? Scenes.Make("Checkpoint " + id, 30, -4, typeof(Checkpoint), typeof(Animator), typeof(AudioSource), typeof(BoxCollider2D));
        checkpoint.GetComponent<Checkpoint>().checkpointID = id;
        // One frame lets the new checkpoint start up before it is touched.
        Engine.Frame();
        Scenes.Trigger(Player, checkpoint);
        Scenes.Run(0.5f);
        var music = Camera.main.GetComponentInChildren<MusicManager>();
        // Half a second into a switch the fade has begun, so one track sits below full volume;
        // with no switch neither does.
        Assert.Equal(switches, music.somber.volume < 1 || music.happy.volume < 1);
    }

    [Fact]
    public void EatenWormsAreRecordedAndRemoved()
    {
        Load(3);
        var worm = GameObject.Find("Worm 1");
        Scenes.Trigger(Player, worm);
        // Only the slot for Worm 1 is marked among the eight.
        Assert.Equal(new[] { 0, 1, 0, 0, 0, 0, 0, 0 }, Cam<SaveLoad>().worms);
        Scenes.Run(0.1f);
        // The eaten worm lingers briefly: it is still present at 0.1 s and gone by 0.15 s.
        Assert.True(worm);
        Scenes.Run(0.05f);
        Assert.False(worm);

        // A worm numbered 9 has no slot among the eight, so it is eaten and removed but the total
        // stays at 1.
        var ninth = Scenes.Make("Worm 9", 0, -4, typeof(Worm), typeof(BoxCollider2D));
        ninth.GetComponent<Worm>().wormNumber = 9;
        Scenes.Trigger(Player, ninth);
        Scenes.Run(0.2f);
        Assert.Equal((false, 1), ((bool)ninth, Cam<SaveLoad>().worms.Sum()));

        Cam<SaveLoad>().Save();
        Load(3);
        // After a save and reload, the recorded worm is removed at load and the uneaten Worm 0
        // remains.
        Assert.Equal((true, false), ((bool)GameObject.Find("Worm 0"), (bool)GameObject.Find("Worm 1")));
    }

    /// <summary>A sign or animal at x with its text box and hidden background.</summary>
    static (GameObject, Text, GameObject) Talker<T>(float x, params string[] message) where T : MonoBehaviour
    {
        // The background starts hidden so that tests can see a talk show it.
        var talker = Scenes.Make(typeof(T).Name, x, -4, typeof(BoxCollider2D), typeof(AudioSource), typeof(T));
        var text = Scenes.Make("Text", 0, 0, typeof(Text)).GetComponent<Text>();
        var background = Scenes.Make("Background", 0, 0);
        background.SetActive(false);
        if (talker.GetComponent<Sign>() is Sign sign) (sign.textBox, sign.background, sign.message) = (text, background, message);
        // Animals are wired as number 2, the slot the animal test reads from the save.
        if (talker.GetComponent<Dialogue>() is Dialogue animal) (animal.textBox, animal.background, animal.message, animal.animalNumber) = (text, background, message, 2);
        // One frame lets the new component start before it is triggered.
        Engine.Frame();
        return (talker, text, background);
    }

    [Fact]
    public void SignTypesItsPagesAndHandsControlBackAfterTheLast()
    {
        Load(3);
        // The '*' in the first page becomes a line break when typed.
        var (sign, text, background) = Talker<Sign>(2, "Hi*there", "Bye");
        Scenes.Trigger(Player, sign);
        // Touching the sign marks it read, takes away moving and chirping, shows the background
        // and types the first letter at once.
        Assert.Equal((1, false, false, true), (Cam<SaveLoad>().readSign, Manager.canMove, Manager.canChirp, background.activeSelf));
        Assert.Equal("H", text.text);
        Scenes.Run(0.1f);
        Assert.Equal("Hi", text.text);
        // After 0.77 s in all, only one letter past the break has appeared.
        Scenes.Run(0.67f);
        Assert.Equal("Hi\nt", text.text);
        // Jump while a page is still typing finishes that page.
        Press("Jump");
        Scenes.Run(0.05f);
        Assert.Equal("Hi\nthere", text.text);
        // Chirp on a finished page turns to the next one, which starts again from its first
        // letter.
        Press("Chirp");
        Assert.Equal("B", text.text);
        Press("Back");
        Scenes.Run(0.05f);
        Assert.Equal("Bye", text.text);
        // On the last page the player is still held.
        Assert.False(Manager.canMove);
        // Jump on the finished last page closes the sign and gives both controls back.
        Press("Jump");
        Engine.Frame();
        Assert.Equal((true, true, false), (Manager.canMove, Manager.canChirp, background.activeSelf));
    }

    [Fact]
    public void SignsLeftOfTheSavedCheckpointAreGoneAtLoad()
    {
        // With checkpoint 1 saved, a sign at x 9 is gone after load while one at x 11 remains.
        PlayerPrefs.SetInt("Checkpoint", 1);
        Load(3);
        var (behind, _, _) = Talker<Sign>(9, "Old");
        var (ahead, _, _) = Talker<Sign>(11, "New");
        // An extra frame lets Unity's deferred destroys take effect before the checks.
        Engine.Frame();
        Assert.Equal((false, true), ((bool)behind, (bool)ahead));
    }

    [Fact]
    public void AnAnimalTalksOnceSavedAsMetWithItsTrophy()
    {
        // The user signs in so that the trophy can be recorded.
        SignIn("tester");
        Load(3);
        var (animal, text, background) = Talker<Dialogue>(2, "Tweet");
        Scenes.Trigger(Player, animal);
        // The first talk records animal 2 as met, holds the player and gives the trophy at once.
        Assert.Equal((1, false, true, "T"), (Cam<SaveLoad>().animals[2], Manager.canMove, background.activeSelf, text.text));
        Assert.True(Unlocked("tester", 57841));
        Press("Jump");
        Scenes.Run(0.05f);
        Assert.Equal("Tweet", text.text);
        Press("Jump");
        Engine.Frame();
        Assert.Equal((true, false), (Manager.canMove, background.activeSelf));

        // The trophy record is cleared so that a second grant would show.
        GameJolt.API.Trophies.Unlocked.Clear();
        Cam<SaveLoad>().Save();
        Load(3);
        (animal, text, background) = Talker<Dialogue>(2, "Tweet");
        Scenes.Trigger(Player, animal);
        // After a reload the met animal stays silent: no text, no background, a free player and no
        // trophy again.
        Assert.Equal((1, true, false, ""), (Cam<SaveLoad>().animals[2], Manager.canMove, background.activeSelf, text.text));
        Assert.False(Unlocked("tester", 57841));
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    [InlineData(7, true)]
    [InlineData(8, false)]
    public void MusicTrackFollowsTheSavedCheckpoint(int checkpoint, bool happy)
    {
        PlayerPrefs.SetInt("Checkpoint", checkpoint);
        // Between the first two frames every checkpoint slot is pointed at checkpoint 0, so any
        // saved index from 0 to 8 resolves to an object.
        Load(3, () => Cam<SaveLoad>().checkpoints = Enumerable.Repeat(Checkpoint(0), 9).ToArray());
        var music = Camera.main.GetComponentInChildren<MusicManager>();
        // A saved 0 or 8 starts the somber track and 1 to 7 the happy one, and only that track is
        // enabled.
        Assert.Equal((happy, !happy), (music.happy.enabled, music.somber.enabled));
    }

    [Fact]
    public void SwitchMusicFadesOutSwapsAndFadesBackIn()
    {
        Load(3);
        var music = Camera.main.GetComponentInChildren<MusicManager>();
        music.StartCoroutine(music.SwitchMusic());
        Scenes.Run(1);
        Assert.InRange(music.somber.volume, 0.5f, 0.6f);
        // Within 1.4 s more, somber reaches 0 and is disabled, while happy is enabled but silent.
        Assert.True(Scenes.RunUntil(() => !music.somber.enabled, 1.4f));
        Assert.Equal((0f, true, 0f), (music.somber.volume, music.happy.enabled, music.happy.volume));
        // Happy then fades up to exactly 1 within 2.4 s, and somber stays at 0.
        Assert.True(Scenes.RunUntil(() => music.happy.volume == 1, 2.4f));
        Engine.Frame();
        Assert.Equal(0f, music.somber.volume);

        // A second switch runs the other way and fades the happy track down.
        music.StartCoroutine(music.SwitchMusic());
        Scenes.Run(1);
        Assert.InRange(music.happy.volume, 0.5f, 0.6f);
    }
}
