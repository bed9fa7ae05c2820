// Stand-in for the Unity engine: physics as data only (no simulation, no collisions, no hits).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float drag { get; set; }
        public float mass { get; set; } = 1;
        public Vector3 centerOfMass { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public bool freezeRotation
        {
            get => (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation;
            set => constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation;
        }
        public void AddForce(Vector3 force) => velocity += force / (mass > 0 ? mass : 1);
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 1, FreezePositionZ = 2, FreezePosition = 4 | FreezePositionX | FreezePositionZ,
        FreezeRotationZ = 8, FreezeRotation = 16 | FreezeRotationZ,
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }

    // Collision data the game's handlers read; settable so a caller can deliver one.
    public class Collision
    {
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
        public Vector3 relativeVelocity { get; set; }
        public Rigidbody rigidbody { get; set; }
        public Collider collider { get; set; }
        public Transform transform => rigidbody != null ? rigidbody.transform : collider?.transform;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string>
            { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        // Built-in layers keep their numbers; other names get the next free layer from 8 on, stable for the run.
        public static int NameToLayer(string layerName)
        {
            int i = names.IndexOf(layerName);
            if (i >= 0 && layerName != "") return i;
            if (names.Count >= 32) return -1;
            names.Add(layerName);
            return names.Count - 1;
        }
    }
}
