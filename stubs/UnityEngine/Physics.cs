// Stand-in for the Unity engine: sphere-only physics, triggers and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;
using Pairs = System.Collections.Generic.Dictionary<long, (UnityEngine.SphereCollider a, UnityEngine.SphereCollider b)>;

namespace UnityEngine;

/// <summary>Base of colliders; only SphereCollider takes part in physics.</summary>
public class Collider : Behaviour
{
    public bool isTrigger;

    /// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
    public Rigidbody attachedRigidbody
    {
        get
        {
            for (Transform t = transform; t != null; t = t.parentRef)
            {
                Rigidbody rb = t.go.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    return rb;
                }
            }
            return null;
        }
    }

    internal bool live => enabled && !destroyed && go.activeInHierarchy && go.inScene;
}

public class SphereCollider : Collider
{
    public float radius = 0.5f;
    /// <summary>Offset from the object, in its own axes.</summary>
    public Vector3 center;

    internal Vector3 worldCenter => transform.position + transform.rotation * center;
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    public bool isKinematic;
    // World-space force to apply at the next fixed step.
    internal Vector3 force;

    /// <summary>A force in the body's own axes, applied over the next fixed step.</summary>
    public void AddRelativeForce(Vector3 f) => force += transform.rotation * f;

    public void AddRelativeForce(float x, float y, float z) => AddRelativeForce(new Vector3(x, y, z));
}

public struct ContactPoint
{
    /// <summary>Points from the other collider toward the receiver.</summary>
    public Vector3 normal;
    public Vector3 point;
}

public class Collision
{
    /// <summary>The other collider.</summary>
    public Collider collider;
    public ContactPoint[] contacts;
}

public struct RaycastHit
{
    public Collider collider;
    public Vector3 point;
    public float distance;
}

public struct LayerMask
{
    /// <summary>"Default" is 0 and "Interactable" 8; any other name is -1.</summary>
    public static int NameToLayer(string layerName) =>
        layerName == "Default" ? 0 : layerName == "Interactable" ? 8 : -1;

    public static int GetMask(params string[] layerNames)
    {
        int mask = 0;
        foreach (string n in layerNames)
        {
            int layer = NameToLayer(n);
            if (layer >= 0)
            {
                mask |= 1 << layer;
            }
        }
        return mask;
    }
}

public static class Physics
{
    internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

    // Pairs touching at the last step, keyed by collider ids.
    private static Pairs triggers = new();
    private static Pairs contacts = new();

    internal static void Clear()
    {
        triggers.Clear();
        contacts.Clear();
    }

    private static long Key(Object a, Object b) => ((long)a.id << 32) | (uint)b.id;

    private static List<SphereCollider> Colliders() => Scene.components.OfType<SphereCollider>().Where(s => s.live).ToList();

    // Distance between centres and its direction from b to a, in double precision.
    private static double Gap(SphereCollider a, SphereCollider b, out Vector3 normal)
    {
        Vector3 pa = a.worldCenter, pb = b.worldCenter;
        double dx = (double)pa.x - pb.x, dy = (double)pa.y - pb.y, dz = (double)pa.z - pb.z;
        double d = Math.Sqrt(dx * dx + dy * dy + dz * dz);
        normal = d > 1e-9 ? new Vector3((float)(dx / d), (float)(dy / d), (float)(dz / d)) : Vector3.up;
        return d;
    }

    /// <summary>One fixed step: move bodies, push them out of solids, then send messages.</summary>
    internal static void Step(float dt)
    {
        List<Rigidbody> bodies = Scene.components.OfType<Rigidbody>().Where(rb => rb.go.activeInHierarchy && rb.go.inScene).ToList();
        foreach (Rigidbody rb in bodies)
        {
            if (!rb.isKinematic)
            {
                rb.velocity += (rb.force + gravity) * dt;
                rb.transform.position += rb.velocity * dt;
            }
            rb.force = Vector3.zero;
        }
        bodies.RemoveAll(rb => rb.isKinematic);

        List<SphereCollider> cols = Colliders();
        Pairs touching = new();
        var stays = new List<(GameObject, Collision)>();
        foreach (Rigidbody rb in bodies)
        {
            foreach (SphereCollider bc in cols.Where(c => c.go == rb.go && !c.isTrigger))
            {
                foreach (SphereCollider oc in cols)
                {
                    if (oc.isTrigger || oc.go == rb.go)
                    {
                        continue;
                    }
                    double gap = Gap(bc, oc, out Vector3 n);
                    double depth = bc.radius + oc.radius - gap;
                    // The parent walk for the body's own children only where spheres overlap.
                    if (depth <= 0 || oc.attachedRigidbody == rb)
                    {
                        continue;
                    }
                    rb.transform.position += n * (float)depth;
                    float into = Vector3.Dot(rb.velocity, n);
                    if (into < 0)
                    {
                        rb.velocity -= n * into;
                    }
                    touching[Key(bc, oc)] = (bc, oc);
                    ContactPoint cp = new ContactPoint { normal = n, point = oc.worldCenter + n * oc.radius };
                    stays.Add((rb.go, new Collision { collider = oc, contacts = new[] { cp } }));
                }
            }
        }

        Pairs overlapping = new();
        for (int i = 0; i < cols.Count; i++)
        {
            for (int j = i + 1; j < cols.Count; j++)
            {
                SphereCollider a = cols[i], b = cols[j];
                if (a.go != b.go && (a.isTrigger || b.isTrigger) && Gap(a, b, out _) < a.radius + b.radius)
                {
                    overlapping[Key(a, b)] = (a, b);
                }
            }
        }

        foreach ((GameObject go, Collision c) in stays)
        {
            Scene.Send(go, "OnCollisionStay", c);
        }
        foreach (var p in contacts)
        {
            if (!touching.ContainsKey(p.Key))
            {
                Scene.Send(p.Value.a.go, "OnCollisionExit", new Collision { collider = p.Value.b, contacts = new ContactPoint[0] });
            }
        }
        contacts = touching;

        foreach (var p in overlapping)
        {
            SendTrigger(p.Value, triggers.ContainsKey(p.Key) ? "OnTriggerStay" : "OnTriggerEnter");
        }
        foreach (var p in triggers)
        {
            if (!overlapping.ContainsKey(p.Key))
            {
                SendTrigger(p.Value, "OnTriggerExit");
            }
        }
        triggers = overlapping;
    }

    // To both sides (and to a Rigidbody on a parent), each getting the other's collider.
    private static void SendTrigger((SphereCollider a, SphereCollider b) pair, string message)
    {
        SendTo(pair.a, pair.b, message);
        SendTo(pair.b, pair.a, message);
    }

    private static void SendTo(Collider self, Collider other, string message)
    {
        Scene.Send(self.go, message, other);
        Rigidbody rb = self.go.destroyed ? null : self.attachedRigidbody;
        if (rb != null && rb.go != self.go)
        {
            Scene.Send(rb.go, message, other);
        }
    }

    /// <summary>
    /// The nearest enabled collider (triggers included) on the mask's layers that the ray
    /// enters within maxDistance; a sphere holding the origin is not hit.
    /// </summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
    {
        hitInfo = default;
        Vector3 dir = direction.normalized;
        if (dir.sqrMagnitude == 0f)
        {
            return false;
        }
        double best = double.MaxValue;
        foreach (SphereCollider c in Colliders())
        {
            if ((layerMask & (1 << c.go.layer)) == 0)
            {
                continue;
            }
            Vector3 oc = origin - c.worldCenter;
            double b = Vector3.Dot(oc, dir);
            double outside = (double)oc.x * oc.x + (double)oc.y * oc.y + (double)oc.z * oc.z - (double)c.radius * c.radius;
            double disc = b * b - outside;
            if (outside <= 0 || disc < 0)
            {
                continue;
            }
            double t = -b - Math.Sqrt(disc);
            if (t >= 0 && t <= maxDistance && t < best)
            {
                best = t;
                hitInfo = new RaycastHit { collider = c, point = origin + dir * (float)t, distance = (float)t };
            }
        }
        return hitInfo.collider != null;
    }
}
