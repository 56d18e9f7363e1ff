/*
 * Serializable record that identifies an asset by id, category, index, unlock type and resource
 * path.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Identity
{
    public string Id;
    public string Category;
    public int Index;
	public EUnlockType UnlockType;
    public string ResPath;
}
