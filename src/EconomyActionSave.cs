/*
 * An economy action's saved progress: its id, its level, and when it last happened.
 */
using System;

[Serializable]
public class EconomyActionSave
{
    public string id;
    public DateTime lastHappened;
    public int level;
}
