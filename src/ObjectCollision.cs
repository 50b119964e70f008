using UnityEngine;

public class ObjectCollision : MonoBehaviour
{
    // Initializes fields to be set in inspector
    public int collisionForce;
    public int scoreCollisionMultiplier;
    public AudioClip collisionSound;
    private AudioPlayer audioPlayer;

    private Rigidbody2D rb;
    private ScoreHandler scoreHandler;

    // Store references to rigidbody, audio player and score handler
    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        audioPlayer = GameObject.Find("Audio").GetComponent<AudioPlayer>();
        scoreHandler = GameObject.Find("ScoreHandler").GetComponent<ScoreHandler>();
    }

    // Called when another 2D collider enters the trigger collider
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // If the attached object is a clown, then add force to make it interesting, and add a collision sound
        if (collision.tag == "Clown")
        {
            // The push grows with the score, for example a force of 10 and a multiplier of 2 at
            // score 5 gives 20, along the thrown object's direction of travel.
            collision.attachedRigidbody.AddForceAtPosition(rb.velocity.normalized * (collisionForce + (scoreHandler.score*scoreCollisionMultiplier)), collision.ClosestPoint(transform.position));
            audioPlayer.PlaySoundEffect(collisionSound, 1);
        }
        else if(collision.tag == "Body")
        {
            // If the collision is with a body, it is a strongman, in which case do the same as the clown, but get the rigidbody of the parent not the child
            collision.GetComponentInParent<Rigidbody2D>().AddForceAtPosition(rb.velocity.normalized * (collisionForce + (scoreHandler.score * scoreCollisionMultiplier)), collision.ClosestPoint(transform.position));
            audioPlayer.PlaySoundEffect(collisionSound, 1);
        }

        // Destroy object after collision
        Destroy(this.gameObject);
    }
}
