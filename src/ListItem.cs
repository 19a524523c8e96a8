using System;

/// <summary>
/// A lock item of a list, with its shop price and reward multiplier.
/// </summary>
[Serializable]
public class ListItem
{
    public LockItem lockItem;
    public int price;
    public bool useMultiplier;
    public float multiplier;
}
