using UnityEngine;

/// <summary>
/// A track of the Game scene: its submissions, played in order.
/// </summary>
public class Mission : MonoBehaviour
{
    public SubMission[] submissions;
}
