/*
 * One characteristic as a min and max pair; the empty constructor leaves both at zero.
 */
using System;

[Serializable]
public class CharacteristicsValues
{
    public float min;
    public float max;

    public CharacteristicsValues()
    {
    }

    public CharacteristicsValues(float min, float max)
    {
        this.min = min;
        this.max = max;
    }
}
