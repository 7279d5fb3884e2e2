using System;

/// <summary>
/// The bounds of a characteristic over all cars, by its name, for the garage's bars.
/// </summary>
[Serializable]
public class CharacteristicBounds
{
    public string characterictic;
    public float min;
    public float max;
}
