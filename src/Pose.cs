/*
 * Asset holding the base, line and subline sprites of one pose.
 */
using UnityEngine;

[CreateAssetMenu]
public class Pose : ScriptableObject
{
    public Sprite Base;

    public Sprite Line;

    public Sprite Subline;
}
