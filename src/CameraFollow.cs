using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public GameObject player;
    public float lerpSpeed;
    public float playerBuffer;
    public BoxCollider2D Bounds;
    private Vector2 min; //Camera bounds
    private Vector2 max; //Camera bounds
    public bool endingScene;
    public GameObject endingTarget;

    /// <summary>
    /// The bounds are read before the box is switched off, so they are fixed for the whole scene.
    /// </summary>
    void Start()
    {
        //Getting the edges of the bounding box, hence why I use .min and .max
        min = Bounds.bounds.min; //Bottom left corner of the box
        max = Bounds.bounds.max; //Top right corner of the box

        Bounds.enabled = false;
    }

    void FixedUpdate()
    {
        if (player != null)
        {
            if (!endingScene)
            {
                // This is a square dead zone: the camera only moves once the player is more than
                // playerBuffer away on either axis.
                if (player.transform.position.x > transform.position.x + playerBuffer || player.transform.position.x < transform.position.x - playerBuffer || player.transform.position.y > transform.position.y + playerBuffer || player.transform.position.y < transform.position.y - playerBuffer)
                {
                    // Z is pinned to -10 so the camera stays in front of the 2D scene.
                    transform.localPosition = transform.position == player.transform.position ? transform.position : Vector3.Lerp(transform.position, new Vector3(player.transform.position.x, player.transform.position.y, -10), lerpSpeed * Time.deltaTime);
                }

                // Half the view width is the ortho size times the aspect ratio. For example, size
                // 5 at 16:9 gives about 8.9 units, so the Bounds box must be wider than about
                // 17.8.
                var camSize = Camera.main.orthographicSize * ((float)Screen.width / Screen.height);

                //The first Clamp handles the X axis of our camera and the second one Y
                transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x, min.x + camSize, max.x - camSize), Mathf.Clamp(transform.localPosition.y, min.y + Camera.main.orthographicSize, max.y - Camera.main.orthographicSize), transform.localPosition.z);
            }

            else
            {
                // The ending pan ignores Bounds and the dead zone, and it eases at a sixth of
                // lerpSpeed.
                transform.localPosition = Vector3.Lerp(transform.position, new Vector3(endingTarget.transform.position.x, endingTarget.transform.position.y, -10), (lerpSpeed / 6) * Time.deltaTime);
            }
        }
    }
}
