using System;
using UnityEngine;

/// <summary>
/// A route of waypoints: the children of parent, walked backwards when reverse is set.
/// </summary>
[Serializable]
public class TransformDirection
{
    public Transform parent;
    public bool reverse;
}
