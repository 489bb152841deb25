/*
 * A fish that rises from its start point, falls back under physics, rests, then rises again,
 * killing the player on contact while canDie holds. Update eases it up while the rigidbody is
 * kinematic until it is within 0.1 of startPoint.y plus height, then makes the rigidbody dynamic.
 * Once it is back near the start, it turns kinematic and stops, and Pause restores both flags
 * after waitTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fish : MonoBehaviour
{
    Vector2 startPoint;

    public GameObject splash;
    public float height = 5f;
    public float waitTime = 1.3f;
    public bool moveUp = true;
    public bool canMove = true;

	void Start ()
    {
        startPoint = transform.position;
    }
	
	void Update ()
    {
        // The lerp factor is PingPong of deltaTime times 3, so each frame closes a fraction of the
        // gap that depends on frame rate, for example about 0.05 at 60 frames per second.
        if (moveUp && canMove)
            transform.position = Vector3.Lerp(transform.position, new Vector2(transform.position.x, startPoint.y + height), Mathf.PingPong(Time.deltaTime * 3, 1));
        
        #region Performance
        if (moveUp)
        {
            if (Vector2.Distance(transform.position, new Vector2(transform.position.x, startPoint.y + height)) < 0.1f)
            {
                moveUp = false;
                GetComponent<Rigidbody2D>().isKinematic = false;
                StopAllCoroutines();
                return;
            }
        }
        #endregion

        if (!moveUp)
        {
            if (Vector2.Distance(transform.position, new Vector2(transform.position.x, startPoint.y)) < 0.2f || 
                Vector2.Distance(transform.position, new Vector2(transform.position.x, startPoint.y - 0.2f)) < 0.2f)
            {
                GetComponent<Rigidbody2D>().isKinematic = true;
                canMove = false;
                StartCoroutine(Pause());
            }
        }
    }

    IEnumerator Pause()
    {
        yield return new WaitForSeconds(waitTime);
        moveUp = true;
        canMove = true;
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.name == "Player" && collider.gameObject.GetComponent<Player_Manager>().canDie)
        {
            collider.gameObject.GetComponent<Player_Manager>().Death(this.gameObject);
        }
    }
}
