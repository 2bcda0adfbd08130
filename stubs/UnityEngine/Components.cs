// Stand-in for the Unity engine (UnityEngine): physics, rendering, audio and effect components that hold values.
#pragma warning disable CS9113
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public enum RigidbodyInterpolation
{
    None,
    Interpolate,
    Extrapolate,
}

/// <summary>A physics body; no solver, it only holds values.</summary>
public class Rigidbody : Component
{
    public Vector3 velocity;
    public Vector3 angularVelocity;
    public bool isKinematic;
    public bool freezeRotation;
    public RigidbodyInterpolation interpolation;
}

/// <summary>A collider; triggers and collisions are delivered by the host.</summary>
public class Collider : Component
{
    public bool enabled = true;
    public bool isTrigger;
}

public class SphereCollider : Collider
{
    public float radius = 0.5f;
}

public class BoxCollider : Collider
{
    public Vector3 size = Vector3.one;
    public Vector3 center;
}

public class WheelCollider : Collider
{
    public float suspensionDistance = 0.3f;
}

public enum ConfigurableJointMotion
{
    Locked,
    Limited,
    Free,
}

public struct JointDrive
{
    public float positionSpring, positionDamper;
}

public struct SoftJointLimit
{
    public float limit;
}

/// <summary>A joint between bodies; it only holds values.</summary>
public class Joint : Component
{
    public Rigidbody connectedBody;
    public Vector3 anchor;
    public Vector3 axis = Vector3.right;
    public Vector3 connectedAnchor;
    public bool autoConfigureConnectedAnchor = true;
    public bool enablePreprocessing = true;
}

public class ConfigurableJoint : Joint
{
    public ConfigurableJointMotion xMotion;
    public ConfigurableJointMotion yMotion;
    public ConfigurableJointMotion zMotion;
    public ConfigurableJointMotion angularXMotion;
    public ConfigurableJointMotion angularYMotion;
    public ConfigurableJointMotion angularZMotion;
    public Vector3 secondaryAxis = Vector3.up;
    public JointDrive yDrive;
    public SoftJointLimit lowAngularXLimit;
    public SoftJointLimit highAngularXLimit;
    public SoftJointLimit angularZLimit;
}

/// <summary>A contact of a collision.</summary>
public struct ContactPoint
{
    public Vector3 point;
    public Collider otherCollider;
}

/// <summary>A collision, made by the host for OnCollisionEnter.</summary>
public class Collision
{
    /// <summary>Host's: a collision with the other collider, with one contact point at it.</summary>
    public Collision(Collider collider, Vector3 relativeVelocity)
    {
        this.collider = collider;
        this.relativeVelocity = relativeVelocity;
        contacts = new[] { new ContactPoint { point = collider != null ? collider.transform.position : Vector3.zero, otherCollider = collider } };
    }

    public Collider collider { get; }
    public GameObject gameObject => collider?.gameObject;
    public Vector3 relativeVelocity { get; }
    public ContactPoint[] contacts { get; }
}

/// <summary>Something drawn; it only holds values.</summary>
public class Renderer : Component
{
    public bool enabled = true;
    public Material sharedMaterial;
    public int sortingOrder;

    public Material material { get => sharedMaterial; set => sharedMaterial = value; }
}

public class MeshRenderer : Renderer;

/// <summary>A line; it keeps its positions and widths.</summary>
public class LineRenderer : Renderer
{
    internal Vector3[] positions = new Vector3[0];
    internal float startWidth = 1, endWidth = 1;

    public void SetPositions(Vector3[] points) => positions = (Vector3[])points.Clone();

    public void SetWidth(float start, float end) => (startWidth, endWidth) = (start, end);
}

/// <summary>Shader values keyed by name; a missing name reads 0. The inspector shows them.</summary>
public class Material : Object
{
    [SerializeField] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
    [SerializeField] readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

    public Material(string name = "") => this.name = name;

    public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
    public void SetFloat(string name, float value) => floats[name] = value;
    public Vector4 GetVector(string name) => vectors.TryGetValue(name, out Vector4 v) ? v : default;
    public void SetVector(string name, Vector4 value) => vectors[name] = value;
}

/// <summary>World-space text.</summary>
public class TextMesh : Component
{
    public string text = "";
    public Color color = Color.white;
}

/// <summary>Particles; alive for `duration` seconds of scaled time after its object was activated.</summary>
public class ParticleSystem : Component
{
    /// <summary>Host's: how long it stays alive, in seconds of scaled time.</summary>
    public float duration = 5f;

    /// <summary>withChildren also asks the ParticleSystems on active children.</summary>
    public bool IsAlive(bool withChildren) => Time.time - gameObject.activatedAt < duration
        || withChildren && GetComponentsInChildren<ParticleSystem>().Any(p => p != this && p.IsAlive(false));
}

/// <summary>An animation state machine; it keeps the state name and the bools, which inspect shows.</summary>
public class Animator : Behaviour
{
    [SerializeField] readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
    internal string state;

    public void Play(string stateName) => state = stateName;
    public void SetBool(string name, bool value) => parameters[name] = value;
    public bool GetBool(string name) => parameters.TryGetValue(name, out bool v) && v;
}

/// <summary>A sound clip.</summary>
public class AudioClip : Object
{
    public AudioClip(string name = "") => this.name = name;
}

/// <summary>Plays clips by printing them; the inspector shows whether it is playing.</summary>
public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop;
    [SerializeField] internal bool playing;

    public void Play()
    {
        playing = true;
        Say(clip);
    }

    public void Stop() => playing = false;
    public void PlayOneShot(AudioClip c) => Say(c);
    static void Say(AudioClip c) => Console.Out.WriteLine("AudioSource plays " + (c ? c.name : "null"));
}

public class Light : Behaviour;

public class Font : Object
{
    public Font(string name = "") => this.name = name;
}

public class Sprite : Object
{
    public Sprite(string name = "") => this.name = name;
}

/// <summary>A camera; Camera.main is the first enabled one on an active object tagged "MainCamera".</summary>
public class Camera : Behaviour
{
    public static Camera main => EngineLoop.objects
        .Where(g => !g.prefab && g.CompareTag("MainCamera") && g.activeInHierarchy)
        .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
}

/// <summary>Editor drawing; does nothing here.</summary>
public static class Gizmos
{
    public static Color color { get; set; }

    public static void DrawSphere(Vector3 center, float radius)
    {
    }

    public static void DrawWireSphere(Vector3 center, float radius)
    {
    }

    public static void DrawLine(Vector3 from, Vector3 to)
    {
    }
}

public sealed class SerializeField : Attribute;

public sealed class HideInInspector : Attribute;

public sealed class HeaderAttribute(string header) : Attribute;

public sealed class TooltipAttribute(string tooltip) : Attribute;

public sealed class ContextMenu(string itemName) : Attribute;

public sealed class ExecuteInEditMode : Attribute;

/// <summary>AddComponent adds these components first when they are missing.</summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent(params Type[] types) : Attribute
{
    internal readonly Type[] types = types;
}
