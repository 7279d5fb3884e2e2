/*
 * The asset of global game settings, here the number of levels.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Game Settings", menuName = "Scriptable Objects/Game Settings", order = 0)]
public class GameSettings : ScriptableObject
{
    public int levelCount;
}
