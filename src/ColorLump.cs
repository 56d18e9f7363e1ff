/*
 * Asset holding the three colors a dye applies: basic, line and shade.
 */
using UnityEngine;

[CreateAssetMenu]
public class ColorLump : ScriptableObject
{
    public string Id;

    public Color32 Basic;

    public Color32 Line;

    public Color32 Shade;
}
