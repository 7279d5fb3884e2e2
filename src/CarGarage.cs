using System;

/// <summary>
/// A car of the garage as the settings give it; the car first in the garage is owned from the start.
/// </summary>
[Serializable]
public class CarGarage
{
    public string model;
    public int orderInGarage;
    public CarCharacteristics characteristics;
}
