/*
 * Asset that groups an ordered array of sprites into one resource.
 */
using UnityEngine;

[CreateAssetMenu]
public class Composition : ScriptableObject
{
    public Sprite[] Sprites;
}
