using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    // Initializes fields to be set in inspector
    public float moveSpeed;

    private Rigidbody2D rb;
    private Animator anim;

    // Store references to rigidbody and animator components
    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        // Check to see if player is pressing or has an acceleration vector, then move player based on the axis
        if (Input.GetAxis("Horizontal") != 0)
        {
            // Y velocity is always set to 0, so the player never moves vertically.
            rb.velocity = new Vector2(Input.GetAxis("Horizontal") * moveSpeed, 0f);
            // Check if walking to play walking animation
            anim.SetBool("IsWalking", true);
            anim.SetFloat("VelX", rb.velocity.x);
        }
        else if (Input.acceleration.x != 0)
        {
            rb.velocity = new Vector2(Input.acceleration.x * 4 * moveSpeed, 0f);
            // Check if walking to play walking animation
            anim.SetBool("IsWalking", true);
            anim.SetFloat("VelX", rb.velocity.x);
        }
        else
        {
            rb.velocity = Vector2.zero;
            // Check if not walking, then stop walking animation
            anim.SetBool("IsWalking", false);
            anim.SetFloat("VelX", rb.velocity.x);
        }
    }
}
