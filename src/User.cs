/*
 * Per-user save data: coin balance, sign-in progress, owned props and lumps, and purchase history.
 */
using System.Collections.Generic;

public class User
{
    public int GachaCoin;
    public int SignDays;
    public int SignRound;

    public List<PropRecord> OwnedPropList = new List<PropRecord>();
    public List<PropRecord> OwnedLumpList = new List<PropRecord>();

    public List<string> TransactionHistory = new List<string>();
}
