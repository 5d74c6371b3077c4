// Stand-in for the Unity engine (not Unity): components, physics, vectors and rotations.
using System;
using System.Linq;

namespace UnityEngine;

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.Euler(Vector3.zero);
    public Vector3 forward => rotation.Turn(new Vector3(0, 0, 1));
    public Vector3 right => rotation.Turn(new Vector3(1, 0, 0));

    public void LookAt(Vector3 worldPosition)
    {
        var d = worldPosition - position;
        var pitch = -MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z));
        rotation = Quaternion.Euler(new Vector3(pitch, MathF.Atan2(d.x, d.z), 0) * (180 / MathF.PI));
    }

    public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers);
}

public class Rigidbody : Component
{
    /// <summary>
    /// The velocity is only stored here: the stub neither applies gravity to it nor moves the
    /// position by it, whereas Unity's Rigidbody does both.
    /// </summary>
    public Vector3 velocity;
    public Vector3 position => transform.position;
    public Quaternion rotation => transform.rotation;

    /// <summary>
    /// Sets the position at once, whereas Unity applies MovePosition during the next physics step.
    /// </summary>
    public void MovePosition(Vector3 position) => transform.position = position;

    public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;
}

// A sphere about its object's position.
public class Collider : Component
{
    public float radius;
    public bool isTrigger;
}

public class CharacterController : Collider
{
}

public class Camera : Behaviour
{
}

public static class Physics
{
    public static Vector3 gravity = new(0, -9.81f, 0);

    // The nearest collider that the ray enters within maxDistance; one that holds the origin is passed over.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = new RaycastHit();
        var d = direction.normalized;
        foreach (var c in Engine.scene.SelectMany(g => g.components).OfType<Collider>())
        {
            var o = c.transform.position - origin;
            var along = o.x * d.x + o.y * d.y + o.z * d.z;
            // NaN where the ray passes the sphere by.
            var enter = along - MathF.Sqrt(c.radius * c.radius - o.magnitude * o.magnitude + along * along);
            if (o.magnitude > c.radius && enter >= 0 && enter <= maxDistance)
            {
                maxDistance = enter;
                hitInfo.collider = c;
            }
        }
        return hitInfo.collider != null;
    }
}

public struct RaycastHit
{
    public Collider collider;
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 zero => new(0, 0, 0);
    public static Vector3 up => new(0, 1, 0);
    internal float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    /// <summary>
    /// A zero vector gives NaN components here, whereas Unity's normalized gives zero.
    /// </summary>
    public Vector3 normalized => this * (1 / magnitude);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator -(Vector3 a) => a * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        var d = target - current;
        return d.magnitude <= maxDistanceDelta ? target : current + d.normalized * maxDistanceDelta;
    }

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    float x, y, z, w;

    Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

    // Degrees about z, then x, then y, as the engine turns.
    public static Quaternion Euler(Vector3 euler) => Axis(euler.y, 0, 1, 0) * Axis(euler.x, 1, 0, 0) * Axis(euler.z, 0, 0, 1);

    static Quaternion Axis(float degrees, float x, float y, float z)
    {
        var sin = MathF.Sin(degrees * MathF.PI / 360);
        return new(x * sin, y * sin, z * sin, MathF.Cos(degrees * MathF.PI / 360));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    // The vector turned by this rotation.
    internal Vector3 Turn(Vector3 v)
    {
        var u = new Vector3(x, y, z);
        var t = Cross(u, v) * 2;
        return v + t * w + Cross(u, t);
    }

    static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
}
