// Stand-in for the Unity engine: bodies, colliders, joints, camera, animator and sound, with no
// physics solving, rendering or audio device.
namespace UnityEngine
{
    // Velocity moves the object each frame; forces change velocity and spin at once.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;

        public void AddForce(Vector2 force) => velocity += force;

        public void AddForceAtPosition(Vector2 force, Vector2 position)
        {
            AddForce(force);
            var arm = position - (Vector2)transform.position;
            AddTorque(arm.x * force.y - arm.y * force.x);
        }

        public void AddTorque(float torque) => angularVelocity += torque;
    }

    // Has no shape: the host reports its contacts, and its closest point is its position.
    public class Collider2D : Behaviour
    {
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public Vector2 ClosestPoint(Vector2 position) => transform.position;
    }

    public class CircleCollider2D : Collider2D
    {
        public Vector2 offset;
    }

    // Keeps what it holds; nothing solves it.
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class FixedJoint2D : Joint2D { }

    public class HingeJoint2D : Joint2D { }

    public class Camera : Behaviour
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> parameters = new();

        public void SetBool(string name, bool value) => parameters[name] = value ? 1f : 0f;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => GetFloat(name) != 0f;
        public float GetFloat(string name) => parameters.GetValueOrDefault(name);
    }

    public class AudioClip : Object
    {
        public float length;
    }

    // Stands in for the speaker: a sound played is a line on the console.
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine($"  sound: {clip.name} at volume {volumeScale}");
    }
}
