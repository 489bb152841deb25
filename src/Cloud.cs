/*
 * Slides the object back and forth between its start and a point 20 units to the left, at a rate
 * set by speed.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    Vector2 initial;
    Vector2 final;
    public float speed;

	void Start ()
    {
        initial = transform.position;
        final = new Vector2(initial.x - 20, initial.y);
    }
	
	void Update ()
    {
        transform.position = Vector3.Lerp(initial, final, Mathf.PingPong(Time.time * speed, 1));
    }
}
