/*
 * The asset of the garage's starting cars, the bounds for the characteristic bars, and the number
 * of upgrade levels.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Car Initial Settings", menuName = "Scriptable Objects/Car Initial Settings", order = 1)]
public class CarsInitial : ScriptableObject
{
    public int upgradesCount;
    public CharacteristicBounds[] bounds;
    public CarGarage[] carsInitialSettings;
}
