// A plain stand-in for the Unity engine, not the engine: sprites, lights, animators and gizmos; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Sprite : Object
{
    public Bounds bounds;
}

public class SpriteRenderer : Behaviour
{
    public Sprite sprite;
    public Color color = Color.white;

    public Bounds bounds => new Bounds(transform.position, sprite ? sprite.bounds.size : new Vector3());
}

public class Light : Behaviour
{
}

public class Material : Object
{
    public Vector2 mainTextureOffset;
}

public class Texture2D : Object
{
}

// Sends each event of the playing clip, at its time, to its object.
public class Animator : Behaviour
{
    public readonly Dictionary<string, (float time, string message)[]> Clips = new Dictionary<string, (float time, string message)[]>();
    (float time, string message)[] Playing = Array.Empty<(float, string)>();
    float ClipTime;

    public void SetTrigger(string name)
    {
        Playing = Clips[name];
        ClipTime = 0.0f;
    }

    internal void Advance(float deltaTime)
    {
        float from = ClipTime;
        ClipTime += deltaTime;
        foreach ((float time, string message) in Playing)
        {
            if (time >= from && time < ClipTime)
                Engine.SendMessage(gameObject, message);
        }
    }
}

public static class Gizmos
{
    public static Color color;

    public static void DrawLine(Vector3 from, Vector3 to)
    {
    }

    public static void DrawCube(Vector3 center, Vector3 size)
    {
    }
}

public class PropertyAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute
{
    /// <summary>
    /// The type is ignored in this stub, so adding the component adds none it requires, unlike
    /// Unity.
    /// </summary>
    public RequireComponent(Type type)
    {
    }
}
