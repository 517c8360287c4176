// Stand-in for Unity's UnityEngine.Rigidbody, ForceMode and CollisionDetectionMode (engine not available here).
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    public enum CollisionDetectionMode
    {
        Discrete = 0,
        Continuous = 1,
        ContinuousDynamic = 2,
        ContinuousSpeculative = 3
    }

    // No physics simulation: forces only change the held velocity (mass 1).
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            bool instant = mode == ForceMode.Impulse || mode == ForceMode.VelocityChange;
            // The velocity changes at once here. Unity applies an added force in the next physics
            // step, so there a velocity read right after AddForce is unchanged.
            velocity = velocity + force * (instant ? 1f : Time.fixedDeltaTime);
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force)
        {
            AddForce(new Vector3(x, y, z), mode);
        }
    }
}
