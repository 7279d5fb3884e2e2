/*
 * The asset listing the economy actions that ManagerEconomy looks up by id.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Economy Settings", menuName = "Scriptable Objects/Economy Settings", order = 4)]
public class EconomySettings : ScriptableObject
{
    public EconomyAction[] actions;
}
