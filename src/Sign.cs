/*
 * A sign that freezes the player and types a series of messages into a UI text box. Touching it
 * sets readSign in SaveLoad, disables player movement and chirping, and starts DisplayMessage.
 * This happens once, because the box collider is then disabled. Update turns presses of Jump,
 * Chirp or Back into one of two actions: finishing the current message at once or, when it is
 * complete, clearing it so the coroutine moves to the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Sign : MonoBehaviour
{
    public Text textBox;
    public GameObject background;
    AudioSource source;
    public AudioClip bloop;
    public AudioClip antiBloop;

    public string[] message;

    Player_Movement player;
    Player_Manager manager;

    bool isDisplaying;
    bool displayFull;
    bool fullyDisplayed;

    void Start ()
    {
        // A sign that lies left of the saved checkpoint's position is removed, so it is not shown
        // again once that checkpoint has been passed.
        if (Camera.main.GetComponent<SaveLoad>().checkpoints[Camera.main.GetComponent<SaveLoad>().checkpoint].transform.position.x > transform.position.x)
            Destroy(this.gameObject);

        source = GetComponent<AudioSource>();
    }
	
	void Update ()
    {
        if (Input.GetButtonDown("Jump") || Input.GetButtonDown("Chirp") || Input.GetButtonDown("Back"))
        {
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
        if (collider.gameObject.name == "Player")
        {
            Camera.main.GetComponent<SaveLoad>().readSign = 1;
            manager = collider.gameObject.GetComponent<Player_Manager>();
            manager.canMove = false;
            manager.canChirp = false;
            player = collider.gameObject.GetComponent<Player_Movement>();
            player.FaceRight();
            player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            
            StartCoroutine(DisplayMessage());
            GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    IEnumerator DisplayMessage()
    {
        background.SetActive(true);
        for (int j = 0; j < message.Length; j++)
        {
            isDisplaying = true;
            for (int i = 0; i < message[j].Length; i++)
            {
                // A '*' in a message stands for a line break, and the replaced string is stored
                // back into message.
                message[j] = message[j].Replace('*', '\n');
                if (displayFull)
                {
                    textBox.text = message[j];
                    isDisplaying = false;
                    break;
                }
                else if (message[j][i] == '\n')
                {
                    // A line break waits 0.65 seconds before it appears, other characters wait
                    // 0.05 seconds after, and a bloop plays for each character typed.
                    yield return new WaitForSeconds(0.65f);
                    textBox.text += message[j][i];
                }
                else
                {
                    textBox.text += message[j][i];
                    yield return new WaitForSeconds(0.05f);
                }
                source.PlayOneShot(bloop, 0.7f);
            }
            fullyDisplayed = true;

            // Waits frame by frame until ClearMessage resets fullyDisplayed, which also empties
            // the box for the next message.
            while (fullyDisplayed)
                yield return new WaitForEndOfFrame();
        }

        background.SetActive(false);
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
