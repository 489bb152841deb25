/*
 * Keeps progress in PlayerPrefs and restores it on Start: Load moves the player and main camera to
 * the saved checkpoint, while Save writes every field, awards a trophy when exactly eight worm
 * slots hold 1 and, in build scene 3, shows a saving icon for two seconds.
 */
using UnityEngine;
using System.Collections;

public class SaveLoad : MonoBehaviour {

	public int checkpoint=0;
	public int deaths=0;
	public int readSign=0;
	public int[] worms;
	public int[] animals;
	public GameObject[] checkpoints;
	public GameObject player;
	public GameObject savingIcon;
	


	void Start ()
	{
		Load();
	}

	void Update ()
	{
	}
	
    //Salva todas as informações no Player Prefs
	public void Save ()
	{
		int saveCount=0;
		PlayerPrefs.SetInt("Checkpoint", checkpoint);
		PlayerPrefs.SetInt("Deaths", deaths);
		
		PlayerPrefs.SetInt("ReadSign", readSign);
		
		for (int i=0;i<worms.Length;i++)
		{
			PlayerPrefs.SetInt("Worm_"+i, worms[i]);

			if(PlayerPrefs.GetInt("Worm_"+i)==1)
			{
				saveCount++;
			}
		}

		if(saveCount==8)
		{   
			GetComponent<GameJolt_Manager>().GiveTrophy(57846);
		}

		for (int i=0;i<animals.Length;i++)
		{
			PlayerPrefs.SetInt("Animal_"+i, animals[i]);			
		}	
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 3)
		{
		    StartCoroutine (SavingIconTimer());

		}
    }
    //Da load de todas as informações do Player Prefs
	public void Load ()
	{
		// Missing keys read as 0, so a fresh game starts at checkpoints[0]; the index must stay
		// within the checkpoints array.
		checkpoint=PlayerPrefs.GetInt("Checkpoint");
		deaths=PlayerPrefs.GetInt("Deaths");
		readSign=PlayerPrefs.GetInt("ReadSign");
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex==3)
		{
			for (int i=0;i<worms.Length;i++)
			{
				// The current value is the fallback, so slots never saved keep their inspector
				// value.
				worms[i]=PlayerPrefs.GetInt("Worm_"+i, worms[i]);
			}
			for (int i=0;i<animals.Length;i++)
			{
				animals[i]=PlayerPrefs.GetInt("Animal_"+i, animals[i]);
			}
		}
		if (player)
		{
			player.transform.position=checkpoints[checkpoint].transform.position;
			Camera.main.transform.position=player.transform.position;
    }

	}
	
	IEnumerator SavingIconTimer()
	{
		savingIcon.SetActive(true);
		// WaitForSeconds follows scaled time, so if the game is paused the icon stays up until
		// play resumes.
		yield return new WaitForSeconds(2);
		savingIcon.SetActive(false);
	}
	
	}
