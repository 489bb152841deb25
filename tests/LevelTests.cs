/*
 * Drives level scene 3 through the SceneTest helpers to check pausing, camera following and
 * panning, parallax layers, drifting clouds and the ending sequence. Each test loads the scene and
 * adjusts components reached through Cam, Player or Scenes.Make. It then steps time with
 * Engine.Frame, Scenes.Run or Scenes.RunUntil and asserts on component fields and engine state
 * such as Time.timeScale. Pause input is only honoured once the opening fade has reached zero
 * alpha, so tests wait for it first.
 */
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
    /// <summary>
    /// Steps frames until the camera's FadeInOut alpha reaches zero, giving up after 2 seconds of
    /// game time.
    /// </summary>
    static void Fade() => Scenes.RunUntil(() => Cam<FadeInOut>().alpha == 0, 2);

    [Fact]
    public void PauseMenuResumesOrGoesBackToTheMainMenu()
    {
        Load(3);
        var (pause, menu) = (Cam<Pause>(), Cam<PauseMenu>());
        // A press before the fade-in finishes must leave time running at scale 1.
        Press("Pause");
        Assert.Equal(1, Time.timeScale);
        Fade();
        Press("Pause");
        // Once faded in, Pause freezes time and shows the background together with both menu
        // options.
        Assert.Equal((0f, true, true, true, true), (Time.timeScale, menu.enabled, pause.pauseBackground.activeSelf, pause.back.activeSelf, pause.menu.activeSelf));
        Engine.Frame();
        // Down moves the highlight to the menu option, so backSelected is false; up returns it to
        // back, and each option's Animator Selected bool follows the highlight.
        Input.SetAxis("Vertical", -1);
        Engine.Frame();
        Assert.Equal((false, true), (menu.backSelected, pause.menu.GetComponent<Animator>().GetBool("Selected")));
        Input.SetAxis("Vertical", 1);
        Engine.Frame();
        Assert.Equal((true, true), (menu.backSelected, pause.back.GetComponent<Animator>().GetBool("Selected")));
        Input.SetAxis("Vertical", 0);
        // Jump while back is highlighted resumes time and hides the menu and its background.
        Press("Jump");
        Assert.Equal((1f, false, false), (Time.timeScale, menu.enabled, pause.pauseBackground.activeSelf));

        Press("Pause");
        Engine.Frame();
        // The Back button also resumes from the pause menu.
        Press("Back");
        Assert.Equal(1, Time.timeScale);

        Press("Pause");
        Engine.Frame();
        // Choosing the menu option restores time but disables movement and starts a fade-out,
        // after which scene 2 loads within 2.5 seconds.
        Input.SetAxis("Vertical", -1);
        Engine.Frame();
        Input.SetAxis("Vertical", 0);
        Press("Jump");
        Assert.Equal((1f, false, true), (Time.timeScale, Manager.canMove, Cam<FadeInOut>().isFadingOut));
        Assert.True(Scenes.RunUntil(() => Scenes.Index == 2, 2.5f));
    }

    [Fact]
    public void NoPauseWhenItIsNotAllowed()
    {
        Load(3);
        Fade();
        Cam<Pause>().canPause = false;
        Press("Pause");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void CameraFollowsPastTheBufferWithinTheBoundsThenPansForTheEnding()
    {
        Load(3);
        // Movement and physics are switched off so only the test places the bird.
        Movement.enabled = false;
        Body.isKinematic = true;
        var camera = Camera.main.transform;
        var start = camera.position;
        // A one-unit offset stays inside the follow buffer, so the camera holds still.
        Player.transform.position = start + new Vector3(1, 1);
        Engine.Frame();
        Assert.Equal(start, camera.position);

        Player.transform.position = new Vector3(20, 3);
        Engine.Frame();
        // Outside the buffer the camera moves 5% of the way toward the player at z −10 each frame;
        // from a start of (0,0,−10) with the player at (20,3) it would reach (1,0.15,−10).
        Assert.Equal(start + (new Vector3(20, 3, -10) - start) * 0.05f, camera.position);
        Player.transform.position = new Vector3(100, 50);
        Scenes.Run(5);
        // With the player far off at (100,50), five seconds of following stop at the bounds: y at
        // 6 and x at 50 − 5·16/9 ≈ 41.11.
        Assert.Equal(new Vector3(50 - 5 * 16f / 9, 6), new Vector3(camera.position.x, camera.position.y));

        var follow = Cam<CameraFollow>();
        follow.endingScene = true;
        follow.endingTarget = Scenes.Make("Target", -50, 0);
        start = camera.position;
        Engine.Frame();
        // In ending mode the camera eases toward endingTarget by 0.5/60, about 0.83%, of the
        // remaining distance per frame.
        Assert.Equal(start + (new Vector3(-50, 0, -10) - start) * (0.5f / 60), camera.position);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ParallaxLayersMoveWithOrAgainstTheCamera(bool follow)
    {
        Load(3);
        Cam<CameraFollow>().enabled = false;
        var layer = Scenes.Make("Layer", 3, 2, typeof(ParallaxBackground));
        (layer.GetComponent<ParallaxBackground>().offset, layer.GetComponent<ParallaxBackground>().followCamera) = (4, follow);
        Engine.Frame();
        Camera.main.transform.position += new Vector3(10, 0);
        Engine.Frame();
        // The expected x is +2.5 when the layer follows the camera and −2.5 when it moves against
        // it, which is the 10-unit camera move divided by offset 4; y stays at 2.
        Assert.Equal(new Vector3(follow ? 2.5f : -2.5f, 2), layer.transform.position);
    }

    [Fact]
    public void CloudsDriftTwentyUnitsAndBack()
    {
        Load(3);
        var cloud = Scenes.Make("Cloud", 5, 3, typeof(Cloud));
        cloud.GetComponent<Cloud>().speed = 0.5f;
        // By 2 seconds of game time the cloud sits 20 units left of its start at x 5, and by 4
        // seconds it is back there.
        Scenes.RunUntil(() => Time.time >= 2, 3);
        Assert.Equal(-15, cloud.transform.position.x, 0.1f);
        Scenes.RunUntil(() => Time.time >= 4, 3);
        Assert.Equal(5, cloud.transform.position.x, 0.1f);
    }

    [Fact]
    public void EndingWalksToTheFamilyPansToFinAndWipesTheSave()
    {
        // A signed-in user and a stored death count let the test check the trophy and the wiping
        // of the save.
        SignIn("tester");
        PlayerPrefs.SetInt("Deaths", 3);
        Load(3);
        // Gravity and drag are cleared so the bird's x change comes only from the ending walk.
        Body.gravityScale = Body.drag = 0;
        var ending = Scenes.Make("Ending", 2, -4, typeof(BoxCollider2D), typeof(Ending)).GetComponent<Ending>();
        GameObject Family(string name) => Scenes.Make(name, 8, -4, typeof(Animator), typeof(SpriteRenderer));
        (ending.sibling_1, ending.sibling_2, ending.mom) = (Family("Sibling 1"), Family("Sibling 2"), Family("Mom"));
        (ending.heart_1, ending.heart_2) = (Scenes.Make("Heart 1", 8, -3), Scenes.Make("Heart 2", 9, -3));
        ending.heart_1.SetActive(false);
        ending.heart_2.SetActive(false);
        (ending.cameraTarget, ending.Fin) = (Scenes.Make("Camera Target", 8, 0), Scenes.Make("Fin", 30, 0));
        Engine.Frame();
        float start = Player.transform.position.x;
        // Entering the trigger takes control: moving, chirping and pausing are disabled, the bird
        // faces right and the camera switches to the ending target.
        Scenes.Trigger(Player, ending.gameObject);
        var follow = Cam<CameraFollow>();
        Assert.Equal((false, false, true, false, true), (Manager.canMove, Manager.canChirp, follow.endingScene, Cam<Pause>().canPause, Movement.facingRight));
        Assert.Same(ending.cameraTarget, follow.endingTarget);

        // At 14.3 s the first heart shows, mom dances and the second sibling is flipped; two
        // seconds later that heart is hidden again.
        Scenes.Run(14.3f);
        Assert.True(ending.heart_1.activeSelf && ending.mom.GetComponent<Animator>().GetBool("Dancing") && ending.sibling_2.GetComponent<SpriteRenderer>().flipX);
        Scenes.Run(2);
        Assert.False(ending.heart_1.activeSelf);
        Scenes.Run(6);
        // By 22.3 s the bird has walked about 6.2 units right and the camera target has moved on
        // to Fin.
        Assert.Equal(6.2f, Player.transform.position.x - start, 0.1f);
        Assert.Same(ending.Fin, follow.endingTarget);
        // At 37.3 s trophy 57847 is unlocked while Deaths still exists; within five more seconds
        // the key is deleted and scene 2 follows.
        Scenes.Run(15);
        Assert.True(Unlocked("tester", 57847));
        Assert.True(PlayerPrefs.HasKey("Deaths"));
        Scenes.Run(5);
        Assert.False(PlayerPrefs.HasKey("Deaths"));
        Assert.True(Scenes.RunUntil(() => Scenes.Index == 2, 2.5f));
    }
}
