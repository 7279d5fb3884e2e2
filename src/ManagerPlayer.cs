/*
 * Keeps the chosen car and, for each car model, its base characteristic ranges, its working
 * upgrade levels and a backup of the confirmed levels. Initialize builds these from the initial
 * car data and the saved car data. UpgradeLevel edits the working levels, and ConfirmUpgrades
 * either commits them to the backup or restores them from it, saving the result either way.
 * CalculateCarCharacteristic turns upgrade levels into driving values by stepping from each
 * range's min toward its max. GetVizualParameter maps a value onto a display scale using the
 * global bounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagerPlayer : MonoBehaviour, IManager
{
    public int upgradesCount;
    public string car { get; private set; }
    public Dictionary<string, CharacteristicBounds> characteristicBounds;
    public List<CarSettings> carSettings;
    public List<string> gameParameters;

    /// <summary>
    /// Returns the first entry, in gameParameters order, that appears in the array, or null.
    /// Example: ["Nitro", "Acceleration"] gives "Acceleration" because it comes earlier in the
    /// list.
    /// </summary>
    public string FindGameParameter(string[] arrayString)
    {
        for (int i = 0; i < gameParameters.Count; i++)
        {
            string tempParam = System.Array.Find(arrayString, x => x == gameParameters[i]);
            if (!string.IsNullOrEmpty(tempParam))
            {
                return tempParam;
            }
        }
        return null;
    }

    public void Initialize()
    {
        gameParameters = new List<string>();
        gameParameters.Add("Acceleration");
        gameParameters.Add("Steering");
        gameParameters.Add("Nitro");
        gameParameters.Add("Brakes");
        gameParameters.Add("Strength");
        car = Managers.Instance.Data.carLastChosen;
        CarGarage[] tempSettings = Managers.Instance.Data.carsSettingsInitial.carsInitialSettings;
        upgradesCount = Managers.Instance.Data.carsSettingsInitial.upgradesCount;
        characteristicBounds = new Dictionary<string, CharacteristicBounds>();
        // Bounds are keyed by characteristic name, and Dictionary.Add throws if a name appears
        // twice.
        for (int i = 0; i < Managers.Instance.Data.carsSettingsInitial.bounds.Length; i++)
        {
            characteristicBounds.Add(Managers.Instance.Data.carsSettingsInitial.bounds[i].characterictic, new CharacteristicBounds()
            {
                min = Managers.Instance.Data.carsSettingsInitial.bounds[i].min,
                max = Managers.Instance.Data.carsSettingsInitial.bounds[i].max
            });
        }
        carSettings = new List<CarSettings>();
        for (int i = 0; i < tempSettings.Length; i++)
        {
            CarSave tempCarSave = Managers.Instance.Data.GetCarSave(tempSettings[i].model);
            // A car is available if it is first in the garage order or its save marks it
            // available. upgrades and upgradesBackUp each get their own Clone() of the saved
            // levels.
            carSettings.Add(new CarSettings()
            {
                model = tempSettings[i].model,
                characteristics = tempSettings[i].characteristics.Clone(),
                available = tempSettings[i].orderInGarage == 1 || tempCarSave.available,
                upgrades = tempCarSave.upgrades.Clone(),
                upgradesBackUp = tempCarSave.upgrades.Clone()
            });
        }
    }

    /// <summary>
    /// Matching is by substring, so a message that contains several parameter names sets each of
    /// them. "Speed" is matched here even though gameParameters does not list it.
    /// </summary>
    public void UpgradeLevel(string economyMessage, int newLevel)
    {
        CarSettings settings = GetCarSettings(car);
        CarUpgrades tempUpgrades = settings.upgrades;
        if (economyMessage.IndexOf("Acceleration") >= 0)
        {
            tempUpgrades.acceleration = newLevel;
        }
        if (economyMessage.IndexOf("Speed") >= 0)
        {
            tempUpgrades.speed = newLevel;
        }
        if (economyMessage.IndexOf("Steering") >= 0)
        {
            tempUpgrades.steering = newLevel;
        }
        if (economyMessage.IndexOf("Brakes") >= 0)
        {
            tempUpgrades.brakes = newLevel;
        }
        if (economyMessage.IndexOf("Nitro") >= 0)
        {
            tempUpgrades.nitro = newLevel;
        }
        if (economyMessage.IndexOf("Strength") >= 0)
        {
            tempUpgrades.strength = newLevel;
        }
    }

    public void ConfirmUpgrades(bool confirm)
    {
        ConfirmUpgrades(car, confirm);
    }

    /// <summary>
    /// confirm true copies the working levels into the backup; false restores the working levels
    /// from the backup. Both paths save the working levels.
    /// </summary>
    public void ConfirmUpgrades(string carModel, bool confirm)
    {
        CarSettings settings = GetCarSettings(carModel);
        if (confirm)
        {
            settings.upgrades.CopyTo(settings.upgradesBackUp);
        }
        else
        {
            settings.upgradesBackUp.CopyTo(settings.upgrades);
        }
        Managers.Instance.Data.SaveCarUpgrades(carModel, settings.upgrades);
    }

    /// <summary>
    /// Returns null when no car has that model.
    /// </summary>
    public CarSettings GetCarSettings(string model)
    {
        return carSettings.Exists(x => x.model == model) ? carSettings.Find(x => x.model == model) : null;
    }

    public void OpenCar()
    {
        CarSettings settings = GetCarSettings(car);
        settings.available = true;
        Managers.Instance.Data.UpdateAvailabilityOfCar(car, true);
    }

    /// <summary>
    /// Each value is min + level × (max − min) / upgradesCount, so upgradesCount must be non-zero.
    /// Example: torque 200..400, 5 upgrades and acceleration 2 give 280. Nitro sets both NOS
    /// values, steering sets both steering values, and the remaining fields are copied from the
    /// base characteristics.
    /// </summary>
    public CarCharacteristics CalculateCarCharacteristic(string carModel, bool upgradesBackUp)
    {
        CarSettings tempSetting = GetCarSettings(carModel);
        CarUpgrades tempUpgrades = upgradesBackUp ? tempSetting.upgradesBackUp : tempSetting.upgrades;
        return new CarCharacteristics()
        {
            maximumEngineTorque = new CharacteristicsValues(tempSetting.characteristics.maximumEngineTorque.min + tempUpgrades.acceleration * (tempSetting.characteristics.maximumEngineTorque.max - tempSetting.characteristics.maximumEngineTorque.min) / upgradesCount, 0),
            maximumBrakeTorque = new CharacteristicsValues(tempSetting.characteristics.maximumBrakeTorque.min + tempUpgrades.brakes * (tempSetting.characteristics.maximumBrakeTorque.max - tempSetting.characteristics.maximumBrakeTorque.min) / upgradesCount, 0),
            maximumSpeed = new CharacteristicsValues(tempSetting.characteristics.maximumSpeed.min + tempUpgrades.speed * (tempSetting.characteristics.maximumSpeed.max - tempSetting.characteristics.maximumSpeed.min) / upgradesCount, 0),
            nosConsumption = new CharacteristicsValues(tempSetting.characteristics.nosConsumption.min + tempUpgrades.nitro * (tempSetting.characteristics.nosConsumption.max - tempSetting.characteristics.nosConsumption.min) / upgradesCount, 0),
            nosMultiplier = new CharacteristicsValues(tempSetting.characteristics.nosMultiplier.min + tempUpgrades.nitro * (tempSetting.characteristics.nosMultiplier.max - tempSetting.characteristics.nosMultiplier.min) / upgradesCount, 0),
            steerXAngle = new CharacteristicsValues(tempSetting.characteristics.steerXAngle.min + tempUpgrades.steering * (tempSetting.characteristics.steerXAngle.max - tempSetting.characteristics.steerXAngle.min) / upgradesCount, 0),
            XSpeed = new CharacteristicsValues(tempSetting.characteristics.XSpeed.min + tempUpgrades.steering * (tempSetting.characteristics.XSpeed.max - tempSetting.characteristics.XSpeed.min) / upgradesCount, 0),
            collisionForce = new CharacteristicsValues(tempSetting.characteristics.collisionForce.min + tempUpgrades.strength * (tempSetting.characteristics.collisionForce.max - tempSetting.characteristics.collisionForce.min) / upgradesCount, 0),
            gearsCount = tempSetting.characteristics.gearsCount,
            gearShiftingDelay = tempSetting.characteristics.gearShiftingDelay,
            steeringHelper = tempSetting.characteristics.steeringHelper,
            steeringHelperStrength = tempSetting.characteristics.steeringHelperStrength,
            useTurbo = tempSetting.characteristics.useTurbo
        };
    }

    /// <summary>
    /// Starts from the given characteristic's min but takes the step size from the car's own range.
    /// Example: a base of 250, a range of 200..400, 5 upgrades and level 1 give 290.
    /// </summary>
    public CarCharacteristics CalculateCarCharacteristic(string carModel, CarCharacteristics minCharacteristic, CarUpgrades upgrades)
    {
        CarSettings tempSetting = GetCarSettings(carModel);
        return new CarCharacteristics()
        {
            maximumEngineTorque = new CharacteristicsValues(minCharacteristic.maximumEngineTorque.min + upgrades.acceleration * (tempSetting.characteristics.maximumEngineTorque.max - tempSetting.characteristics.maximumEngineTorque.min) / upgradesCount, 0),
            maximumBrakeTorque = new CharacteristicsValues(minCharacteristic.maximumBrakeTorque.min + upgrades.brakes * (tempSetting.characteristics.maximumBrakeTorque.max - tempSetting.characteristics.maximumBrakeTorque.min) / upgradesCount, 0),
            maximumSpeed = new CharacteristicsValues(minCharacteristic.maximumSpeed.min + upgrades.speed * (tempSetting.characteristics.maximumSpeed.max - tempSetting.characteristics.maximumSpeed.min) / upgradesCount, 0),
            nosConsumption = new CharacteristicsValues(minCharacteristic.nosConsumption.min + upgrades.nitro * (tempSetting.characteristics.nosConsumption.max - tempSetting.characteristics.nosConsumption.min) / upgradesCount, 0),
            nosMultiplier = new CharacteristicsValues(minCharacteristic.nosMultiplier.min + upgrades.nitro * (tempSetting.characteristics.nosMultiplier.max - tempSetting.characteristics.nosMultiplier.min) / upgradesCount, 0),
            steerXAngle = new CharacteristicsValues(minCharacteristic.steerXAngle.min + upgrades.steering * (tempSetting.characteristics.steerXAngle.max - tempSetting.characteristics.steerXAngle.min) / upgradesCount, 0),
            XSpeed = new CharacteristicsValues(minCharacteristic.XSpeed.min + upgrades.steering * (tempSetting.characteristics.XSpeed.max - tempSetting.characteristics.XSpeed.min) / upgradesCount, 0),
            collisionForce = new CharacteristicsValues(minCharacteristic.collisionForce.min + upgrades.strength * (tempSetting.characteristics.collisionForce.max - tempSetting.characteristics.collisionForce.min) / upgradesCount, 0),
            gearsCount = minCharacteristic.gearsCount,
            gearShiftingDelay = minCharacteristic.gearShiftingDelay,
            steeringHelper = minCharacteristic.steeringHelper,
            steeringHelperStrength = minCharacteristic.steeringHelperStrength,
            useTurbo = minCharacteristic.useTurbo
        };
    }

    public CarCharacteristics CalculateCarCharacteristic()
    {
        return CalculateCarCharacteristic(car, false);
    }

    public float GetVizualParameterCurrent(string model, string parameter)
    {
        return GetVizualParameter(CalculateCarCharacteristic(model, false), parameter);
    }

    public float GetVizualParameterSaved(string model, string parameter)
    {
        return GetVizualParameter(CalculateCarCharacteristic(model, true), parameter);
    }

    /// <summary>
    /// Returns baseLevel + (1 − baseLevel) × (current − min) / (max − min). Example: Speed bounds
    /// of 100..200 with a current value of 150 give 0.5 + 0.5 × 0.5 = 0.75. An unknown parameter
    /// gives 1. Each named bound must exist in characteristicBounds.
    /// </summary>
    public float GetVizualParameter(CarCharacteristics characteristic, string parameter)
    {
        float max;
        float min;
        float current;
        float baseLevel;
        if (parameter == "Speed")
        {
            max = characteristicBounds["Maximum Speed"].max;
            min = characteristicBounds["Maximum Speed"].min;
            current = characteristic.maximumSpeed.min;
            baseLevel = 0.5f;
        }
        else if (parameter == "Acceleration")
        {
            max = characteristicBounds["Maximum Engine Torque"].max;
            min = characteristicBounds["Maximum Engine Torque"].min;
            current = characteristic.maximumEngineTorque.min;
            baseLevel = 0.45f;
        }
        else if (parameter == "Steering")
        {
            max = characteristicBounds["Steer X Angle"].max;
            min = characteristicBounds["Steer X Angle"].min;
            current = characteristic.steerXAngle.min;
            baseLevel = 0.55f;
        }
        else if (parameter == "Nitro")
        {
            max = characteristicBounds["Nos Consumption"].max;
            min = characteristicBounds["Nos Consumption"].min;
            current = characteristic.nosConsumption.min;
            baseLevel = 0.45f;
        }
        else if (parameter == "Brakes")
        {
            max = characteristicBounds["Maximum Brake Torque"].max;
            min = characteristicBounds["Maximum Brake Torque"].min;
            current = characteristic.maximumBrakeTorque.min;
            baseLevel = 0.45f;
        }
        else if (parameter == "Strength")
        {
            max = characteristicBounds["Collision Force"].max;
            min = characteristicBounds["Collision Force"].min;
            current = characteristic.collisionForce.min;
            baseLevel = 0.2f;
        }
        else {
            max = 1;
            min = 0;
            current = 1;
            baseLevel = 0.5f;
        }
        return baseLevel + (1 - baseLevel) * (current - min) / (max - min);
    }

    /// <summary>
    /// Only the name is stored; lookups for a model not in carSettings return null.
    /// </summary>
    public void SetCar(string model)
    {
        car = model;
    }

    /// <summary>
    /// True when any of the six upgrade levels differs from the confirmed backup.
    /// </summary>
    public bool UpgradeChanged()
    {
        CarSettings settings = GetCarSettings(car);
        return !(settings.upgrades.acceleration == settings.upgradesBackUp.acceleration &&
            settings.upgrades.speed == settings.upgradesBackUp.speed &&
            settings.upgrades.nitro == settings.upgradesBackUp.nitro &&
            settings.upgrades.steering == settings.upgradesBackUp.steering &&
            settings.upgrades.brakes == settings.upgradesBackUp.brakes &&
            settings.upgrades.strength == settings.upgradesBackUp.strength);
    }

}
