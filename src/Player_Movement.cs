/*
 * Drives the player from input: Update handles chirping, fall drag and animation flags, jumps and
 * keeping the player inside the camera view, while FixedUpdate refreshes the ground check, sets
 * horizontal velocity and turns the sprite. It reads canMove, canChirp, canDie and jumpCount from
 * Player_Manager on the same object, and other scripts call FaceRight when they take control.
 */
using UnityEngine;

public class Player_Movement : MonoBehaviour
{
    public float maxSpeed;
    public float jumpForce;
    private Animator animator;
    private Rigidbody2D rigidbody2d;
    private Player_Manager manager;

    //Sounds
    private AudioSource source;
    public AudioClip hop;
    public AudioClip chirpSound;

    public GameObject chirp;

    public float checkRadius;
    public int tempJumpCount;
    public Transform groundCheck;
    public LayerMask whatIsGround;
    public bool isGrounded;
    public float objectVelocity;
    private Rect cameraRect;
    private Vector3 cameraBottomLeft;
    private Vector3 cameraTopRight;

    public bool facingRight = true;

    public float linearDrag = 6;

    void Start()
    {
        animator = GetComponent<Animator>();
        rigidbody2d = GetComponent<Rigidbody2D>();
        source = GetComponent<AudioSource>();
        manager = GetComponent<Player_Manager>();

        // tempJumpCount is the number of jumps left before landing; it starts at
        // manager.jumpCount.
        tempJumpCount = manager.jumpCount;
    }

    void Update()
    {
        // Time.timeScale is 0 while paused, so chirps and jumps are ignored then.
        if (Input.GetButtonDown("Chirp") && manager.canDie && Time.timeScale > 0)
        {
            Chirp();
        }

        if (rigidbody2d.velocity.y < 0)
        {
            if (Input.GetAxis("Vertical") < 0 && GetComponent<Player_Manager>().canDie)
            {
                // Vertical is negative here, so full down gives a drag of -6; otherwise linearDrag
                // applies while falling, and drag goes back to 0 when vertical velocity is exactly
                // 0.
                rigidbody2d.drag = Input.GetAxis("Vertical") * 6;
            }
            else
            {
                rigidbody2d.drag = linearDrag;
            }

            animator.SetBool("Falling", true);
            animator.SetBool("Jumping", false);
            animator.SetBool("Walking", false);

        }
        else if (rigidbody2d.velocity.y > 0)
        {
            animator.SetBool("Falling", false);
            animator.SetBool("Jumping", true);
        }
        else
        {
            rigidbody2d.drag = 0;
        }

        if (Input.GetButtonDown("Jump") && tempJumpCount > 0 && manager.canMove && Time.timeScale > 0)
        {
            rigidbody2d.AddForce(new Vector2(0, jumpForce));
            source.PlayOneShot(hop);

            animator.SetBool("Falling", false);
            animator.SetBool("Jumping", true);

            tempJumpCount -= 1;
        }

        // This refill runs after the jump in the same Update, and isGrounded is only refreshed in
        // FixedUpdate, so a jump from the ground is restored until the ground check clears.
        if (isGrounded)
        {
            tempJumpCount = manager.jumpCount;

            animator.SetBool("Falling", false);
            animator.SetBool("Jumping", false);
        }

        //Keep the player within screen bounds
        cameraBottomLeft = Camera.main.ScreenToWorldPoint(Vector3.zero);
        cameraTopRight = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight));
        cameraRect = new Rect(cameraBottomLeft.x, cameraBottomLeft.y, cameraTopRight.x - cameraBottomLeft.x, cameraTopRight.y - cameraBottomLeft.y);

        // Example: with a view from x -8 to 8 and y -5 to 5, x is kept in -7.8 to 7.8 and y in
        // -4.5 to 5.5.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, cameraRect.xMin + 0.2f, cameraRect.xMax - 0.2f),
        Mathf.Clamp(transform.position.y, cameraRect.yMin + 0.5f, cameraRect.yMax + 0.5f), transform.position.z);
    }

    void FixedUpdate()
    {
        isGrounded = Physics2D.OverlapCircle(groundCheck.position, checkRadius, whatIsGround);

        var horizontal = Input.GetAxis("Horizontal");

        if (manager.canMove)
        {
            // objectVelocity is added on top of input; with input 0.5, maxSpeed 4 and
            // objectVelocity 1 the velocity is 3.
            rigidbody2d.velocity = new Vector2(horizontal * maxSpeed + objectVelocity, rigidbody2d.velocity.y);
        }

        // The walking flag follows input even when canMove is false.
        animator.SetBool("Walking", Input.GetAxis("Horizontal") != 0 ? true : false);

        if (horizontal > 0 && !facingRight && manager.canMove)
        {
            FlipPlayer();
        }

        else if (horizontal < 0 && facingRight && manager.canMove)
        {
            FlipPlayer();
        }
    }

    void FlipPlayer()
    {
        facingRight = !facingRight;

        Vector3 theScale = transform.localScale;

        theScale.x *= -1;

        transform.localScale = theScale;
    }

    public void FaceRight()
    {
        facingRight = true;

        Vector3 theScale = transform.localScale;

        // Sets the scale to exactly 1 instead of negating it, so the sprite faces right whichever
        // way it faced before, unlike FlipPlayer.
        theScale.x = 1;

        transform.localScale = theScale;
    }

    public void Chirp()
    {

        if (manager.canChirp)
        {
            animator.SetTrigger("Chirping");
            source.PlayOneShot(chirpSound, 0.9f);
            chirp.GetComponent<Animator>().SetTrigger("Chirp");

            // The chirp collider is live for 0.3 seconds, and canChirp stays false until
            // ChirpTimer turns it back on.
            chirp.GetComponent<BoxCollider2D>().enabled = true;
            manager.canChirp = false;
            StartCoroutine(ChirpTimer());
        }
    }

    System.Collections.IEnumerator ChirpTimer()
    {
        yield return new WaitForSeconds(0.3f);
        chirp.GetComponent<BoxCollider2D>().enabled = false;
        manager.canChirp = true;
    }
}
