/*
 * Handles player death. Death and Drowning each turn off canMove and canDie, drop worms collected
 * since the last save, trigger an animation, then start two coroutines. HurtTimer waits 0.1
 * seconds, counts and saves the death through the main camera's SaveLoad, and stops the body.
 * FadeTimer later sets the camera's fade-out flag.
 */
using UnityEngine;
using System.Collections;

public class Player_Manager : MonoBehaviour
{
    public bool canMove = true;
    public bool canDie = true;
    public bool canChirp = true;

    public bool thrown;

    public int jumpCount;

    public AudioClip death;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Death(GameObject Object)
    {
        // Remove collectables from previous checkpoint

        for (int i = 0; i < Camera.main.GetComponent<SaveLoad>().worms.Length; i++)
        {
            // A worm stored as 0 in PlayerPrefs but marked 1 in SaveLoad was picked up after the
            // last save, so it is reset to 0.
            if (PlayerPrefs.GetInt("Worm_" + i) == 0)
            {
                if (Camera.main.GetComponent<SaveLoad>().worms[i] == 1)
                {
                    Camera.main.GetComponent<SaveLoad>().worms[i] = 0;
                }
            }
        }

        canMove = false;
        canDie = false;
        GetComponent<Animator>().SetTrigger("Dying");

        GetComponent<Player_Movement>().linearDrag = 0;

        GetComponent<AudioSource>().PlayOneShot (death, 0.9f);

        // Points from the killing object to the player. Normalizing it makes the force of 80 the
        // same at any distance.
        Vector2 DeathDirection = (this.transform.position - Object.transform.position);
        DeathDirection.Normalize();

        GetComponent<Rigidbody2D>().AddForce(DeathDirection*80);

        StartCoroutine(HurtTimer());
        StartCoroutine(FadeTimer(2f));
    }

  public void Drowning()
  {
      for (int i = 0; i < Camera.main.GetComponent<SaveLoad>().worms.Length; i++)
      {
          if (PlayerPrefs.GetInt("Worm_" + i) == 0)
          {
              if (Camera.main.GetComponent<SaveLoad>().worms[i] == 1)
              {
                  Camera.main.GetComponent<SaveLoad>().worms[i] = 0;
              }
          }
      }

      canMove = false;
      canDie = false;
      GetComponent<Animator>().SetTrigger("Drowning");

      GetComponent<Player_Movement>().linearDrag = 50;

      StartCoroutine(HurtTimer());
      StartCoroutine(FadeTimer(4f));

  }

    IEnumerator HurtTimer()
    {
        yield return new WaitForSeconds(0.1f);
        
       
        Camera.main.GetComponent<SaveLoad>().deaths++;
        Camera.main.GetComponent<SaveLoad>().Save();

        // The trophy is given only when the stored count is exactly 100.
        if (PlayerPrefs.GetInt("Deaths") == 100)
        {
            Camera.main.GetComponent<GameJolt_Manager>().GiveTrophy(57845);
        }
        // Runs 0.1 seconds after the knockback force, so the push lasts only that long.
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    IEnumerator FadeTimer(float time)
    {
        yield return new WaitForSeconds(time);

        Camera.main.GetComponent<FadeInOut>().isFadingOut = true;
    }
}
