/*
 * Keeps a static list of coin listeners and tells each registered one to refresh its coin display.
 */
using System.Collections.Generic;
using UnityEngine;

public class EconomyManager  {
    public static List<IRefreshCoin> CoinServers = new List<IRefreshCoin>();
    public static void RefreshAllCoin()
    {
        foreach (var item in CoinServers)
        {
            item.RefreshCoin();
        }
    }
}
