/*
 * An enemy that turns toward the player and spits nuts at them. While it is visible, within 6
 * units of the player, and the player's canDie is true, Update starts SpitNut. SpitNut clears
 * canSpit for two seconds, so one nut is fired per interval.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Deku : MonoBehaviour
{
    bool onCamera;
    bool canSpit = true;
    SpriteRenderer sprite;
    public GameObject player;
    public GameObject nutPrefab;
    public GameObject spitSpawnLeft;
    public GameObject spitSpawnRight;

    void Start ()
    {
        sprite = GetComponent<SpriteRenderer>();
    }
	
	void Update ()
    {
        sprite.flipX = player.transform.position.x > transform.position.x ? true : false;

        if (onCamera && canSpit && player.GetComponent<Player_Manager>().canDie && Vector2.Distance(transform.position, player.transform.position) < 6)
            StartCoroutine(SpitNut());
	}

    void OnBecameVisible()
    {
        onCamera = true;
    }

    void OnBecameInvisible()
    {
        onCamera = false;
    }

    IEnumerator SpitNut()
    {
        canSpit = false;
        // flipX is true when the player is to the right, which selects the right spawn point and a
        // positive x force.
        GameObject nut = Instantiate(nutPrefab, sprite.flipX ? spitSpawnRight.transform.position : spitSpawnLeft.transform.position, Quaternion.identity);
        nut.GetComponent<Rigidbody2D>().AddForce(new Vector2(sprite.flipX ? 100 : -100, 20));
        yield return new WaitForSeconds(2);
        canSpit = true;
    }
}
