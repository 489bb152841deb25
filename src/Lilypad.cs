/*
 * A platform that shuttles left and right on a timer and passes its motion to the player touching
 * it. Move restarts itself forever and flips direction each waitTime. Update sets the horizontal
 * velocity from direction and, during player contact, writes that x velocity scaled by
 * velocityOffset into the player's objectVelocity. Leaving contact resets that value to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lilypad : MonoBehaviour
{
    Vector2 initialPosition;
    Vector2 finalPosition;

    public float speed;
    public float velocityOffset;
    GameObject player;

    bool setVelocity;
    bool direction; //true = right

    public float waitTime;
    bool move = true;

    void Start ()
    {
        StartCoroutine(Move());
    }
	
	void Update ()
    {
        if (move)
            GetComponent<Rigidbody2D>().velocity = new Vector2(direction ? speed : -speed, GetComponent<Rigidbody2D>().velocity.y);
        
        if (setVelocity)
        {
            float playerVelocity = GetComponent<Rigidbody2D>().velocity.x;
            playerVelocity *= velocityOffset;
            player.GetComponent<Player_Movement>().objectVelocity = playerVelocity;
        }
	}

    IEnumerator Move()
    {
        move = true;
        yield return new WaitForSeconds(waitTime);
        move = false;
        // direction starts false, so the first leg runs left for waitTime before the first flip.
        direction = !direction;

        StartCoroutine(Move());
    }

    void OnCollisionEnter2D(Collision2D collider)
    {
        if (collider.gameObject.name == "Player")
        {
            player = collider.gameObject;
            setVelocity = true;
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
