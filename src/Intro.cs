/*
 * Runs the opening cutscene on a timer: the sibling eggs hatch, then the player's egg, the
 * siblings react, and the player bird runs right until, 14.25 seconds after the coroutine starts,
 * this object's FadeInOut fades out. SceneTimer does nothing until something starts it as a
 * coroutine, and Start must have cached the player bird's Rigidbody2D before running begins.
 */
using System.Collections;
using UnityEngine;

public class Intro : MonoBehaviour
{
    public GameObject sibling_1_Egg;
    public GameObject sibling_2_Egg;
    public GameObject player_Egg;
    public GameObject sibling_1_Bird;
    public GameObject sibling_2_Bird;
    public GameObject player_Bird;
    public GameObject sibling_1_Ha;
    public GameObject sibling_2_Ha;
    Rigidbody2D rigidbody2d;
    bool playerRunning;
    AudioSource source;
    public AudioClip hatch;
    public AudioClip crying;
    public bool start;
    private int soundCount; //Keeps track of how many sound effects play

    void Start()
    {
        source = GetComponent<AudioSource>();
        rigidbody2d = player_Bird.GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        if (playerRunning)
        {
            // Held at 2 units per second to the right each frame, keeping vertical velocity so
            // gravity still acts.
            rigidbody2d.velocity = new Vector2(2, rigidbody2d.velocity.y);
        }
    }

    void PlaySound(AudioClip sound, float volume)
    {
        source.PlayOneShot(sound, volume);
        // soundCount marks how far the sound sequence has got: the first hatch needs 0, the second
        // 1 and the crying 2, and each play raises it by one.
        soundCount += 1;
    }

    public IEnumerator SceneTimer()
    {
        yield return new WaitForSeconds(2);
        sibling_1_Egg.GetComponent<Animator>().SetBool("Hatching", true);
        sibling_2_Egg.GetComponent<Animator>().SetBool("Hatching", true);

        yield return new WaitForSeconds(2.8f);
        sibling_1_Bird.SetActive(true);
        sibling_2_Bird.SetActive(true);

        yield return new WaitForSeconds(0.25f);
        sibling_1_Egg.SetActive(false);
        sibling_2_Egg.SetActive(false);

        if (soundCount == 0)
        {
            PlaySound(hatch, 1);
        }

        player_Egg.GetComponent<Animator>().SetBool("Hatching", true);

        yield return new WaitForSeconds(2.8f);
        player_Bird.SetActive(true);

        yield return new WaitForSeconds(0.05f);
        sibling_1_Bird.GetComponent<Animator>().SetInteger("Stage", 1);
        sibling_2_Bird.GetComponent<Animator>().SetInteger("Stage", 1);

        yield return new WaitForSeconds(0.2f);
        player_Egg.SetActive(false);

        if (soundCount == 1)
        {
            PlaySound(hatch, 1);
        }

        yield return new WaitForSeconds(1.25f);
        sibling_1_Bird.GetComponent<Animator>().SetInteger("Stage", 2);
        sibling_2_Bird.GetComponent<Animator>().SetInteger("Stage", 2);
        sibling_2_Bird.GetComponent<SpriteRenderer>().flipX = true;

        sibling_1_Ha.SetActive(true);
        sibling_2_Ha.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        player_Bird.GetComponent<Animator>().SetInteger("Stage", 1);

        if (soundCount == 2)
        {
            PlaySound(crying, 0.25f);
        }

        yield return new WaitForSeconds(1.4f);
        player_Bird.GetComponent<SpriteRenderer>().flipX = false;
        player_Bird.GetComponent<Animator>().SetInteger("Stage", 2);

        // playerRunning makes Update push the bird for the final 3 seconds before the fade.
        playerRunning = true;

        yield return new WaitForSeconds(3);
        // The scene loaded afterwards is whatever sceneToLoad holds on this object's FadeInOut.
        GetComponent<FadeInOut>().isFadingOut = true;

    }
}
