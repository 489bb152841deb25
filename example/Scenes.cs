using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part that Unity's scene files would hold: when a scene loads, its objects are built and
/// joined as the scripts expect. Art and sound are blank placeholders. Also the host's calls for running
/// frames and sending contacts, which the example and the tests share.
/// </summary>
public static class Scenes
{
    /// <summary>The layer that Player_Movement's ground check looks for.</summary>
    public const int GroundLayer = 8;

    /// <summary>
    /// Only 0, 1 and 3 are tested, so 2 and any other index, even 4 or -1, fall through to the
    /// menu.
    /// </summary>
    public static void Build(int index)
    {
        if (index == 3)
        {
            Level();
            return;
        }
        var camera = Make("Main Camera", 0, 0, typeof(Camera), typeof(AudioSource));
        if (index < 2)
        {
            // Each title screen fades into the next index: scene 0 leads to 1, and scene 1 leads
            // to 2, the menu. canTransition starts false on scene 0 and true on scene 1, and the
            // example waits for it before pressing a key.
            camera.AddComponent<FadeInOut>().sceneToLoad = index + 1;
            camera.AddComponent<MenuClick>().canTransition = index == 1;
        }
        else
        {
            Menu(camera);
        }
    }

    static void Menu(GameObject camera)
    {
        camera.GetComponent<AudioSource>().clip = new AudioClip { name = "Menu music" };
        var menu = camera.AddComponent<MenuClick>();
        menu.canTransition = true;
        menu.title = Make("Title", 0, 2, typeof(Image));
        // Continue and New sit at the same spot; GameObject.Find sees only active objects, which
        // is how the example tells which one the menu shows.
        menu.play = Make("Continue", 0, -1, typeof(Image));
        menu._new = Make("New", 0, -1, typeof(Image));

        var intro = camera.AddComponent<Intro>();
        intro.sibling_1_Egg = Make("Egg 1", -2, -3, typeof(Animator));
        intro.sibling_2_Egg = Make("Egg 2", -1, -3, typeof(Animator));
        intro.player_Egg = Make("Player Egg", 0, -3, typeof(Animator));
        // Hidden birds are inactive, so Find, SendMessage and the frame loop skip them until
        // something activates them.
        intro.sibling_1_Bird = Hidden(Make("Sibling 1", -2, -3, typeof(Animator), typeof(SpriteRenderer)));
        intro.sibling_2_Bird = Hidden(Make("Sibling 2", -1, -3, typeof(Animator), typeof(SpriteRenderer)));
        intro.player_Bird = Hidden(Make("Hatchling", 0, -3, typeof(Animator), typeof(SpriteRenderer), typeof(Rigidbody2D)));
        // In the stub, making a body kinematic zeroes its velocity and stops gravity, so the
        // hatchling stays put until this is cleared.
        intro.player_Bird.GetComponent<Rigidbody2D>().isKinematic = true;
        intro.sibling_1_Ha = Hidden(Make("Ha 1", -2, -2));
        intro.sibling_2_Ha = Hidden(Make("Ha 2", -1, -2));

        // The menu's fade leads into the level, scene 3.
        camera.AddComponent<FadeInOut>().sceneToLoad = 3;
    }

    /// <summary>A short level: the camera rig first, the player, checkpoints 0 and 1, two worms, thorns and
    /// the bounds box.</summary>
    static void Level()
    {
        var camera = Make("Main Camera", 0, 0, typeof(Camera), typeof(AudioSource), typeof(SaveLoad), typeof(GameJolt_Manager),
            typeof(FadeInOut), typeof(Pause), typeof(PauseMenu), typeof(CameraFollow));
        var music = Child(camera, "Music", typeof(MusicManager));
        music.GetComponent<MusicManager>().somber = Child(music, "Somber", typeof(AudioSource)).GetComponent<AudioSource>();
        music.GetComponent<MusicManager>().happy = Child(music, "Happy", typeof(AudioSource)).GetComponent<AudioSource>();
        // The level's fade target is the level itself, so a fade out from here reloads scene 3.
        camera.GetComponent<FadeInOut>().sceneToLoad = 3;

        var player = Make("Player", 0, 0, typeof(Player_Manager), typeof(Player_Movement), typeof(Eating), typeof(Rigidbody2D),
            typeof(Animator), typeof(AudioSource), typeof(BoxCollider2D));
        player.GetComponent<Player_Manager>().jumpCount = 2;
        var movement = player.GetComponent<Player_Movement>();
        movement.maxSpeed = 3;
        movement.jumpForce = 300;
        movement.checkRadius = 0.2f;
        // 1 << 8 is 256, a mask that matches only objects whose layer is 8.
        movement.whatIsGround = 1 << GroundLayer;
        movement.groundCheck = Child(player, "GroundCheck").transform;
        // localPosition is relative to the parent, so the check point follows the player half a
        // unit below its origin.
        movement.groundCheck.localPosition = new Vector3(0, -0.5f);
        movement.chirp = Child(player, "Chirp", typeof(Animator), typeof(BoxCollider2D));
        movement.chirp.transform.localPosition = new Vector3(0.4f, 0);
        // A disabled collider is skipped by Physics2D.OverlapCircle until the script enables it.
        movement.chirp.GetComponent<BoxCollider2D>().enabled = false;

        var save = camera.GetComponent<SaveLoad>();
        save.worms = new int[8];
        save.animals = new int[6];
        save.player = player;
        save.savingIcon = Hidden(Make("Saving Icon", 0, 0));
        save.checkpoints = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Checkpoints stand at x 0 and 10. Checkpoint 0 is at the player's start, so the
            // example's filter, which keeps only targets more than 0.5 to the player's right,
            // never visits it.
            save.checkpoints[i] = Make("Checkpoint " + i, i * 10, -4, typeof(Checkpoint), typeof(Animator), typeof(AudioSource), typeof(BoxCollider2D));
            save.checkpoints[i].GetComponent<Checkpoint>().checkpointID = i;
        }
        // Worms at x 5 and 14 and thorns at 18 give, with checkpoint 1 at 10, the order the
        // example walks in: 5, 10, 14, 18.
        Make("Worm 0", 5, -4, typeof(Worm), typeof(BoxCollider2D)).GetComponent<Worm>().wormNumber = 0;
        Make("Worm 1", 14, -4, typeof(Worm), typeof(BoxCollider2D)).GetComponent<Worm>().wormNumber = 1;
        Make("Thorns", 18, -4.5f, typeof(Thorns), typeof(BoxCollider2D));

        var pause = camera.GetComponent<Pause>();
        var pauseMenu = camera.GetComponent<PauseMenu>();
        pause.pauseBackground = Hidden(Make("Pause Background", 0, 0));
        // Pause and PauseMenu share the same Back and Menu objects. PauseMenu starts disabled, and
        // the frame loop sends no Start or Update to a disabled behaviour.
        pause.back = pauseMenu.back = Hidden(Make("Back", 0, 1, typeof(Animator)));
        pause.menu = pauseMenu.menu = Hidden(Make("Menu", 0, -1, typeof(Animator)));
        pauseMenu.enabled = false;

        var follow = camera.GetComponent<CameraFollow>();
        follow.player = player;
        follow.lerpSpeed = 3;
        follow.playerBuffer = 1.5f;
        follow.Bounds = Make("Bounds", 20, 3, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
        // Centred at (20, 3) with size 60 by 16, the box spans x -10 to 50 and y -5 to 11.
        follow.Bounds.size = new Vector2(60, 16);
    }

    public static GameObject Make(string name, float x, float y, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.position = new Vector3(x, y);
        return go;
    }

    /// <summary>
    /// No position is set, so localPosition stays zero and the child starts at its parent's
    /// position.
    /// </summary>
    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.parent = parent.transform;
        return go;
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>Sends a trigger contact ("Enter", "Stay" or "Exit") to both objects.</summary>
    public static void Trigger(GameObject a, GameObject b, string phase = "Enter")
    {
        // Each side receives the other's first Collider2D, which is null when the other has none.
        a.SendMessage("OnTrigger" + phase + "2D", b.GetComponent<Collider2D>());
        b.SendMessage("OnTrigger" + phase + "2D", a.GetComponent<Collider2D>());
    }

    /// <summary>Sends a collision ("Enter", "Stay" or "Exit") to both objects.</summary>
    public static void Collide(GameObject a, GameObject b, string phase = "Enter")
    {
        // Each side gets a Collision2D naming the other object.
        a.SendMessage("OnCollision" + phase + "2D", new Collision2D(b));
        b.SendMessage("OnCollision" + phase + "2D", new Collision2D(a));
    }

    /// <summary>Runs frames for that many seconds at 60 frames a second.</summary>
    public static void Run(float seconds)
    {
        // Subtracting 0.5 rounds the frame count to the nearest whole frame. For 0.1 s the loop
        // runs while i < 5.5, so 6 frames; 1 s gives 60.
        for (int i = 0; i < seconds * 60 - 0.5f; i++) Engine.Frame();
    }

    /// <summary>Runs frames until done holds, at most that many seconds; says whether it held.</summary>
    public static bool RunUntil(Func<bool> done, float seconds)
    {
        // Checks done before each frame, so it returns true with no frame run when done already
        // holds. 5 s allows up to 300 frames, and the loop stops early once the engine has quit.
        for (int i = 0; i < seconds * 60 && !Engine.quit; i++)
        {
            if (done()) return true;
            Engine.Frame();
        }
        // One last check after the final frame, so a condition met by that frame still counts.
        return done();
    }

    /// <summary>
    /// Changes only when a pending load opens at the end of a frame, not at the LoadScene call.
    /// </summary>
    public static int Index => SceneManager.GetActiveScene().buildIndex;
}
