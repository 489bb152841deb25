/*
 * Eats worms on trigger contact. A collider whose name contains Worm triggers the eating animation
 * and sets that worm's slot in the SaveLoad worms array to 1, except for worm number 9.
 * DestroyWorm then plays the sound after 0.02 seconds and removes the worm 0.09 seconds after
 * that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Eating : MonoBehaviour
{
    Animator animator;
    AudioSource source;
    public AudioClip eat;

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
        if (collider.gameObject.name.Contains("Worm"))
        {
            animator.SetTrigger("Eating");
            if (collider.gameObject.GetComponent<Worm>().wormNumber != 9)
            {
                Camera.main.GetComponent<SaveLoad>().worms[collider.gameObject.GetComponent<Worm>().wormNumber] = 1;
            }
            StartCoroutine(DestroyWorm(collider.gameObject));
        }
    }

    IEnumerator DestroyWorm(GameObject worm)
    {   
        yield return new WaitForSeconds(0.02f);
        source.PlayOneShot(eat, 0.9f);
        yield return new WaitForSeconds(0.09f);
        Destroy(worm);
    }
}
