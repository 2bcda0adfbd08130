// Stand-in for the Unity engine (UnityEngine.Serialization): the renamed-field attribute.
#pragma warning disable CS9113
namespace UnityEngine.Serialization;

/// <summary>Names a field's former name; no effect here.</summary>
public sealed class FormerlySerializedAsAttribute(string oldName) : System.Attribute;
