/*
 * Rustles the grass when the player, Chirp, an object named Berry, or anything whose name contains
 * Nut enters or leaves its trigger. Both events set Hit true, and StopAnimation clears it 0.1
 * seconds later, so the animator sees a brief pulse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Grass : MonoBehaviour {

    Animator animator;

    // Use this for initialization
    void Start ()
    {
        animator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Every name check is exact except Nut, which matches any name containing it, such as
        // instantiated copies that carry a suffix.
        if (collider.gameObject.name == "Player" || collider.gameObject.name == "Chirp" || collider.gameObject.name == "Berry" || collider.gameObject.name.Contains("Nut"))
        {
            animator.SetBool("Hit", true);
            StartCoroutine(StopAnimation());
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject.name == "Player" || collider.gameObject.name == "Chirp" || collider.gameObject.name == "Berry" || collider.gameObject.name.Contains("Nut"))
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
