/*
 * Switches the game between running and paused when Pause is pressed, but only once the camera
 * fade is fully clear and canPause is set; UnPause handles both directions.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

	public GameObject pauseBackground;
	public GameObject back;
	public GameObject menu;
	public bool canPause=true;
	AudioSource source;
	public AudioClip pause;

	// Use this for initialization
	void Start () {
		source = GetComponent<AudioSource>();
	}
	
	void Update () {
		//Toca o som de pausa e congela a tela
		if (Input.GetButtonDown("Pause")&&Camera.main.GetComponentInChildren<FadeInOut>().alpha==0&&canPause==true)
		{
			UnPause();
		}
	}


	public void UnPause ()
	{
		source.PlayOneShot(pause, 1f);

		// Every check reads timeScale before the last line flips it, so 1 means pausing now: the
		// menu appears and volume drops to 0.2, then goes back to 1 on resume.
		if (Time.timeScale==1)
			source.volume=0.2f;
		else
			source.volume=1f;

		GetComponent<PauseMenu>().enabled = Time.timeScale==1 ? true : false;
		pauseBackground.SetActive(Time.timeScale==1 ? true : false);
		back.SetActive(Time.timeScale==1 ? true : false);
		menu.SetActive(Time.timeScale==1 ? true : false);
		Time.timeScale = Time.timeScale==0 ? 1 : 0;
	}
}
