/*
 * Record of an unlocked prop with its id, name and count.
 */
using UnityEngine;

public class UnlockedProp
{
    public string Id;
    public string Name;
    public int Count;
}
