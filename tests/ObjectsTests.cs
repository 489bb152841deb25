/*
 * Checks the level's interactive objects: lilypads and berries that carry the bird, the monkey
 * that throws it, the thorn, fish, nut and deku hazards, and the grass, water and frog animations.
 * Objects are built with Scenes.Make from bare components, configured through their public fields,
 * and driven by simulated collisions, triggers and timed frames. Carrying is checked through
 * Movement.objectVelocity, and harm through Manager.canMove and the saved Deaths count.
 */
using UnityEngine;
using Xunit;

public class ObjectsTests : SceneTest
{
    static Rigidbody2D BodyOf(GameObject go) => go.GetComponent<Rigidbody2D>();

    /// <summary>
    /// Builds a kinematic pad at (x,−5), named after its component type, so gravity does not alter
    /// its scripted motion.
    /// </summary>
    static GameObject Pad<T>(float x) where T : MonoBehaviour
    {
        var pad = Scenes.Make(typeof(T).Name, x, -5, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(T));
        BodyOf(pad).isKinematic = true;
        return pad;
    }

    [Fact]
    public void LilypadGoesLeftThenRightCarryingTheBird()
    {
        Load(3);
        var pad = Pad<Lilypad>(3);
        var lilypad = pad.GetComponent<Lilypad>();
        (lilypad.speed, lilypad.waitTime, lilypad.velocityOffset) = (1, 1, 0.5f);
        // With speed 1 the pad moves left first, so after 0.5 s its velocity x is −1.
        Scenes.Run(0.5f);
        Assert.Equal(-1, BodyOf(pad).velocity.x);
        Scenes.Collide(Player, pad);
        Engine.Frame();
        // Standing on it carries the bird at pad velocity times velocityOffset: −1 × 0.5 = −0.5.
        Assert.Equal(-0.5f, Movement.objectVelocity);
        Scenes.Run(0.6f);
        // By 1.1 s the pad has turned right, giving 1 × 0.5 = 0.5.
        Assert.Equal((1f, 0.5f), (BodyOf(pad).velocity.x, Movement.objectVelocity));
        Scenes.Collide(Player, pad, "Exit");
        Engine.Frame();
        // Leaving the pad clears the carried velocity.
        Assert.Equal(0, Movement.objectVelocity);
    }

    [Fact]
    public void AutomaticLilypadWaitsThenCarriesTheBirdToItsTargetAtSunset()
    {
        Load(3);
        var pad = Pad<LilypadAutomatic>(3);
        var auto = pad.GetComponent<LilypadAutomatic>();
        (auto.speed, auto.velocityOffset, auto.sun, auto.sunSpeed, auto.target) = (2, 1, Scenes.Make("Sun", 0, 5), 1, new Vector2(6, -5));
        // The background colour is set so the sunset tint can be measured against it.
        Camera.main.backgroundColor = new Color(0.5f, 0.635f, 1);
        Scenes.Run(0.5f);
        // Without a rider the pad stays at x 3.
        Assert.Equal(3, pad.transform.position.x);
        Scenes.Collide(Player, pad);
        Scenes.Run(0.5f);
        // Once ridden it moves at speed 2 and carries the bird at 2 × velocityOffset 1 = 2, while
        // the sun starts to sink.
        Assert.Equal((2f, 2f), (BodyOf(pad).velocity.x, Movement.objectVelocity));
        Assert.True(auto.sun.transform.position.y < 5);
        // It stops within 1.5 s between x 5.7 and 6, near target x 6, and the background green has
        // dropped from 0.635 to about 0.629.
        Assert.True(Scenes.RunUntil(() => BodyOf(pad).velocity.x == 0, 1.5f));
        Assert.InRange(pad.transform.position.x, 5.7f, 6);
        Assert.InRange(Camera.main.backgroundColor.g, 0.628f, 0.63f);
    }

    [Fact]
    public void BerryCarriesABirdLandingOnItAndDownPushesTheBirdUp()
    {
        Load(3);
        Body.gravityScale = 0;
        var berry = Scenes.Make("Berry", 0, -5, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Berry));
        (berry.GetComponent<Berry>().speed, BodyOf(berry).gravityScale, BodyOf(berry).velocity) = (1, 0, new Vector2(2, 0));
        Engine.Frame();
        // The test expects no carry while the bird's drag is 0, and the berry's velocity of 2 once
        // its drag is 6.
        Body.drag = 0;
        Scenes.Collide(Player, berry);
        Engine.Frame();
        Assert.Equal(0, Movement.objectVelocity);
        Body.drag = 6;
        Scenes.Collide(Player, berry);
        Engine.Frame();
        Assert.Equal(2, Movement.objectVelocity);

        Body.velocity = Vector2.zero;
        // Holding down while staying on the berry spends one jump and launches the bird upward
        // faster than 1.
        int jumps = Movement.tempJumpCount;
        Input.SetAxis("Vertical", -1);
        Scenes.Collide(Player, berry, "Stay");
        Engine.Frame();
        Assert.Equal(jumps - 1, Movement.tempJumpCount);
        Assert.True(Body.velocity.y > 1);
        Scenes.Collide(Player, berry, "Exit");
        Engine.Frame();
        Assert.Equal(0, Movement.objectVelocity);
    }

    [Theory]
    [InlineData(0, -1)]
    [InlineData(1, 1)]
    public void MonkeyThrowsTheBirdItsWayUntilItFalls(int direction, int side)
    {
        // direction 0 throws the bird left (side −1) and 1 throws it right.
        Load(3);
        var monkey = Scenes.Make("Monkey", 0, -4, typeof(Animator), typeof(BoxCollider2D), typeof(Monkey));
        (monkey.GetComponent<Monkey>().direction, monkey.GetComponent<Monkey>().force) = (direction, 300);
        Engine.Frame();
        Scenes.Trigger(Player, monkey);
        Engine.Frame();
        // The throw takes control, turns the bird toward the throw and launches it up and sideways
        // faster than 3; control returns within 3 s once the bird falls at −1 or faster.
        Assert.Equal((false, side > 0, side), (Manager.canMove, Movement.facingRight, (int)Player.transform.localScale.x));
        Assert.True(Body.velocity.x * side > 3 && Body.velocity.y > 0);
        Assert.True(Scenes.RunUntil(() => Manager.canMove, 3));
        Assert.True(Body.velocity.y <= -1);
    }

    [Fact]
    public void HazardsSpareABirdThatCantDie()
    {
        Load(3);
        // With canDie off, thorns, a fish trigger and a nut hit neither stop the bird nor add a
        // death.
        Manager.canDie = false;
        var fish = Scenes.Make("Fish", 0, -4, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Fish));
        var nut = Scenes.Make("Nut", 0, -4, typeof(Rigidbody2D), typeof(Animator), typeof(AudioSource), typeof(Nut));
        Engine.Frame();
        Scenes.Collide(Player, GameObject.Find("Thorns"));
        Scenes.Trigger(Player, fish);
        Scenes.Collide(Player, nut);
        Scenes.Run(0.2f);
        Assert.Equal((true, 0), (Manager.canMove, PlayerPrefs.GetInt("Deaths")));
    }

    [Fact]
    public void FishLeapsFallsBackRestsAndKills()
    {
        Load(3);
        var fish = Scenes.Make("Fish", 3, -6, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Fish)).GetComponent<Fish>();
        BodyOf(fish.gameObject).isKinematic = true;
        // The fish rises kinematically to y ≈ −1 before moveUp clears, then falls under physics to
        // about −6, rests with canMove false for at least 1.2 s and is rising again by 1.7 s.
        Assert.True(Scenes.RunUntil(() => !fish.moveUp, 5));
        Assert.Equal(-1, fish.transform.position.y, 0.1f);
        Assert.False(BodyOf(fish.gameObject).isKinematic);
        Assert.True(Scenes.RunUntil(() => !fish.canMove, 3));
        Assert.InRange(fish.transform.position.y, -6.4f, -5.8f);
        Scenes.Run(1.2f);
        Assert.False(fish.canMove);
        Scenes.Run(0.5f);
        Assert.True(fish.moveUp && fish.transform.position.y > -5);

        // The fish's trigger stops the bird.
        Scenes.Trigger(Player, fish.gameObject);
        Assert.False(Manager.canMove);
    }

    [Fact]
    public void DekuSpitsNutsAtANearBirdWhileSeen()
    {
        Load(3);
        // Spawned copies are found by the "(Clone)" suffix Unity adds to instantiated names.
        var nutPrefab = Engine.Prefab(Scenes.Make("Nut", 0, 0, typeof(Rigidbody2D), typeof(Animator), typeof(AudioSource), typeof(BoxCollider2D), typeof(Nut)));
        var deku = Scenes.Make("Deku", 4, -4, typeof(SpriteRenderer), typeof(Deku));
        var spitter = deku.GetComponent<Deku>();
        (spitter.player, spitter.nutPrefab, spitter.spitSpawnLeft, spitter.spitSpawnRight) = (Player, nutPrefab, Scenes.Make("Left", 3.5f, -4), Scenes.Make("Right", 4.5f, -4));
        Scenes.Run(0.5f);
        // Nothing is spat before the deku becomes visible.
        Assert.Null(GameObject.Find("Nut(Clone)"));

        deku.SendMessage("OnBecameVisible");
        Engine.Frame();
        var nut = GameObject.Find("Nut(Clone)");
        // Once visible with the bird nearby, a nut appears at the left spawn point and moves left.
        Assert.Equal(3.5f, nut.transform.position.x, 0.1f);
        Engine.Frame();
        Assert.True(BodyOf(nut).velocity.x < 0);
        // Renaming each found nut makes the next Find see only newly spawned ones; the next nut
        // comes 1.9–2.1 s later.
        nut.name = "First Nut";
        Scenes.Run(1.9f);
        Assert.Null(GameObject.Find("Nut(Clone)"));
        Scenes.Run(0.2f);
        Assert.NotNull(GameObject.Find("Nut(Clone)"));

        GameObject.Find("Nut(Clone)").name = "Second Nut";
        // Neither the invisible period nor 2.5 s after reappearing at x −7 produces a nut, and the
        // deku then faces the other way.
        deku.SendMessage("OnBecameInvisible");
        Scenes.Run(2.5f);
        deku.SendMessage("OnBecameVisible");
        deku.transform.position = new Vector3(-7, -4);
        Scenes.Run(2.5f);
        Assert.Null(GameObject.Find("Nut(Clone)"));
        Assert.True(deku.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void NutsKillTheBirdAndBreakAfterAnyCollision()
    {
        Load(3);
        var nut = Scenes.Make("Nut", 1, -4, typeof(Rigidbody2D), typeof(Animator), typeof(AudioSource), typeof(Nut));
        Engine.Frame();
        Scenes.Collide(nut, Player);
        // The nut's own collision with the bird stops it and sets Hit; the nut is destroyed
        // between 0.13 and 0.18 s later.
        Assert.Equal((false, true), (Manager.canMove, nut.GetComponent<Animator>().GetBool("Hit")));
        Scenes.Run(0.13f);
        Assert.True(nut);
        Scenes.Run(0.05f);
        Assert.False(nut);
    }

    /// <summary>
    /// Reads Hit right after a trigger and again 0.12 s later, returning true only if the flag was
    /// raised and then reset.
    /// </summary>
    static bool Rustled(GameObject scenery)
    {
        bool hit = scenery.GetComponent<Animator>().GetBool("Hit");
        Scenes.Run(0.12f);
        return hit && !scenery.GetComponent<Animator>().GetBool("Hit");
    }

    [Fact]
    public void GrassRustlesForTheBirdChirpBerryAndNuts()
    {
        var grass = Scenes.Make("Grass", 0, 0, typeof(Animator), typeof(Grass));
        Engine.Frame();
        // Every collider is an identical box and only the name differs; each is tried on entry and
        // exit, and only Rock leaves the grass still.
        foreach (var (name, rustles) in new[] { ("Player", true), ("Chirp", true), ("Berry", true), ("Nut(Clone)", true), ("Rock", false) })
        {
            var other = Scenes.Make(name, 0, 0, typeof(BoxCollider2D));
            foreach (var phase in new[] { "Enter", "Exit" })
            {
                Scenes.Trigger(grass, other, phase);
                Assert.Equal(rustles, Rustled(grass));
            }
        }
    }

    [Fact]
    public void WaterRipplesForEntriesSidewaysMotionAndTheBirdLeaving()
    {
        var splash = Scenes.Make("Splash", 0, 0, typeof(Animator), typeof(Splash));
        var bird = Scenes.Make("Player", 0, 0, typeof(Rigidbody2D), typeof(BoxCollider2D));
        var nut = Scenes.Make("Nut(Clone)", 0, 0, typeof(Rigidbody2D), typeof(BoxCollider2D));
        // Both bodies are kinematic so only the velocity set by the test matters.
        BodyOf(bird).isKinematic = BodyOf(nut).isKinematic = true;
        Engine.Frame();
        foreach (var (body, phase, vx, ripples) in new[] { (nut, "Enter", 0, true), (bird, "Stay", 0, false), (nut, "Stay", 1, true), (nut, "Exit", 0, false), (bird, "Exit", 0, true) })
        {
            BodyOf(body).velocity = new Vector2(vx, 0);
            Scenes.Trigger(splash, body, phase);
            Assert.Equal(ripples, Rustled(splash));
        }
    }

    [Fact]
    public void FrogsHopAtRandomOnlyWhileSeen()
    {
        var frog = Scenes.Make("Frog", 0, 0, typeof(Animator), typeof(AudioSource), typeof(Frog));
        var animator = frog.GetComponent<Animator>();
        Engine.Frame();
        frog.SendMessage("OnBecameVisible");
        // No hop in the first 1.9 s of visibility, then one within the next 8.2 s; once invisible,
        // no hop for 10.1 s.
        Scenes.Run(1.9f);
        Assert.False(animator.GetBool("Hop"));
        Assert.True(Scenes.RunUntil(() => animator.GetBool("Hop"), 8.2f));
        animator.SetBool("Hop", false);
        frog.SendMessage("OnBecameInvisible");
        Scenes.Run(10.1f);
        Assert.False(animator.GetBool("Hop"));
    }
}
