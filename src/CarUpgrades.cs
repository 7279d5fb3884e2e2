/*
 * Clone gives a separate copy, and since every field is an int, the copy shares nothing with the
 * source. CopyTo instead overwrites another object's six levels in place.
 */
using System;

/// <summary>
/// A car's upgrade levels, from 0 to the settings' upgradesCount.
/// </summary>
[Serializable]
public class CarUpgrades
{
    public int acceleration;
    public int speed;
    public int steering;
    public int brakes;
    public int nitro;
    public int strength;

    public CarUpgrades Clone()
    {
        return (CarUpgrades)MemberwiseClone();
    }

    /// <summary>
    /// Anyone holding a reference to other sees the new levels, unlike with Clone.
    /// </summary>
    public void CopyTo(CarUpgrades other)
    {
        other.acceleration = acceleration;
        other.speed = speed;
        other.steering = steering;
        other.brakes = brakes;
        other.nitro = nitro;
        other.strength = strength;
    }
}
