/*
 * A thrown nut that Chirp can knock back and that breaks on any collision. A collision plays the
 * hit animation and sound, halves the nut's velocity and destroys it 0.14 seconds later. If the
 * nut struck the player while canDie is true, the player's linearDrag is zeroed and Death is
 * called with the nut.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Nut : MonoBehaviour
{
    Animator animator;
    AudioSource source;
    public AudioClip hit;
	void Start ()
    {
        animator = GetComponent<Animator>();
        source = GetComponent<AudioSource>();
    }
	
	void Update ()
    {
		
	}

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.name == "Chirp")
        {
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            // The rebound direction follows the facing of the Player_Movement on Chirp's parent,
            // with a small upward 25.
            GetComponent<Rigidbody2D>().AddForce(new Vector2(collider.gameObject.GetComponentInParent<Player_Movement>().facingRight ? 100 : -100, 25));
        }
    }

    void OnCollisionEnter2D(Collision2D collider)
    {
        animator.SetTrigger("Hit");
        source.PlayOneShot(hit, 0.8f);
        GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity / 2;

        StartCoroutine(DestroyTimer());
        if (collider.gameObject.name == "Player")
        {
            if (collider.gameObject.GetComponent<Player_Manager>().canDie)
            {
                collider.gameObject.GetComponent<Player_Movement>().linearDrag = 0;
                collider.gameObject.GetComponent<Player_Manager>().Death(this.gameObject);
            }
        }
    }

    IEnumerator DestroyTimer()
    {
        yield return new WaitForSeconds(0.14f);
        Destroy(this.gameObject);
    }
}
