using UnityEngine;

/// <summary>
/// A car that the tow truck can take. While block is set, KostilBody eases its speed.
/// </summary>
public class CarEvacuation : MonoBehaviour
{
    public bool block;
}
