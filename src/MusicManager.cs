using System.Collections;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public bool switchingMusic;

    AudioSource source;

    public AudioSource somber;
    public AudioSource happy;
    public float fadeSpeed = 0.45f;

    void Start()
    {
        source = GetComponent<AudioSource>();
        SetClip();
    }

    void Update()
    {

    }

    /// <summary>
    /// Fades out at fadeSpeed per second, swaps which track is enabled at 0, then fades the new one
    /// in from 0. At 0.45 each leg takes about 2.2 s. It relies on volume clamping to hit 0 and 1
    /// exactly.
    /// </summary>
    public IEnumerator SwitchMusic()
    {
        bool fadingIn = false;
        bool fadingOut = true;

        while (true)
        {
            if (fadingIn)
            {
                if (source.volume == 1)
                {
                    break;
                }
            }
            if (fadingOut && source.volume == 0)
            {
                somber.enabled = !somber.enabled;
                happy.enabled = !happy.enabled;
                source = somber.enabled ? somber : happy;
                source.volume = 0;
                fadingOut = false;
                fadingIn = true;
            }
            else if (fadingIn && source.volume < 1)
            {
                source.volume += fadeSpeed * Time.deltaTime;
            }
            else if (fadingOut && source.volume > 0)
            {
                source.volume -= fadeSpeed * Time.deltaTime;
            }

            yield return new WaitForEndOfFrame();
        }
        
    }

    public void SetClip()
    {
        // Checkpoints 1 to 7 play the happy track. Anything else, including no saved checkpoint
        // (GetInt gives 0), plays the somber one.
        if (PlayerPrefs.GetInt("Checkpoint") < 1 || PlayerPrefs.GetInt("Checkpoint") > 7)
        {
            source = somber;
            happy.enabled = false;
        }
        else
        {
            source = happy;
            somber.enabled = false;
        }
    }
}
