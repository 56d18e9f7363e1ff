/*
 * A coin display that EconomyManager tells to show the current coin count.
 */
public interface IRefreshCoin
{
    void RefreshCoin();
}
