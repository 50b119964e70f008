using UnityEngine;

// Applies to the StrongmanTrigger object
public class ObjectAttaching : MonoBehaviour
{
    // Initializes fields to be set in inspector
    public FixedJoint2D joint;
    public AudioClip attachingSound;
    private ScoreHandler scoreHandler;
    private AudioPlayer audioPlayer;

    private bool hasAttached = false;

    private void Awake()
    {
        // Disables the FixedJoint2D component, then stores references to the score handler and the audio player
        joint.enabled = false;
        audioPlayer = GameObject.Find("Audio").GetComponent<AudioPlayer>();
        scoreHandler = GameObject.Find("ScoreHandler").GetComponent<ScoreHandler>();
    }

    // Called when another 2D collider enters the trigger collider
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the first performer that enters attaches; the destroyer, the player and obstacles
        // never count as a catch.
        if (collision.tag != "Destroyer" && collision.tag != "Player" && collision.tag != "Obstacle")
        {
            // If it hasn't attached to an object yet, attach this strongman to the object, add the strongman to the score, and apply a sound
            if (!hasAttached)
            {
                hasAttached = true;
                joint.enabled = true;
                // The parent's body is used so the joint holds the whole performer and not a child
                // collider.
                joint.connectedBody = collision.GetComponentInParent<Rigidbody2D>();
                // Each attach adds this object once to the score list; ScoreHandler drops it again
                // when it is destroyed.
                scoreHandler.attachedClowns.Add(this.gameObject);
                audioPlayer.PlaySoundEffect(attachingSound, .5f);
            }
        }
    }
}
