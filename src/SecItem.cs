/// <summary>
/// Sprite names for the normal and pressed states, plus the item's colour entries.
/// </summary>
public class SecItem
{
    public string NormalSprite;

    public string PressSprite;

    public ColorRes[] ColorLump;
}
