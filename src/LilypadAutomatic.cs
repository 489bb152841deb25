/*
 * A platform that starts moving along x at speed once the player lands on it and stops within 0.3
 * units of target. While the player touches it, it passes its scaled velocity to the player. While
 * it travels, it lowers the sun and darkens the camera background. After the first landing it
 * keeps moving even when the player leaves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LilypadAutomatic : MonoBehaviour
{
    GameObject player;
    bool setVelocity;
    public float speed;
    public float velocityOffset;
    bool move;

    public GameObject sun;
    public float sunSpeed;
    public Vector2 target;

    bool canChangeColor = true;

	void Start ()
    {
	}
	
	void Update ()
    {
        if (move)
        {
            if (Vector2.Distance(transform.position, target) > 0.3f)
            {
                GetComponent<Rigidbody2D>().velocity = new Vector2(speed, GetComponent<Rigidbody2D>().velocity.y);
                // The sun lerps toward a point 0.01 below its current y at z 800, so it sinks
                // gradually by a fraction of sunSpeed times deltaTime each frame.
                sun.transform.position = Vector3.Lerp(sun.transform.position, new Vector3(sun.transform.position.x, sun.transform.position.y - 0.01f, 800), sunSpeed * Time.deltaTime);
                if (canChangeColor)
                {
                    // canChangeColor lets only one ChangeSkyColor step run at a time. Each step
                    // comes at most every 0.1 seconds and takes 0.0008 from red and 0.0022 from
                    // green. Stepping stops once green reaches 0.63 or lower.
                    if (Camera.main.backgroundColor.g > 0.63f)
                        StartCoroutine(ChangeSkyColor());
                }
            }
            else
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }

        if (setVelocity)
        {
            float playerVelocity = GetComponent<Rigidbody2D>().velocity.x;
            playerVelocity *= velocityOffset;
            player.GetComponent<Player_Movement>().objectVelocity = playerVelocity;
        }
    }

    IEnumerator ChangeSkyColor()
    {
        canChangeColor = false;
        yield return new WaitForSeconds(0.1f);
        Camera.main.backgroundColor = new Color(Camera.main.backgroundColor.r - 0.0008f, Camera.main.backgroundColor.g - 0.0022f, Camera.main.backgroundColor.b);
        canChangeColor = true;
    }

    void OnCollisionEnter2D(Collision2D collider)
    {
        if (collider.gameObject.name == "Player")
        {
            player = collider.gameObject;
            move = true;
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
