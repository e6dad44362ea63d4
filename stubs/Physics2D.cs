// A plain stand-in for the Unity engine, not the engine: 2D physics (each collider a box), input and camera.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Collider2D : Behaviour
{
    public bool isTrigger;
    public Vector2 size = new Vector2(1.0f, 1.0f);

    public Bounds bounds => new Bounds(transform.position, size);

    internal Rigidbody2D Body => transform.root.GetComponent<Rigidbody2D>();
}

public class BoxCollider2D : Collider2D
{
}

public class PolygonCollider2D : Collider2D
{
    public bool usedByComposite;
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    internal Vector3? Last;
}

public class TargetJoint2D : Behaviour
{
    public float frequency, dampingRatio, breakForce;
    public bool autoConfigureTarget = true;
    public Vector2 anchor, target;
}

public class Collision2D
{
    public Vector2 relativeVelocity;
}

public struct RaycastHit2D
{
    public Collider2D collider;
    public float distance;
}

public struct LayerMask
{
    public int value;
}

public static class Physics2D
{
    static HashSet<(Collider2D, Collider2D)> Touching = new HashSet<(Collider2D, Collider2D)>();

    public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask)
    {
        RaycastHit2D hit = new RaycastHit2D { distance = Mathf.Infinity };
        foreach (Collider2D c in Engine.Live<Collider2D>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
        {
            float d = (c.transform.position.z - ray.origin.z) / ray.direction.z;
            if (d >= 0.0f && d <= distance && d < hit.distance && Overlap(c.bounds, new Bounds(ray.GetPoint(d), new Vector3())))
                hit = new RaycastHit2D { collider = c, distance = d };
        }
        return hit;
    }

    static bool Overlap(Bounds a, Bounds b) => a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;

    static Vector2 Velocity(Collider2D c) => c.Body ? c.Body.velocity : new Vector2();

    internal static void Simulate(float deltaTime)
    {
        foreach (TargetJoint2D j in Engine.Live<TargetJoint2D>())
            j.transform.position += (Vector3)j.target - j.transform.TransformPoint(j.anchor);
        foreach (Rigidbody2D b in Engine.Live<Rigidbody2D>())
        {
            Vector3 p = b.transform.position;
            // Velocity is only measured from how far the transform moved since the last frame;
            // unlike Unity, setting it moves nothing and there is no gravity.
            b.velocity = b.Last is Vector3 last ? (p - last) * (1.0f / deltaTime) : new Vector3();
            b.Last = p;
        }
        List<Collider2D> all = Engine.Live<Collider2D>();
        HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < all.Count; i++)
        {
            for (int j = i + 1; j < all.Count; j++)
            {
                if (all[i].transform.root != all[j].transform.root && (all[i].Body || all[j].Body) && Overlap(all[i].bounds, all[j].bounds))
                    now.Add((all[i], all[j]));
            }
        }
        // Only enter messages are sent here, with no Stay or Exit messages and no pushing apart,
        // unlike Unity.
        foreach ((Collider2D a, Collider2D b) in now.Where(p => !Touching.Contains(p)).ToList())
        {
            if (!a || !b || a.transform.root == b.transform.root)
                continue;
            if (a.isTrigger || b.isTrigger)
            {
                Engine.SendMessage(a.gameObject, "OnTriggerEnter2D", b);
                Engine.SendMessage(b.gameObject, "OnTriggerEnter2D", a);
            }
            else
            {
                Vector3 v = (Vector3)Velocity(a) - Velocity(b);
                Engine.SendMessage(a.gameObject, "OnCollisionEnter2D", new Collision2D { relativeVelocity = v });
                Engine.SendMessage(b.gameObject, "OnCollisionEnter2D", new Collision2D { relativeVelocity = v * -1.0f });
            }
        }
        Touching = now;
    }
}

// 800 x 600 pixels, 10 world units high.
public class Camera : Behaviour
{
    const float Width = 800.0f, Height = 600.0f, Scale = 10.0f / Height;

    public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

    public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - Width / 2) * Scale, (p.y - Height / 2) * Scale, p.z);

    public Vector3 WorldToScreenPoint(Vector3 p)
    {
        Vector3 d = p - transform.position;
        return new Vector3(d.x / Scale + Width / 2, d.y / Scale + Height / 2, d.z);
    }

    public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0.0f)), Vector3.forward);
}

public enum KeyCode
{
    A,
    D
}

public static class Input
{
    public static Vector3 mousePosition;
    public static bool MouseHeld;
    public static readonly HashSet<KeyCode> HeldKeys = new HashSet<KeyCode>();
    static bool WasHeld;
    static GameObject Hovered;

    /// <summary>
    /// The button number is ignored here, so every button reads the one held state, whereas Unity
    /// tracks each button.
    /// </summary>
    public static bool GetMouseButton(int button) => MouseHeld;

    public static bool GetMouseButtonDown(int button) => MouseHeld && !WasHeld;

    public static bool GetMouseButtonUp(int button) => !MouseHeld && WasHeld;

    public static bool GetKey(KeyCode key) => HeldKeys.Contains(key);

    internal static void EndFrame() => WasHeld = MouseHeld;

    internal static void SendMouseMessages()
    {
        Camera cam = Camera.main;
        Collider2D under = cam ? Physics2D.GetRayIntersection(cam.ScreenPointToRay(mousePosition), Mathf.Infinity, ~0).collider : null;
        GameObject now = under ? under.gameObject : null;
        if (Hovered != now)
        {
            if (Hovered)
                Engine.SendMessage(Hovered, "OnMouseExit");
            if (now)
                Engine.SendMessage(now, "OnMouseEnter");
            Hovered = now;
        }
        if (now)
            Engine.SendMessage(now, "OnMouseOver");
    }
}
