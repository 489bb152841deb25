/*
 * Kills the player on collision by calling Death with the thorns, but only while the player's
 * canDie is true.
 */
using UnityEngine;

public class Thorns : MonoBehaviour
{
	void Start ()
    {
	}
	
	void Update ()
    {
	}

    void OnCollisionEnter2D(Collision2D collider)
    {
        if (collider.gameObject.name == "Player" && collider.gameObject.GetComponent<Player_Manager>().canDie)
        {
            collider.gameObject.GetComponent<Player_Manager>().Death(this.gameObject);
        }
    }
}
