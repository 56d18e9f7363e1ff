/*
 * How an item is unlocked. The data files hold the number, so the order must not change.
 */
public enum EUnlockType
{
    Free,
    Coin,
    Gacha,
    Video,
    IAP
}
