/*
 * Lets a berry be knocked away by Chirp and feed its motion to the player touching it. On first
 * contact with the player, it stores that object. Only if the player's rigidbody drag is nonzero
 * does it start writing its own x velocity, scaled by speed, into the player's objectVelocity each
 * frame. Leaving contact stops this and zeroes that value.
 */
using UnityEngine;

public class Berry : MonoBehaviour
{
    public float speed;
    GameObject player;

    bool setVelocity;

	void Start ()
    {
    }
	
	void Update ()
    {
        if (setVelocity)
        {
            float playerVelocity = GetComponent<Rigidbody2D>().velocity.x;
            playerVelocity *= speed;
            player.GetComponent<Player_Movement>().objectVelocity = playerVelocity;
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.name == "Chirp")
        {
            Vector2 aDirection = transform.position - collider.gameObject.transform.position;
            aDirection.Normalize();
            // Because the direction is normalized, Chirp always pushes with a force of 2000 away
            // from itself, however close it is.
            GetComponent<Rigidbody2D>().AddForce(aDirection * 2000);
        }
    }

    void OnCollisionEnter2D(Collision2D collider)
    {
        if (collider.gameObject.name == "Player")
        {
            player = collider.gameObject;
            if (player.GetComponent<Rigidbody2D>().drag != 0)
            {
                setVelocity = true;
            }
        }
    }

    void OnCollisionStay2D(Collision2D collider)
    {
        if (collider.gameObject.name == "Player")
        {
            // This runs on every contact step, so holding down gives repeated upward pushes of 80
            // and a tempJumpCount decrement each step.
            if (Input.GetAxis("Vertical") < 0)
            {
                player.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 80));
                player.GetComponent<Player_Movement>().tempJumpCount--;
            }
        }
    }

    void OnCollisionExit2D(Collision2D collider)
    {
        if (collider.gameObject.name == "Player")
        {
            setVelocity = false;
            player.GetComponent<Player_Movement>().objectVelocity = 0;
        }
    }
}
