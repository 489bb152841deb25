/*
 * Checks that GameJolt_Manager records a trophy only for a signed-in user and records nothing for
 * a guest.
 */
using UnityEngine;
using Xunit;

public class TrophyTests : SceneTest
{
    [Fact]
    public void OnlyASignedInUserGetsTrophies()
    {
        var manager = new GameObject("Jolt", typeof(GameJolt_Manager)).GetComponent<GameJolt_Manager>();
        manager.GiveTrophy(57847);
        Assert.Empty(GameJolt.API.Trophies.Unlocked);

        SignIn("tester");
        manager.GiveTrophy(57847);
        Assert.True(Unlocked("tester", 57847));
    }
}
