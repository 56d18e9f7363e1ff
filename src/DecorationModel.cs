/*
 * Loads its sprite from ResPath and spawns it as a decoration, using the current second index as
 * the slot.
 */
using UnityEngine;

public class DecorationModel : RepeatableModel
{
    public string ResPath;

    public override void Spawn()
    {
        Sprite sprite = Resources.Load<Sprite>(ResPath);
        DecorationController.Instance.SpawnDecoration(UIController.Instance.SecIndex, sprite);
    }
}
