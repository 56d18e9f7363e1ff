/*
 * Plain data record for one eye item: its identity, menu placement, unlock rule, resource type,
 * and the paths for left and right eye sprites and colors.
 */
using UnityEngine;

public class EyeData  {
    public string Id;
    public string Name;
    public int Index;
    public string Category;
    public string IconPath;
    public string ResType;
    public EUnlockType UnlockType;
    public int UnlockValue;
    public string ResPath;
    public string LeftEyePath;
    public string RightEyePath;
    public string LeftColor;
    public string RightColor;
    public bool SingleColor;

}
