using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Serializable so a field of this type shows its transform list in the inspector.
/// </summary>
[Serializable]
public class EggsPoints
{
    public List<Transform> listOfTransforms = new List<Transform>();

}
