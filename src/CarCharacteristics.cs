using System;

/// <summary>
/// A car's tuning. Each CharacteristicsValues holds a range (min to max) in the settings, and a
/// value in its min once calculated.
/// </summary>
[Serializable]
public class CarCharacteristics
{
    public CharacteristicsValues maximumEngineTorque;
    public CharacteristicsValues maximumBrakeTorque;
    public CharacteristicsValues maximumSpeed;
    public CharacteristicsValues nosConsumption;
    public CharacteristicsValues nosMultiplier;
    public CharacteristicsValues steerXAngle;
    public CharacteristicsValues XSpeed;
    public CharacteristicsValues collisionForce;
    public int gearsCount;
    public float gearShiftingDelay;
    public bool steeringHelper;
    public float steeringHelperStrength;
    public bool useTurbo;

    public CarCharacteristics Clone()
    {
        return (CarCharacteristics)MemberwiseClone();
    }
}
