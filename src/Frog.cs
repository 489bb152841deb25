/*
 * Plays a hop animation and sound at random intervals of 2 to 10 seconds while the frog is
 * visible. HopTimer restarts itself after each hop, and becoming invisible ends the chain through
 * StopAllCoroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Frog : MonoBehaviour
{
    Animator animator;
    public GameObject player;
    AudioSource source;
    public AudioClip hop;

    void Start()
    {
        animator = GetComponent<Animator>();
        source = GetComponent<AudioSource>();
    }
	
	void Update()
    {
		
	}

    void OnBecameVisible()
    {
        StartCoroutine(HopTimer());
    }

    void OnBecameInvisible()
    {
        StopAllCoroutines();
    }

    IEnumerator HopTimer()
    {
        yield return new WaitForSeconds(Random.Range(2f, 10f));
        animator.SetTrigger("Hop");
        source.PlayOneShot(hop, 0.9f);
        
        StartCoroutine(HopTimer());
    }
}
