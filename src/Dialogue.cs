/*
 * Shows a one-time dialogue when the player enters this trigger: the player is frozen, each
 * message string is typed into textBox one character at a time with a sound, and a button press
 * either completes the current message or moves to the next. Update and the DisplayMessage
 * coroutine talk only through the three bool flags, and ClearMessage is what releases the
 * coroutine from waiting on each finished message.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Dialogue : MonoBehaviour
{
    public Text textBox;
    public GameObject background;
    private AudioSource source;
    public AudioClip bloop;
    public AudioClip antiBloop;
    public string[] message;
    private Player_Movement player;
    private Player_Manager manager;
    public int animalNumber;

    private bool isDisplaying;
    private bool displayFull;
    private bool fullyDisplayed;

    private int[] animalTrophies = { 57479, 57480, 57841, 57842, 57843, 57844 };

    void Start()
    {
        // If the current checkpoint lies to the right of this object, the dialogue is behind the
        // player's restart point and is removed before it can trigger.
        if (Camera.main.GetComponent<SaveLoad>().checkpoints[Camera.main.GetComponent<SaveLoad>().checkpoint].transform.position.x > transform.position.x)
        {
            Destroy(this.gameObject);
        }

        source = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (Input.GetButtonDown("Jump") || Input.GetButtonDown("Chirp") || Input.GetButtonDown("Back"))
        {
            // A press on a finished message clears it, which ends the coroutine's wait loop; a
            // press while typing makes the next typing step show the whole message at once.
            if (fullyDisplayed)
            {
                ClearMessage();
            }

            else if (isDisplaying)
            {
                displayFull = true;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the dialogue runs unless that
        // animal's key holds a nonzero value; animalNumber also indexes animalTrophies, so it must
        // be 0 to 5.
        if (collider.gameObject.name == "Player" && PlayerPrefs.GetInt("Animal_" + animalNumber.ToString()) == 0)
        {
            Camera.main.GetComponent<SaveLoad>().animals[animalNumber] = 1;

            Camera.main.GetComponent<GameJolt_Manager>().GiveTrophy(animalTrophies[animalNumber]); //The trophy Id, looked up from game jolt site (API)

            manager = collider.gameObject.GetComponent<Player_Manager>();
            manager.canMove = false;
            manager.canChirp = false;
            player = collider.gameObject.GetComponent<Player_Movement>();
            player.FaceRight();
            player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

            StartCoroutine(DisplayMessage());
            // Disabling the collider stops the trigger from starting a second coroutine while this
            // one runs.
            GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    IEnumerator DisplayMessage()
    {
        background.SetActive(true);

        for (int j = 0; j < message.Length; j++)
        {
            isDisplaying = true;
            for (int k = 0; k < message[j].Length; k++)
            {
                // Example: "Hi*there" becomes "Hi\nthere"; H and i each append and then wait 0.05
                // seconds, while the line break waits 0.65 seconds before it is appended.
                message[j] = message[j].Replace('*', '\n'); //Convert an astirsk into \n

                if (displayFull)
                {
                    textBox.text = message[j];
                    isDisplaying = false;
                    break;
                }

                if (message[j][k] == '\n')
                {
                    yield return new WaitForSeconds(0.65f);
                    textBox.text += message[j][k];
                }

                else
                {
                    textBox.text += message[j][k];
                    yield return new WaitForSeconds(0.05f);
                }

                source.PlayOneShot(bloop, 0.7f);
            }

            fullyDisplayed = true;

            while (fullyDisplayed)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        background.SetActive(false);

        // manager was set in OnTriggerEnter2D before the coroutine started, so it is assigned by
        // the time control is handed back here.
        manager.canMove = true;
        manager.canChirp = true;
    }

    void ClearMessage()
    {
        isDisplaying = false;
        displayFull = false;
        fullyDisplayed = false;
        textBox.text = string.Empty;
    }
}
