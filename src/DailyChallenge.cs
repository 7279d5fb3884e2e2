using System;
using Random = UnityEngine.Random;

/// <summary>
/// The race of the day against a named bot: its name index, car model and characteristics, the
/// reward, when it was made and whether it is won.
/// </summary>
[Serializable]
public class DailyChallenge
{
    public DateTime lastGenerated;
    public bool win;
    public int nameIndex;
    public string model;
    public int reward;
    public CarCharacteristics characteristics;

    /// <summary>
    /// A new challenge, made now and not won: a name index below names, one of the models, each
    /// ranged characteristic drawn between the limits' min and max, and a reward of 100 for each
    /// level of a bot that is between minBotOffset and maxBotOffset levels above level.
    /// </summary>
    public static DailyChallenge Generate(int level, string[] models, CarCharacteristics limits, int minBotOffset, int maxBotOffset, int names)
    {
        CarCharacteristics characteristics = limits.Clone();
        characteristics.maximumBrakeTorque = Draw(limits.maximumBrakeTorque);
        characteristics.maximumEngineTorque = Draw(limits.maximumEngineTorque);
        characteristics.maximumSpeed = Draw(limits.maximumSpeed);
        characteristics.nosConsumption = Draw(limits.nosConsumption);
        characteristics.nosMultiplier = Draw(limits.nosMultiplier);
        characteristics.steerXAngle = Draw(limits.steerXAngle);
        characteristics.XSpeed = Draw(limits.XSpeed);
        return new DailyChallenge
        {
            lastGenerated = DateTime.Now,
            win = false,
            nameIndex = Random.Range(0, names),
            model = models[Random.Range(0, models.Length)],
            reward = (level + Random.Range(minBotOffset, maxBotOffset + 1)) * 100,
            characteristics = characteristics,
        };
    }

    private static CharacteristicsValues Draw(CharacteristicsValues limit)
    {
        return new CharacteristicsValues(Random.Range(limit.min, limit.max), 0);
    }
}
