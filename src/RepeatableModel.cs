/*
 * Abstract model whose subclasses must implement a parameterless Spawn.
 */
using UnityEngine;

public abstract class RepeatableModel : BaseModel
{
    public abstract void Spawn();
}
