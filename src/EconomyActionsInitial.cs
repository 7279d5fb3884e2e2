/*
 * Empty ScriptableObject type that can be created as an asset from the editor menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Economy Actions Initial", menuName = "Scriptable Objects/Economy Actions Initial Settings", order = 3)]
public class EconomyActionsInitial : ScriptableObject {

}
