/*
 * Reacts to things entering this water trigger: a player that can die is sent into Drowning, any
 * other player gets a splash placed 0.22 units above it, both with the water sound, and objects
 * whose name contains Fish play their own splash on entering and leaving.
 */
using UnityEngine;

public class Water : MonoBehaviour
{
    public GameObject splash;

    public AudioClip water;

    void Start()
    {

    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.name == "Player" && collider.gameObject.GetComponent<Player_Manager>().canDie)
        {
            collider.gameObject.GetComponent<Player_Manager>().Drowning();
            collider.GetComponent<AudioSource>().PlayOneShot(water, 0.6f);
        }

        else if (collider.gameObject.name == "Player")
        {
            splash.transform.position = new Vector2(collider.gameObject.transform.position.x, collider.gameObject.transform.position.y + 0.22f);
            collider.GetComponent<AudioSource>().PlayOneShot(water, 0.6f);
            splash.GetComponent<Animator>().SetTrigger("Splash");
        }

        // This check is separate from the player branches, so it runs for every collider that
        // enters.
        if (collider.gameObject.name.Contains("Fish"))
        {
            collider.gameObject.GetComponent<Fish>().splash.GetComponent<Animator>().SetTrigger("Splash");
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject.name.Contains("Fish"))
        {
            collider.gameObject.GetComponent<Fish>().splash.GetComponent<Animator>().SetTrigger("Splash");
        }
    }
}
