// Stand-in for the Unity engine (a whole engine, not rebuilt here): plain rigid-body physics with
// unit inertia over one flat ground at y = 0. Other contacts are reported by the program.
using System;

namespace UnityEngine
{
    public enum CollisionDetectionMode
    {
        Discrete,
        ContinuousDynamic
    }

    public class Collider : Component
    {
    }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;

        public Collision(Collider collider, Vector3 normal, Vector3 relativeVelocity)
        {
            this.collider = collider;
            contacts = new[] { new ContactPoint { normal = normal } };
            this.relativeVelocity = relativeVelocity;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            direction.Normalize();
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public float distance;
        public Vector3 normal;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        /// <summary>The flat ground's collider, named "Ground"; it belongs to no scene.</summary>
        internal static readonly Collider Ground = new GameObject("Ground", false).AddComponent<Collider>();

        /// <summary>Hits the ground when the ray starts above it and points down.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            // Unity's Raycast tests the scene's colliders; this stub tests only the ground plane,
            // so a ray starting exactly at y 0 and pointing down hits at distance 0.
            if (ray.origin.y < 0f || ray.direction.y >= 0f)
                return false;
            hitInfo.distance = ray.origin.y / -ray.direction.y;
            hitInfo.normal = Vector3.up;
            return true;
        }

        /// <summary>True when the segment crosses the ground.</summary>
        public static bool Linecast(Vector3 start, Vector3 end) { return (start.y > 0f) != (end.y > 0f); }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public float maxAngularVelocity = 7f;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public CollisionDetectionMode collisionDetectionMode;
        Vector3 force;
        Vector3 torque;
        bool grounded;

        public void AddForce(Vector3 force) { this.force += force; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }
        public void AddRelativeTorque(Vector3 torque) { this.torque += transform.rotation * torque; }
        public void AddRelativeTorque(float x, float y, float z) { AddRelativeTorque(new Vector3(x, y, z)); }

        /// <summary>Moves under the forces of this step, then stops on the ground and reports it.</summary>
        internal void Step(float dt)
        {
            velocity = (velocity + (Physics.gravity + force / mass) * dt) * Math.Max(0f, 1f - drag * dt);
            angularVelocity = (angularVelocity + torque * dt) * Math.Max(0f, 1f - angularDrag * dt);
            if (angularVelocity.magnitude > maxAngularVelocity)
                angularVelocity = angularVelocity * (maxAngularVelocity / angularVelocity.magnitude);
            force = torque = Vector3.zero;

            transform.position += velocity * dt;
            if (angularVelocity.sqrMagnitude > 0f)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt, angularVelocity) * transform.rotation;

            Vector3 position = transform.position;
            if (position.y > 0f)
            {
                // Unity sends OnCollisionExit when a body leaves a collider; this stub only clears
                // the grounded flag, so no exit message is sent.
                grounded = false;
                return;
            }
            Collision contact = new Collision(Physics.Ground, Vector3.up, velocity);
            position.y = 0f;
            transform.position = position;
            if (velocity.y < 0f)
                velocity.y = 0f;
            Engine.Send(gameObject, grounded ? "OnCollisionStay" : "OnCollisionEnter", contact);
            grounded = true;
        }
    }
}
