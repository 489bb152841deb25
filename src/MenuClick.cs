/*
 * Gates menu input and starts the scene transition. In scene 0, key presses are ignored until the
 * sign-in callback runs. After that, any key makes the camera fade out in scenes below 2. In scene
 * 2, if PlayerPrefs holds a save, the camera fades out; otherwise the menu song and graphics fade
 * and the intro timer starts. canTransition is cleared after each accepted key.
 */
using System.Collections;
using System.Collections.Generic;
using GameJolt.API;
using GameJolt.API.Core;
using GameJolt.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuClick : MonoBehaviour
{
    public AudioSource source;
    public AudioClip sound;

    public GameObject title;
    public GameObject play;
    public GameObject _new;

    public bool canTransition;

    void Start()
    {
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            canTransition = false;
            // The callback sets the flag whatever the success value is.
            MonoSingleton<Manager>.Instance.ShowSignIn(success =>
            {
                canTransition = true;
            });
        }
        
        source = GetComponent<AudioSource>();
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            play.SetActive(HasSave());
            _new.SetActive(!HasSave());
        }
    }


    void Update()
    {
        if (Input.anyKeyDown && canTransition)
        {
            if (SceneManager.GetActiveScene().buildIndex < 2)
            {
                Camera.main.GetComponent<FadeInOut>().isFadingOut = true;
            }
            
            // Confirm either New or Continue
            else if (SceneManager.GetActiveScene().buildIndex == 2)
            {
                if (HasSave())
                {
                    Camera.main.GetComponent<FadeInOut>().isFadingOut = true;
                }
                
                // START FADE FOR INTRO
                else if (play && title)
                {
                    StartCoroutine(FadeSong());
                    
                    StartCoroutine(FadeMenu(title));
                    // This branch runs only when HasSave() is false, so the ternary picks _new.
                    StartCoroutine(FadeMenu(HasSave() ? play : _new));
                }
            }

            // Later key presses do nothing until canTransition is set again.
            canTransition = false;
        }
    }

    bool HasSave()
    {
        if (PlayerPrefs.HasKey("Checkpoint") || PlayerPrefs.HasKey("Deaths"))
            return true;
        
        // GetInt returns 0 for a missing key, so absent indices 0 to 7 count as not collected.
        for (int i = 0; i < 8; i++)
        {
            if (PlayerPrefs.GetInt("Worm_" + i) == 1 || PlayerPrefs.GetInt("Animal_" + i) == 1)
                return true;
        }

        return false;
    }

    IEnumerator FadeSong()
    {
        // Volume is clamped at 0, so the loop ends; at 0.3 per second, fading from 1 takes about
        // 3.3 seconds.
        while (source.volume != 0)
        {
            yield return new WaitForEndOfFrame();
            source.volume -= 0.3f * Time.deltaTime;
        }
        
        source.clip = null;
        source.volume = 1;
    }

    IEnumerator FadeMenu(GameObject item)
    {
        Image image = item.GetComponent<Image>();
        Color color = image.color;

        // Ten steps of 0.1 alpha take about 1.2 seconds for the title and 0.5 seconds for other
        // items.
        for(int i = 0; i < 10; i++)
        {
            color.a -= 0.1f;
            yield return new WaitForSeconds(item == title ? 0.12f : 0.05f);
            item.GetComponent<Image>().color = color;
        }

        StartCoroutine(GetComponent<Intro>().SceneTimer());
    }

}
