/*
 * A car's saved state: its model, whether it is owned, and its upgrade levels.
 */
using System;

[Serializable]
public class CarSave
{
    public string model;
    public bool available;
    public CarUpgrades upgrades;
}
