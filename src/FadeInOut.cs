/*
 * Draws fadeTexture over the whole screen with an alpha that falls while isFadingOut is false and
 * rises while it is true, ramping AudioListener.volume along with it; when alpha reaches 1 it
 * loads sceneToLoad, or quits if that is -1. Alpha starts at 1, so each scene opens black and
 * fades in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeInOut : MonoBehaviour
{
    public bool isFadingOut;
    public float fadeSpeed = 0.45f;
    public Texture2D fadeTexture;
    public int sceneToLoad;

    private int drawDepth = -1000;
    public float alpha = 1f;
    private float fadeDirection = -1;

    void Start()
    {
    }

    public void FadeToNextScene(int sceneIndex)
    {
        sceneToLoad = sceneIndex;
        isFadingOut = true;
    }

    void OnGUI()
    {
        // fadeDirection is -1, so fading out adds fadeSpeed per second and fading in subtracts
        // twice that; at 0.45, going from 0 to 1 takes about 2.2 seconds and back about 1.1.
        alpha += isFadingOut ? -fadeDirection * fadeSpeed * Time.deltaTime : fadeDirection * fadeSpeed * 2 * Time.deltaTime;
        alpha = Mathf.Clamp01(alpha);

        if (isFadingOut)
        {
            if (AudioListener.volume > 0)
            {
                AudioListener.volume -= fadeSpeed * Time.deltaTime;
            }

            else if (!GetComponent<AudioSource>().isPlaying) //When the volume is completley off, play the sound effect we use to fade!
            {
                GetComponent<AudioSource>().Play();
            }
        }

        else if (!isFadingOut && AudioListener.volume <= .8f) //Check if the volume is less than its default
        {
            AudioListener.volume += fadeSpeed * Time.deltaTime; //Increase the volume
        }

        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);

        // Clamp01 lets alpha land on exactly 1, so this test is met once the fade-out completes.
        if (alpha == 1)
        {
            if (sceneToLoad == -1)
            {
                Application.Quit();
            }

            else
            {
                SceneManager.LoadScene(sceneToLoad);
            }
        }

        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
    }
}
