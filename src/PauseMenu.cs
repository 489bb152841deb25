/*
 * Runs while paused: vertical input moves the highlight between the back and menu entries, playing
 * a sound only when the choice changes, and Jump or Chirp confirms the choice through
 * Pause.UnPause.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {

	public GameObject back;
	public GameObject menu;
	AudioSource source;
	public AudioClip pause;
	public bool backSelected=true;

	void Start () {
		source = GetComponent<AudioSource>();
	}
	void Update ()
	{
		if(Input.GetAxisRaw("Vertical")>0)
		{
			if (backSelected==false)
			{
				source.PlayOneShot(pause, 1f);
			}
			backSelected=true;
			back.GetComponent<Animator>().SetBool("Selected", true);
			menu.GetComponent<Animator>().SetBool("Selected", false);
		}
		else
		{
			// Buttons are read only when the vertical axis is at rest, so a press while holding up
			// or down is ignored.
			if(Input.GetAxisRaw("Vertical")<0)
			{
				if (backSelected==true)
				{
					source.PlayOneShot(pause, 1f);
				}
				backSelected=false;
				back.GetComponent<Animator>().SetBool("Selected", false);
				menu.GetComponent<Animator>().SetBool("Selected", true);
			}
			else if (Input.GetButtonDown("Jump")||Input.GetButtonDown("Chirp"))
			{
				if(backSelected)
				{
					GetComponent<Pause>().UnPause();
				}
				else
				{
					// Choosing menu freezes the player and starts a fade toward scene 2, then
					// still unpauses so timeScale returns to 1.
					GameObject.Find("Player").GetComponent<Player_Manager>().canMove=false;
					GameObject.Find("Player").GetComponent<Player_Manager>().canChirp=false;
					Camera.main.GetComponent<FadeInOut>().sceneToLoad=2;
					Camera.main.GetComponent<FadeInOut>().isFadingOut=true;
					GetComponent<Pause>().UnPause();
				}
			}
			else if (Input.GetButtonDown("Chirp")||Input.GetButtonDown("Back"))
			{
				GetComponent<Pause>().UnPause();
			}
		}
	}
}
