/*
 * Adds an abstract load and unload pair to BaseModel, so callers can apply or clear any body part
 * polymorphically given only the character's body container.
 */
using UnityEngine;

public abstract class UniqueModel : BaseModel
{
    /// <summary>
    /// Loads the body part asset resource from a file as the child object of the body.
    /// </summary>
    /// <param name="body">Container transform of different parts of the character rig.</param>
    public abstract void Load(Transform body);

    /// <summary>
    /// Unloads a character body part.
    /// </summary>
    /// <param name="body">Container transform of different parts of the character rig.</param>
    public abstract void Unload(Transform body);
}
