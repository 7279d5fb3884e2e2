using System;

/// <summary>
/// A mission's rival: its car model, its AI level (an entry of the AI settings) and the AI
/// settings of its driving and colour.
/// </summary>
[Serializable]
public class Bot
{
    public string model;
    public int RCCSettings;
    public AISettings AISettings;
}
