/*
 * Exercises the bird in level scene 3: walking and facing, double jumps, drag while falling,
 * staying in view, the chirp hitbox and what it hits, and death by thorns or water with its saved
 * count, reload and trophy. Stand clears gravity and drag so velocities seen after a frame come
 * from the movement code alone. Input is simulated with Input.SetAxis and Press, and a frame or
 * timed run follows before asserts on Body, Movement, Manager and PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    /// <summary>The level without gravity on the bird, as if it stood on the ground.</summary>
    static void Stand()
    {
        Load(3);
        Body.gravityScale = Body.drag = 0;
        Body.velocity = Vector2.zero;
    }

    [Fact]
    public void WalksFacingTheWayItGoesPlusACarriersVelocity()
    {
        Stand();
        Input.SetAxis("Horizontal", -1);
        Engine.Frame();
        // Walking speed is 3, and the sprite faces the walking direction through its x scale.
        Assert.Equal((-3f, false, -1f), (Body.velocity.x, Movement.facingRight, Player.transform.localScale.x));
        Movement.objectVelocity = 1.5f;
        Input.SetAxis("Horizontal", 1);
        Engine.Frame();
        // A carrier's velocity adds to walking: 3 + 1.5 = 4.5.
        Assert.Equal((4.5f, true, 1f), (Body.velocity.x, Movement.facingRight, Player.transform.localScale.x));

        Manager.canMove = false;
        Input.SetAxis("Horizontal", -1);
        Engine.Frame();
        // With canMove off, input no longer turns the bird.
        Assert.True(Movement.facingRight);
    }

    [Fact]
    public void JumpsAreSpentInTheAirAndRefilledOnTheGround()
    {
        Stand();
        Assert.Equal(2, Movement.tempJumpCount);
        Press("Jump");
        Engine.Frame();
        // One press leaves one jump and a vertical speed rounding to 5; two more presses leave
        // none and a speed of 10.
        Assert.Equal((1, 5f), (Movement.tempJumpCount, System.MathF.Round(Body.velocity.y)));
        Press("Jump");
        Press("Jump");
        Engine.Frame();
        Assert.Equal((0, 10f), (Movement.tempJumpCount, System.MathF.Round(Body.velocity.y)));

        var ground = Scenes.Make("Ground", 0, -5.5f, typeof(BoxCollider2D));
        Engine.Frame();
        Assert.Equal(0, Movement.tempJumpCount);
        // Jumps refill only once the collider is on the ground layer and under the bird.
        ground.layer = Scenes.GroundLayer;
        Player.transform.position = new Vector3(0, -4.5f);
        Engine.Frame();
        Assert.True(Movement.isGrounded);
        Assert.Equal(2, Movement.tempJumpCount);
    }

    [Theory]
    [InlineData(-2f, 0f, 6f)]
    [InlineData(-2f, -1f, -6f)]
    [InlineData(0f, -1f, 0f)]
    public void FallingDragAndFastFall(float fall, float vertical, float drag)
    {
        Stand();
        Body.drag = 3;
        Body.velocity = new Vector2(0, fall);
        Input.SetAxis("Vertical", vertical);
        Engine.Frame();
        // Falling at −2 with no input sets drag 6, holding down makes it −6 for a fast fall, and
        // holding down while not falling gives 0.
        Assert.Equal(drag, Body.drag);
    }

    [Fact]
    public void StaysInsideTheCamerasView()
    {
        Stand();
        Player.transform.position = new Vector3(30, -20);
        Engine.Frame();
        var corner = Camera.main.ScreenToWorldPoint(Vector3.zero);
        var far = Camera.main.ScreenToWorldPoint(new Vector3(1280, 720));
        // The bird is clamped to 0.2 inside the right edge and 0.5 above the bottom of a 1280×720
        // screen.
        Assert.Equal((far.x - 0.2f, corner.y + 0.5f), (Player.transform.position.x, Player.transform.position.y));
    }

    [Fact]
    public void ChirpHitboxLivesAThirdOfASecondWithNoOverlap()
    {
        Load(3);
        var hitbox = Movement.chirp.GetComponent<BoxCollider2D>();
        Press("Chirp");
        // The hitbox lasts 0.25–0.35 s; a second press at 0.2 s does not extend it, and chirping
        // is allowed again afterwards.
        Assert.True(hitbox.enabled);
        Scenes.Run(0.2f);
        Press("Chirp");
        Scenes.Run(0.05f);
        Assert.True(hitbox.enabled);
        Scenes.Run(0.1f);
        Assert.False(hitbox.enabled);
        Assert.True(Manager.canChirp);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void NoChirpWhileTheBirdCantDieOrTimeIsPaused(bool paused)
    {
        Load(3);
        // Either a pause or a bird that cannot die blocks the chirp.
        if (paused) Time.timeScale = 0;
        else Manager.canDie = false;
        Press("Chirp");
        Assert.False(Movement.chirp.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void ChirpPushesABerryKnocksANutTurnsAMonkeyAndRustlesGrass()
    {
        Stand();
        var chirp = Movement.chirp;
        float x = chirp.transform.position.x;
        var berry = Scenes.Make("Berry", x + 0.5f, -4, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Berry));
        var nut = Scenes.Make("Nut", x, -4, typeof(Rigidbody2D), typeof(Animator), typeof(AudioSource), typeof(Nut));
        var monkey = Scenes.Make("Monkey", x, -4, typeof(Animator), typeof(BoxCollider2D), typeof(Monkey));
        var grass = Scenes.Make("Grass", x, -4, typeof(Animator), typeof(Grass));
        berry.GetComponent<Rigidbody2D>().gravityScale = nut.GetComponent<Rigidbody2D>().gravityScale = 0;
        Engine.Frame();
        Press("Chirp");
        // Facing right, the chirp pushes the berry right faster than 30 and the nut faster than 1,
        // turns the monkey to direction 1 with x scale −1, and rustles the grass.
        foreach (var thing in new[] { berry, nut, monkey, grass }) Scenes.Trigger(chirp, thing);
        Engine.Frame();
        Assert.True(berry.GetComponent<Rigidbody2D>().velocity.x > 30);
        Assert.True(nut.GetComponent<Rigidbody2D>().velocity.x > 1);
        Assert.Equal((1, -1f), (monkey.GetComponent<Monkey>().direction, monkey.transform.localScale.x));
        Assert.True(grass.GetComponent<Animator>().GetBool("Hit"));

        Input.SetAxis("Horizontal", -1);
        Engine.Frame();
        Scenes.Trigger(chirp, nut);
        Engine.Frame();
        // After turning left, the same chirp knocks the nut left.
        Assert.True(nut.GetComponent<Rigidbody2D>().velocity.x < -1);
    }

    [Fact]
    public void ThornsKillAndTheLevelReloadsAtTheCheckpoint()
    {
        Load(3);
        var save = Cam<SaveLoad>();
        Scenes.Trigger(Player, GameObject.Find("Checkpoint 1"));
        Scenes.Trigger(Player, GameObject.Find("Worm 1"));
        // A checkpoint then a worm sets worms[1] to 1.
        Assert.Equal(1, save.worms[1]);
        Scenes.Collide(Player, GameObject.Find("Thorns"));
        // Thorns take control, disable dying and reset the unsaved worm.
        Assert.Equal((false, false, 0), (Manager.canMove, Manager.canDie, save.worms[1]));
        Scenes.Run(0.05f);
        Assert.Equal(0, PlayerPrefs.GetInt("Deaths"));
        Assert.True(Body.velocity.x < -1);
        Scenes.Run(0.1f);
        // The bird is knocked left at first; the death is saved and the motion stops between 0.05
        // and 0.15 s, and the fade-out starts between 1.95 and 2.05 s.
        Assert.Equal((1, 0f), (PlayerPrefs.GetInt("Deaths"), Body.velocity.x));
        Scenes.Run(1.8f);
        Assert.False(Cam<FadeInOut>().isFadingOut);
        Scenes.Run(0.1f);
        Assert.True(Cam<FadeInOut>().isFadingOut);

        var dead = Player;
        // The old player object is destroyed; the reloaded bird starts at the checkpoint's x 10
        // and the worm is back.
        Assert.True(Scenes.RunUntil(() => !dead, 2.4f));
        Engine.Frame();
        Assert.Equal(10, Player.transform.position.x);
        Assert.True(GameObject.Find("Worm 1"));
    }

    [Theory]
    [InlineData(99, true)]
    [InlineData(100, false)]
    public void TrophyForTheHundredthDeath(int deaths, bool unlocked)
    {
        SignIn("tester");
        PlayerPrefs.SetInt("Deaths", deaths);
        Load(3);
        Scenes.Collide(Player, GameObject.Find("Thorns"));
        Scenes.Run(0.2f);
        // 99 stored deaths plus this one unlock trophy 57845, while 100 stored deaths do not.
        Assert.Equal(unlocked, Unlocked("tester", 57845));
    }

    [Fact]
    public void DrowningSinksCountsTheDeathAndFadesLater()
    {
        Load(3);
        var water = Scenes.Make("Water", 0, -5, typeof(BoxCollider2D), typeof(Water));
        water.GetComponent<Water>().splash = Scenes.Make("Splash", 0, 0, typeof(Animator));
        Scenes.Trigger(Player, water);
        Scenes.Run(0.15f);
        // Water sinks the bird with drag 50, takes control and counts the death within 0.15 s; the
        // fade starts between 3.9 and 4.05 s.
        Assert.Equal((false, 50f, 1), (Manager.canMove, Body.drag, PlayerPrefs.GetInt("Deaths")));
        Scenes.Run(3.75f);
        Assert.False(Cam<FadeInOut>().isFadingOut);
        Scenes.Run(0.15f);
        Assert.True(Cam<FadeInOut>().isFadingOut);
    }

    [Fact]
    public void WaterOnlySplashesABirdThatCantDieAndSplashesFish()
    {
        Load(3);
        var splash = Scenes.Make("Splash", 0, 0, typeof(Animator));
        var water = Scenes.Make("Water", 0, -5, typeof(BoxCollider2D), typeof(Water));
        water.GetComponent<Water>().splash = splash;
        Manager.canDie = false;
        Scenes.Trigger(Player, water);
        var spot = Player.transform.position;
        // With canDie off, water only places the splash 0.22 above the bird and plays it, counting
        // no death.
        Assert.Equal(new Vector3(spot.x, spot.y + 0.22f), splash.transform.position);
        Assert.True(splash.GetComponent<Animator>().GetBool("Splash"));
        Scenes.Run(0.2f);
        Assert.Equal(0, PlayerPrefs.GetInt("Deaths"));

        var fish = Scenes.Make("Fish", 0, -6, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Fish));
        var fishSplash = (fish.GetComponent<Fish>().splash = Scenes.Make("Fish Splash", 0, 0, typeof(Animator))).GetComponent<Animator>();
        foreach (var phase in new[] { "Enter", "Exit" })
        {
            fishSplash.SetBool("Splash", false);
            Scenes.Trigger(fish, water, phase);
            // A fish splashes both entering and leaving the water.
            Assert.True(fishSplash.GetBool("Splash"));
        }
    }
}
