/*
 * Checks that a save stores progress fields and that the next load places player and camera on the
 * saved checkpoint. Also checks that the saving icon shows briefly and only in the level, and that
 * all eight worms earn a trophy.
 */
using UnityEngine;
using Xunit;

public class SaveTests : SceneTest
{
    [Fact]
    public void SaveThenLoadPutsPlayerAndCameraOnTheCheckpoint()
    {
        Load(3);
        var save = Cam<SaveLoad>();
        save.checkpoint = 1;
        save.deaths = 4;
        save.readSign = 1;
        save.worms[2] = 1;
        save.animals[3] = 1;
        save.Save();
        var icon = save.savingIcon;
        Assert.True(icon.activeSelf);
        // The icon stays up past 1.9 s and is gone by 2.05 s.
        Scenes.Run(1.9f);
        Assert.True(icon.activeSelf);
        Scenes.Run(0.15f);
        Assert.False(icon.activeSelf);

        Load(3);
        save = Cam<SaveLoad>();
        Assert.Equal((1, 4, 1, 1, 1), (save.checkpoint, save.deaths, save.readSign, save.worms[2], save.animals[3]));
        Assert.Equal(0, save.worms[1]);
        var spot = GameObject.Find("Checkpoint 1").transform.position;
        Assert.Equal((spot.x, spot.x), (Player.transform.position.x, Camera.main.transform.position.x));
    }

    [Fact]
    public void SavingIconShowsOnlyInTheLevel()
    {
        Load(3);
        var save = Cam<SaveLoad>();
        // With scene 2 loaded, the icon kept from scene 3 stays hidden on save.
        Load(2);
        save.Save();
        Assert.False(save.savingIcon.activeSelf);
    }

    [Fact]
    public void TrophyForAllEightWorms()
    {
        SignIn("tester");
        Load(3);
        var save = Cam<SaveLoad>();
        for (int i = 0; i < 7; i++) save.worms[i] = 1;
        save.Save();
        // Seven worms give no trophy; the eighth does so on the next save.
        Assert.False(Unlocked("tester", 57846));
        save.worms[7] = 1;
        save.Save();
        Assert.True(Unlocked("tester", 57846));
    }
}
