/*
 * A monkey that throws the player sideways when the player enters its trigger, and turns around
 * when Chirp touches it. On entry, the player loses control, has velocity zeroed and is turned to
 * face the throw direction. The player is then pushed by force horizontally with an upward 80.
 * Update gives control back once the player's vertical velocity falls to -1 or lower.
 */
using UnityEngine;

public class Monkey : MonoBehaviour
{
    [Tooltip("0 = Left, 1 = Right")]
    public int direction;
    public float force;
    GameObject player;

    public float throwDistance;
    bool movePlayer;
    /// <summary>
    /// Counts trigger entries since the last exit of any collider, so the throw animation fires
    /// only on the first entry.
    /// </summary>
    int count;

    public float speed;

    void Start ()
    {
    }
	
	void Update ()
    {
		if (movePlayer)
        {
            if (player.GetComponent<Rigidbody2D>().velocity.y <= -1)
            {
                player.GetComponent<Player_Manager>().canMove = true;
                movePlayer = false;
            }
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        count = 0;
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.name == "Player")
        {
            player = collider.gameObject;

            if (count == 0)
            {
                GetComponent<Animator>().SetTrigger("Throw");
            }
            count++;

            player.GetComponent<Player_Manager>().canMove = false;
            player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            switch (direction)
            {
                case 0:
                    if (player.GetComponent<Player_Movement>().facingRight == true)
                        {
                            player.GetComponent<Player_Movement>().facingRight = false;
                            Flip(player);
                        }
                    player.GetComponent<Rigidbody2D>().AddForce(new Vector2(-force, 80));
                    break;
                case 1:
                    if (player.GetComponent<Player_Movement>().facingRight == false)
                        {
                            player.GetComponent<Player_Movement>().facingRight = true;
                            Flip(player);
                        }
                    player.GetComponent<Rigidbody2D>().AddForce(new Vector2(force, 80));
                    break;
                default:
                    break;
            }

            movePlayer = true;
        }
        else if (collider.gameObject.name == "Chirp")
        {
            // Swaps 0 and 1 and mirrors the monkey, so later throws go the other way.
            direction = direction == 0 ? 1 : 0;
            Flip(this.gameObject);
        }
    }

    void Flip(GameObject _object)
    {
        // Mirroring negates the x scale, which also turns the player's sprite whenever facingRight
        // is changed above.
        Vector3 theScale = _object.transform.localScale;
        theScale.x *= -1;
        _object.transform.localScale = theScale;
    }
}
