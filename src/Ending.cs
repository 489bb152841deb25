/*
 * Plays the scripted ending when the player enters this trigger: the camera is switched to its
 * ending mode, player control and pausing are turned off, and SceneTimer then runs a fixed
 * timeline of walks, chirps and family animations before granting a trophy, wiping PlayerPrefs and
 * fading to scene 2. While isPlayerMoving is true, Update keeps pushing the player right, so each
 * walk phase is just the time between setting and clearing that flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Ending : MonoBehaviour
{
    GameObject player;
    Rigidbody2D rigidbody2d;
    public GameObject sibling_1;
    public GameObject sibling_2;
    public GameObject mom;
    public GameObject heart_1;
    public GameObject heart_2;
    bool isPlayerMoving;
    bool lerpCamera;
    public GameObject cameraTarget;
    public GameObject Fin;
    public AudioClip chirp;

    void Start()
    {
    }

    void Update()
    {
        if (isPlayerMoving)
        {
            // Velocity is rewritten every frame at one unit per second to the right, with the
            // vertical part kept so gravity still applies.
            rigidbody2d.velocity = new Vector2(1, rigidbody2d.velocity.y);
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.name == "Player")
        {
            // Disabling the collider first makes the trigger fire once, so SceneTimer cannot be
            // started twice.
            GetComponent<BoxCollider2D>().enabled = false;

            Camera.main.GetComponent<CameraFollow>().endingScene = true;
            Camera.main.GetComponent<CameraFollow>().endingTarget = cameraTarget;

            player = collider.gameObject;
            // rigidbody2d is set here, before isPlayerMoving can become true, so Update never uses
            // it while it is unassigned.
            rigidbody2d = player.GetComponent<Rigidbody2D>();

            Player_Manager playerManager = collider.gameObject.GetComponent<Player_Manager>();
            rigidbody2d.velocity = Vector2.zero;
            playerManager.canMove = false;
            playerManager.canChirp = false;
            player.GetComponent<Player_Movement>().FaceRight();
            Camera.main.GetComponent<Pause>().canPause = false;

            StartCoroutine(SceneTimer());
        }
    }

    public IEnumerator SceneTimer()
    {
        // The timeline sums to about 42.3 seconds from the trigger to the fade; the walk phases
        // add up to 6.2 seconds (0.5 + 0.5 + 1 + 1.6 + 2.6).
        yield return new WaitForSeconds(3);
        // Player_Movement is turned off so its FixedUpdate stops overwriting the horizontal
        // velocity that Update sets.
        player.GetComponent<Player_Movement>().enabled = false;
        player.GetComponent<Animator>().SetBool("Walking", true);
        isPlayerMoving = true;

        yield return new WaitForSeconds(0.5f);
        player.GetComponent<Animator>().SetBool("Walking", false);
        rigidbody2d.velocity = Vector2.zero;
        isPlayerMoving = false;

        yield return new WaitForSeconds(2);
        player.GetComponent<Animator>().SetBool("Walking", true);
        isPlayerMoving = true;

        yield return new WaitForSeconds(0.5f);
        player.GetComponent<Animator>().SetBool("Walking", false);
        rigidbody2d.velocity = Vector2.zero;
        isPlayerMoving = false;

        yield return new WaitForSeconds(1);
        player.GetComponent<Animator>().SetBool("Walking", true);
        isPlayerMoving = true;

        yield return new WaitForSeconds(1);
        player.GetComponent<Animator>().SetBool("Walking", false);
        rigidbody2d.velocity = Vector2.zero;
        isPlayerMoving = false;

        yield return new WaitForSeconds(1);
        player.GetComponent<Animator>().SetBool("Walking", true);
        isPlayerMoving = true;

        yield return new WaitForSeconds(1.6f);
        player.GetComponent<Animator>().SetBool("Walking", false);
        rigidbody2d.velocity = Vector2.zero;
        isPlayerMoving = false;

        yield return new WaitForSeconds(0.4f);
        player.GetComponent<Animator>().SetTrigger("Chirping");
        player.GetComponent<AudioSource>().PlayOneShot(chirp, 1);

        yield return new WaitForSeconds(0.6f);
        player.GetComponent<Animator>().SetTrigger("Chirping");
        player.GetComponent<AudioSource>().PlayOneShot(chirp, 1);

        yield return new WaitForSeconds(1);
        sibling_1.GetComponent<SpriteRenderer>().flipX = true;
        sibling_2.GetComponent<SpriteRenderer>().flipX = true;

        yield return new WaitForSeconds(1.6f);
        sibling_1.GetComponent<Animator>().SetBool("Dancing", true);
        sibling_2.GetComponent<Animator>().SetBool("Dancing", true);
        mom.GetComponent<Animator>().SetBool("Dancing", true);
        StartCoroutine(FamilyChirp());
        heart_1.SetActive(true);
        heart_2.SetActive(true);

        yield return new WaitForSeconds(2);
        sibling_1.GetComponent<Animator>().SetBool("Dancing", false);
        sibling_2.GetComponent<Animator>().SetBool("Dancing", false);
        mom.GetComponent<Animator>().SetBool("Dancing", false);
        heart_1.SetActive(false);
        heart_2.SetActive(false);

        yield return new WaitForSeconds(1);
        player.GetComponent<Animator>().SetBool("Walking", true);
        isPlayerMoving = true;

        yield return new WaitForSeconds(2.4f);
        sibling_1.GetComponent<SpriteRenderer>().flipX = false;
        sibling_2.GetComponent<SpriteRenderer>().flipX = false;

        yield return new WaitForSeconds(0.2f);
        player.GetComponent<Animator>().SetBool("Walking", false);
        rigidbody2d.velocity = Vector2.zero;
        isPlayerMoving = false;

        yield return new WaitForSeconds(2.5f);
        // In ending mode CameraFollow lerps by lerpSpeed / 6, so setting 1 here makes the pan
        // toward Fin move one sixth of the remaining distance per second times deltaTime.
        Camera.main.GetComponent<CameraFollow>().lerpSpeed = 1;
        Camera.main.GetComponent<CameraFollow>().endingTarget = Fin;

        yield return new WaitForSeconds(15);
        Camera.main.GetComponent<GameJolt_Manager>().GiveTrophy(57847); //Ending trophy

        yield return new WaitForSeconds(5);
        // DeleteAll clears every saved key, including the Animal_ keys that Dialogue checks,
        // before scene 2 loads.
        PlayerPrefs.DeleteAll();
        Camera.main.GetComponent<FadeInOut>().sceneToLoad = 2;
        Camera.main.GetComponent<FadeInOut>().isFadingOut = true;
    }

    /// <summary>
    /// Starts 0.18 seconds after the dance begins and plays six chirps 0.4 seconds apart, the last
    /// at 2.18 seconds, just after the 2-second dance ends; it uses the player's AudioSource.
    /// </summary>
    IEnumerator FamilyChirp()
    {
        yield return new WaitForSeconds(0.18f);
        for (int j = 0; j < 6; j++)
        {
            player.GetComponent<AudioSource>().PlayOneShot(chirp, 1);
            yield return new WaitForSeconds(0.4f);
        }
    }
}
