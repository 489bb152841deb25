/*
 * Pulses the splash animation when the player or a nut enters, while either moves horizontally
 * inside, and when the player leaves. Each pulse sets Hit true, and StopAnimation clears it 0.1
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Splash : MonoBehaviour
{
    Animator animator;

    void Start ()
    {
        animator = GetComponent<Animator>();
    }

    void Update ()
    {
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.name == "Player" || collider.gameObject.name.Contains("Nut"))
        {
            animator.SetBool("Hit", true);
            StartCoroutine(StopAnimation());
        }
    }

    void OnTriggerStay2D(Collider2D collider)
    {
        if (collider.gameObject.name == "Player" || collider.gameObject.name.Contains("Nut"))
        {
            // OnTriggerStay2D runs every physics step, so a moving body starts a new pulse each
            // step, while one with zero x velocity does not.
            if (collider.gameObject.GetComponent<Rigidbody2D>().velocity.x != 0)
            {
                animator.SetBool("Hit", true);
                StartCoroutine(StopAnimation());
            }
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject.name == "Player")
        {
            animator.SetBool("Hit", true);
            StartCoroutine(StopAnimation());
        }
    }

    IEnumerator StopAnimation()
    {
        yield return new WaitForSeconds(0.1f);
        animator.SetBool("Hit", false);
    }
}
