using System;

/// <summary>
/// A car as the player has it: owned or not, its upgrades and their confirmed copy.
/// </summary>
[Serializable]
public class CarSettings
{
    public string model;
    public CarCharacteristics characteristics;
    public bool available;
    public CarUpgrades upgrades;
    public CarUpgrades upgradesBackUp;
}
