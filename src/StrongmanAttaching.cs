using UnityEngine;

// Applies to the Strongman Sprite
public class StrongmanAttaching : MonoBehaviour
{
    // Initializes fields to be set in inspector
    public HingeJoint2D joint;
    public AudioClip attachingSound;
    public float balanceForce;
    public AudioPlayer audioPlayer;
    public ScoreHandler scoreHandler;

    private bool hasAttached = false;
    private bool isHoldingTight = false;

    private void Awake()
    {
        joint.enabled = false;
    }

    private void Update()
    {
        if (hasAttached)
        {
            // Auto-Release, also of a held body that was destroyed
            if(!joint.connectedBody || joint.connectedBody.transform.position.y < transform.position.y + gameObject.GetComponent<CircleCollider2D>().offset.y)
            {
                joint.enabled = false;
                hasAttached = false;
            }

            // Balancing
            if (joint.connectedBody && Input.GetAxis("Horizontal") != 0f)
            {
                // The push is opposite to the input, so walking one way leans the stack back
                // toward the other and keeps it balanced.
                joint.connectedBody.AddForce(new Vector2(-Input.GetAxis("Horizontal"), 0) * balanceForce * Time.deltaTime);
            }
        }
    }

    // Called when another 2D collider enters the trigger collider
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // If the strongman has not attached to an object, and the colliding object is a clown, with a y position higher than the hinge on the strongman, then attach this strongman to the clown, add the strongman to the score, and apply a sound
        if (!hasAttached && collision.tag == "Clown" && collision.transform.position.y > transform.position.y + gameObject.GetComponent<CircleCollider2D>().offset.y)
        {
            hasAttached = true;
            joint.connectedBody = collision.GetComponentInParent<Rigidbody2D>();
            joint.enabled = true;
            // A performer with a parent is counted by its root object, matching the body the joint
            // holds. One caught again after a let-go is still counted, so its old entry goes first.
            scoreHandler.attachedClowns.Remove(joint.connectedBody.gameObject);
            if (collision.transform.parent)
            {
                scoreHandler.attachedClowns.Add(collision.transform.parent.gameObject);
            }
            else
            {
                scoreHandler.attachedClowns.Add(collision.transform.gameObject);
            }
            audioPlayer.PlaySoundEffect(attachingSound, .5f);
        }
    }
}
