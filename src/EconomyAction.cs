using System;

/// <summary>
/// Something that costs or pays: sums[level] is its price or pay at that level. periodMinutes is
/// how long it takes to be due again.
/// </summary>
[Serializable]
public class EconomyAction
{
    public string id;
    public int[] sums;
    public bool costs;
    public int periodMinutes;
    public int level;
}
