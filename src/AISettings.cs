using System;
using UnityEngine;

/// <summary>
/// The bots' settings: the characteristic of each AI level, and a bot's waypoint radius and colour.
/// </summary>
[CreateAssetMenu(fileName = "AI Settings", menuName = "Scriptable Objects/AI Settings", order = 2)]
public class AISettings : ScriptableObject
{
    [Serializable]
    public class AILevel
    {
        public int level;
        public CarCharacteristics characteristic;
    }

    public AILevel[] RCCSettings;
    public float nextWaypointRadius;
    public Material material;
}
