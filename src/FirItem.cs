/*
 * First-level menu entry: an icon sprite path and the second-level items shown for it.
 */
using UnityEngine;

public class FirItem   {
    public string Sprite;
    public SecItem[] SecItems;
}
