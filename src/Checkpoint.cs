/*
 * Marks a checkpoint as reached and records progress in the SaveLoad component on the main camera.
 * A checkpoint whose ID is below the saved value starts already hit. On the first player touch,
 * IDs 1 and 8 switch the music unless PlayerPrefs already holds this ID, and a higher ID is saved.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    Animator animator;
    AudioSource source;
    public AudioClip sound;

    bool hit;

    public int checkpointID;

	void Start ()
    {
        animator = GetComponent<Animator>();
        source = GetComponent<AudioSource>();

        if (Camera.main.GetComponent<SaveLoad>().checkpoint > checkpointID)
        {
            animator.SetBool("Hit", true);
            hit = true;
        }	
	}
	
	void Update ()
    {
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.name == "Player" && !hit)
        {
            if (checkpointID == 1 || checkpointID == 8)
            {
                if (PlayerPrefs.GetInt("Checkpoint") != checkpointID)
                    StartCoroutine(Camera.main.GetComponentInChildren<MusicManager>().SwitchMusic());
            }
            // Only a larger ID is saved, so touching an earlier checkpoint never lowers the stored
            // number.
            if (checkpointID > Camera.main.GetComponent<SaveLoad>().checkpoint)
            {
                Camera.main.GetComponent<SaveLoad>().checkpoint = checkpointID;
                Camera.main.GetComponent<SaveLoad>().Save();
            }

            animator.SetBool("Hit", true);
            source.PlayOneShot(sound, 0.8f);
            hit = true;
        }
    }
}
