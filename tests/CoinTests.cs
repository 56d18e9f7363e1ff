/*
 * Drives the Main scene through scripted clicks and waits to check how gacha coins are earned and
 * spent: the daily sign-in, gacha draws and their timer, the store, the timed free-coin gift and
 * the debug coin buttons. Each test starts with Game.Launch, mostly through Start, which also
 * clicks away the guide. The tests then read the player object, UI sprites and texts, PlayerPrefs
 * and the decrypted save file. Store purchases go through the purchasing stub, which answers
 * unpaid unless PaysPurchases is set, and most tests end by asserting Engine.Errors stayed empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The coin jobs: sign-in, gacha, store, free coin gift and debug coins.</summary>
public class CoinTests
{
    /// <summary>
    /// Path prefixes for the sign-in slots (Day0 to Day14 below), the gacha panel and the store's
    /// tabs.
    /// </summary>
    const string Sign = "Canvas/SignPanel/Box/Items/";
    const string Gacha = "Canvas/GachaPanel/";
    const string Store = "Canvas/IAPPopupBox/Box/Tabs/";

    /// <summary>A new player past the guide, with the Main scene running.</summary>
    static void Start(bool newPlayer = true)
    {
        // Runs one second of frames and then clicks the guide panel away, so each test begins on
        // the main screen.
        Game.Launch(newPlayer);
        Game.Run("wait 1", "click Canvas/GuidePanel");
    }

    static string Sprite(string path) => Game.Get<Image>(path).sprite.name;

    /// <summary>
    /// The user file is stored encrypted, so it is decrypted here to let asserts search its JSON
    /// text.
    /// </summary>
    static string Saved() => Misc.AesDecrypt(File.ReadAllText(DataManager.Instance.UserDataPath));

    /// <summary>The next launch of the same player a day after the last sign-in, with the sign-day count saved.</summary>
    static void NextDay(int signDays)
    {
        // The count must be written to the save before relaunching, because the launch reads the
        // player back from that file.
        Game.Player.SignDays = signDays;
        DataManager.Instance.SaveObjectToCipherText(Game.Player, DataManager.Instance.UserDataPath);
        // Yesterday's date, in the current culture's short format, makes the next launch treat
        // today as a fresh sign-in day.
        PlayerPrefs.SetString("SignDate", DateTime.Now.AddDays(-1).ToShortDateString());
        Game.Launch(false);
    }

    static void Draw()
    {
        // Touching takes 2.5 seconds to bring up the prize popup; a further 2 seconds, a click on
        // the title and 0.1 seconds close it again.
        Game.Run("click " + Gacha + "Touch/TouchBtn", "wait 2.5");
        Assert.True(Game.Find(Gacha + "GachaItemPopupBox").activeSelf);
        Game.Run("wait 2", "click " + Gacha + "Title", "wait 0.1");
    }

    [Fact]
    public void SignInGivesTodaysRewardAndMarksTheSlot()
    {
        Start();
        // The sign panel is checked on a relaunch as the same player, not on the new player's
        // first launch.
        Game.Launch(false);
        Assert.True(Game.Find("Canvas/SignPanel").activeSelf);
        Assert.Equal("be_signing", Sprite(Sign + "Day0/Status"));
        Assert.Equal("will_be_signed", Sprite(Sign + "Day1/Status"));

        Game.Run("click " + Sign + "Day0/Status", "click Canvas/SignPanel/GetCoinPopupBox(Clone)/ConfirmBtn");
        // The new player's 10 coins plus the first day's 5 give 15.
        Assert.Equal(15, Game.Player.GachaCoin);
        Assert.Equal(1, Game.Player.SignDays);
        Assert.Contains("\"SignDays\":1", Saved());
        Assert.Equal("has_signed", Sprite(Sign + "Day0/Status"));
        Assert.Null(Game.Find("Canvas/SignPanel/GetCoinPopupBox(Clone)"));
        Assert.Empty(Engine.Errors);

        // The same day the next launch shows no sign-in panel.
        Game.Launch(false);
        Assert.False(Game.Find("Canvas/SignPanel").activeSelf);
        // No second reward the same day: the coins stay at 15.
        Assert.Equal(15, Game.Player.GachaCoin);
    }

    [Fact]
    public void SignInPaintsTheSlotsAndRollsTheRoundOver()
    {
        Start();
        // With four days already signed, Day0 to Day3 show as signed and Day4, whose index equals
        // the count, is today's slot.
        NextDay(4);
        Assert.True(Game.Find("Canvas/SignPanel").activeSelf);
        Assert.Equal("has_signed", Sprite(Sign + "Day3/Status"));
        Assert.Equal("be_signing", Sprite(Sign + "Day4/Status"));
        Assert.Equal("will_be_signed", Sprite(Sign + "Day5/Status"));
        // Slots still to come carry no Button, so they cannot be clicked.
        Assert.Null(Game.Get<Button>(Sign + "Day5/Status"));

        // The fifth day rewards an item instead of coins, shown in GetItemPopupBox and unlocked as
        // a video item.
        Game.Run("click " + Sign + "Day4/Status", "click Canvas/SignPanel/GetItemPopupBox(Clone)/ConfirmBtn");
        Assert.Contains("upper_b", DataManager.Instance.DataUnlocked.UnlockedVideoItemList);
        Assert.True(GameManager.Instance.HasSigned);
        Assert.Equal("has_signed", Sprite(Sign + "Day4/Status"));

        // Day 15 completes the round: the next day shows no sign-in panel.
        NextDay(14);
        // With a count of 14, Day14 (the fifteenth slot) is today's. Signing it reaches 15, which
        // the asserts below expect to be rolled into SignDays 0 and SignRound 1.
        Game.Run("click " + Sign + "Day14/Status", "click Canvas/SignPanel/GetItemPopupBox(Clone)/ConfirmBtn");
        Assert.Equal(0, Game.Player.SignDays);
        Assert.Equal(1, Game.Player.SignRound);
        Assert.True(GameManager.Instance.IsCompleteSign);
        NextDay(0);
        Assert.False(Game.Find("Canvas/SignPanel").activeSelf);

        // Reading IsCompleteSign rolls a count of 15 over too.
        Game.Player.SignDays = 15;
        // With the round set back to 0, the asserts show that the getter itself resets the count,
        // not the sign-in click.
        Game.Player.SignRound = 0;
        Assert.True(GameManager.Instance.IsCompleteSign);
        Assert.Equal(0, Game.Player.SignDays);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GachaDrawsFreeThenForCoinsAndOpensTheStoreWhenShort()
    {
        Start();
        Game.Run("click Canvas/RightDownBtns/GachaBtn", "wait 0.5");
        // A new player's first draw is free.
        Assert.Equal("touch_free", Sprite(Gacha + "Touch/TouchBtn"));
        Draw();
        // The free draw leaves the 10 starting coins untouched and starts a countdown of just
        // under 30 minutes.
        Assert.Equal(10, Game.Player.GachaCoin);
        Assert.Single(Game.Player.OwnedPropList);
        Assert.Contains(Game.Player.OwnedPropList[0].Id, Saved());
        // One owned prize out of 292.
        Assert.Equal("1/292", Game.Get<Text>(Gacha + "RepeateRate").text);
        Assert.StartsWith("00:29:", Game.Get<Text>(Gacha + "Touch/TouchTimer/TimerText").text);
        Assert.Equal("touch_price", Sprite(Gacha + "Touch/TouchBtn"));

        Draw();
        // A paid draw costs 3 coins: 10 becomes 7.
        Assert.Equal(7, Game.Player.GachaCoin);
        Assert.Equal("7", Game.Get<Text>(Gacha + "Coin").text);
        // The ad button also draws, without taking coins.
        Game.Run("click " + Gacha + "Touch/AdBtn", "wait 2.5");
        Assert.True(Game.Find(Gacha + "GachaItemPopupBox").activeSelf);
        Assert.Equal(7, Game.Player.GachaCoin);
        Game.Run("wait 2", "click " + Gacha + "Title");

        // With 2 coins, fewer than the 3 a draw costs, touching opens the store on its coin tab
        // (child 1, ItemCoin) instead of drawing.
        Game.Player.GachaCoin = 2;
        Game.Run("click " + Gacha + "Touch/TouchBtn", "wait 0.5");
        Assert.True(Game.Find("Canvas/IAPPopupBox").activeSelf);
        Assert.Equal("ItemCoin", Game.Find("Canvas/IAPPopupBox/Box/Tabs").transform.GetChild(1).name);
        Assert.False(Game.Find(Gacha + "GachaItemPopupBox").activeSelf);
        // The coin button opens the store as well.
        Game.Run("click Canvas/IAPPopupBox/Box/CloseBtn", "click " + Gacha + "CoinBtn");
        Assert.True(Game.Find("Canvas/IAPPopupBox").activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GachaTimerFreesADrawAfterThirtyMinutesAndAFullBarGivesAnExtraOne()
    {
        Start();
        Game.Run("click Canvas/RightDownBtns/GachaBtn", "wait 0.5");
        Draw();
        // The timer start is backdated 31 minutes in UTC, past the 30-minute wait.
        PlayerPrefs.SetString("TouchTimerSpawnTime", DateTime.UtcNow.AddMinutes(-31).ToString());
        // The focus event makes the panel look at the backdated time again, as the next asserts
        // expect.
        Engine.Focus(true);
        Assert.True(Game.Get<UIGacha>("Canvas/GachaPanel").IsTimerFree);
        Assert.Equal("touch_free", Sprite(Gacha + "Touch/TouchBtn"));
        Assert.False(Game.Find(Gacha + "Touch/TouchTimer").activeSelf);

        Game.Player.GachaCoin = 100;
        // Nine more draws: the first is free by the timer and eight cost 3 each, so 100 - 24 = 76
        // coins remain. The tenth draw of the test fills the charge bar.
        for (int i = 2; i <= 10; i++)
        {
            Draw();
        }
        // The full bar shows ExtraBox, and after 2.5 seconds the extra prize's popup replaces it
        // and the bar empties.
        Assert.True(Game.Find(Gacha + "ExtraBox").activeSelf);
        Game.Run("wait 2.5");
        Assert.True(Game.Find(Gacha + "GachaItemPopupBox").activeSelf);
        Assert.False(Game.Find(Gacha + "ExtraBox").activeSelf);
        Assert.Equal(100 - 8 * 3, Game.Player.GachaCoin);
        Assert.Equal(0, Game.Get<ChargeBar>(Gacha + "ChargeBar").Fill.fillAmount);
        // Eleven "kira" sounds: one for each of the ten draws and one for the extra prize.
        Assert.Equal(11, Game.Output.ToString().Split("[audio] kira").Length - 1);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OwnedGachaPrizesGiveTheRepeatRate()
    {
        Start();
        var data = DataManager.Instance;
        // Adding a prize already owned returns false, but it still raises that record's Count to
        // 2.
        Assert.True(data.AddUserProp(new PropRecord("200003", EUnlockType.Gacha)));
        Assert.False(data.AddUserProp(new PropRecord("200003", EUnlockType.Gacha)));
        Assert.Equal(2, Game.Player.OwnedPropList.Single().Count);
        // Ids with a letter suffix are stored under their base id "060003", while OwnedLumpList
        // keeps two entries with counts 2 and 1.
        Assert.True(data.AddUserProp(new PropRecord("060003a", EUnlockType.Gacha)));
        Assert.False(data.AddUserProp(new PropRecord("060003b", EUnlockType.Gacha)));
        Assert.False(data.AddUserProp(new PropRecord("060003a", EUnlockType.Gacha)));
        Assert.Equal(new[] { "200003", "060003" }, Game.Player.OwnedPropList.Select(p => p.Id));
        Assert.Equal(new[] { 2, 1 }, Game.Player.OwnedLumpList.Select(l => l.Count));
        Assert.Equal(1, PlayerPrefs.GetInt("late_060003"));
        Game.Player.OwnedPropList.Add(new PropRecord("200004", EUnlockType.IAP));
        // The IAP prop counts toward the rate too: three owned props give "3/292".
        Assert.Equal("3/292", new GachaLibrary().CalculateRepateRate());
    }

    [Fact]
    public void StoreShowsPricesAndAnswersPurchasesUnpaid()
    {
        Start();
        Game.Run("click Canvas/RightDownBtns/StoreBtn", "wait 0.5");
        // Prices come from the catalog's price strings: the coin item shows both its price and an
        // original price.
        Assert.Equal("$0.99", Game.Get<Text>(Store + "ItemCoin/Item0/PriceLabel/PriceText").text);
        Assert.Equal("$1.99", Game.Get<Text>(Store + "ItemCoin/Item0/PriceLabel/OriginalText").text);
        Assert.Equal("$2.99", Game.Get<Text>(Store + "ItemPack/Packs/Pack/PriceLabel/PriceText").text);
        // Both purchases fail unpaid, so the coins stay at 10 and the pack stays on sale.
        Game.Run("click " + Store + "ItemCoin/Item0", "click " + Store + "ItemPack/Packs/Pack", "wait 1");
        Assert.True(Game.Printed("[store] purchase of 01000 not paid"));
        Assert.True(Game.Printed("[store] purchase of pack01 not paid"));
        Assert.Equal(10, Game.Player.GachaCoin);
        Assert.NotNull(Game.Find(Store + "ItemPack/Packs/Pack"));

        // The ad item pays 3 coins after its wait (10 to 13), and the total is saved.
        Game.Run("click " + Store + "ItemCoin/Items/AdItem", "wait 1.5");
        Assert.Equal(13, Game.Player.GachaCoin);
        Assert.Contains("\"GachaCoin\":13", Saved());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PaidPurchasesAddCoinsPropsAndRemoveWhatIsSold()
    {
        // A static switch on the stub, so finally turns it off again whatever the asserts do.
        UnityPurchasing.PaysPurchases = true;
        try
        {
            Start();
            Game.Run("click Canvas/RightDownBtns/StoreBtn", "wait 0.5", "click " + Store + "ItemCoin/Item0", "wait 0.1");
            // The coins arrive only after the Coin(Clone) effect: at 0.1 seconds they are still
            // 10, and after 1.5 seconds they are 10 + 100 = 110.
            Assert.Equal(10, Game.Player.GachaCoin);
            Assert.NotNull(Game.Find("Canvas/Coin(Clone)"));
            Assert.True(Game.Printed("[umeng] pay cash=0.99 source=GooglePay coin=100"));
            Game.Run("wait 1.5");
            Assert.Equal(110, Game.Player.GachaCoin);
            Assert.Contains("\"GachaCoin\":110", Saved());

            Game.Run("click " + Store + "ItemPack/Packs/Pack", "click " + Store + "ItemCoin/Items/NoAds", "wait 0.5");
            Assert.Null(Game.Find(Store + "ItemPack/Packs/Pack"));
            Assert.True(Game.Find(Store + "ItemPack/Packs/SoldOut").activeSelf);
            Assert.Null(Game.Find(Store + "ItemCoin/Items/NoAds"));
            // The history holds the pack and the no-ads product in purchase order; the coin
            // product 01000 bought earlier is not in it.
            Assert.Equal(new[] { "pack01", "00000" }, Game.Player.TransactionHistory);
            // The pack gives three IAP props.
            Assert.Equal(new[] { "200004", "230004", "450004" }, Game.Player.OwnedPropList.Where(p => p.UnlockType == EUnlockType.IAP).Select(p => p.Id));
            Assert.Empty(Engine.Errors);

            // The next launch keeps the pack sold out and the no-ads item gone.
            Start(false);
            Game.Run("click Canvas/RightDownBtns/StoreBtn", "wait 0.5");
            Assert.True(Game.Find(Store + "ItemPack/Packs/SoldOut").activeSelf);
            Assert.True(IAPManager.Instance.ItemPackSoldout);
            Assert.Null(Game.Find(Store + "ItemCoin/Items/NoAds"));
            Assert.Empty(Engine.Errors);
        }
        finally
        {
            UnityPurchasing.PaysPurchases = false;
        }
    }

    /// <summary>Shortens the gift timer that GiftManager started and runs frames until it has stopped it.</summary>
    static GameObject WaitForGift()
    {
        // The timer is shortened to 50 ms and frames run for up to 200 × 20 ms ≈ 4 seconds. The
        // timer stops whether or not a popup appears, so callers tell "shown" from "held back" by
        // a found popup or a null.
        var timer = GiftManager.Instance.SpawnTimer;
        Assert.True(timer.Enabled);
        timer.Interval = 50;
        for (int i = 0; i < 200 && timer.Enabled; i++)
        {
            Thread.Sleep(20);
            Engine.Step();
        }
        Assert.False(timer.Enabled);
        return Game.Find("Canvas/FreeCoinPopupBox(Clone)");
    }

    [Fact]
    public void FreeCoinGiftGivesTenCoinsAndRestartsTheCountdown()
    {
        Start();
        Assert.NotNull(WaitForGift());
        Game.Run("click Canvas/FreeCoinPopupBox(Clone)/RewardBtn", "wait 2.5");
        // The gift adds 10 coins: 10 becomes 20.
        Assert.Equal(20, Game.Player.GachaCoin);
        Assert.Null(Game.Find("Canvas/FreeCoinPopupBox(Clone)"));
        // The countdown restarts near 59:00, and a few seconds may already have passed when the
        // text is read.
        Assert.Matches("^(58:5|59:00)", Game.Get<Text>("Canvas/GamePanel/CoinTimer").text);
        Assert.Contains("\"GachaCoin\":20", Saved());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GiftIsHeldBackWhileAFullScreenSignInOrGuidePanelShows()
    {
        // A new player whose guide is still open gets no gift.
        Game.Launch();
        Assert.Null(WaitForGift());
        // The same player relaunched sees the sign panel, which also holds the gift back.
        Game.Launch(false);
        Assert.True(Game.Find("Canvas/SignPanel").activeSelf);
        Assert.Null(WaitForGift());
        Game.Run("click " + Sign + "Day0/Status", "click Canvas/SignPanel/GetCoinPopupBox(Clone)/ConfirmBtn");
        Game.Launch(false);
        // Full-screen mode is set by hand after the relaunch.
        UIController.Instance.IsFullScreenMode = true;
        Assert.Null(WaitForGift());
        // A plain relaunch, with no panel open and the flag not set by hand, shows the gift.
        Game.Launch(false);
        Assert.NotNull(WaitForGift());
    }

    [Fact]
    public void DebugButtonsAddAndTakeCoinsNeverBelowZero()
    {
        Start();
        // The gacha's coin text listens for refreshes once the panel has been opened.
        Game.Run("click Canvas/RightDownBtns/GachaBtn", "click " + Gacha + "ReturnBtn", "click Canvas/Debug/AddCoinBtn");
        // One press adds 100 coins: 10 becomes 110.
        Assert.Equal(110, Game.Player.GachaCoin);
        Assert.Equal("110", Game.Get<Text>(Gacha + "Coin").text);
        // Two presses from 110 end at 0, never below it.
        Game.Run("click Canvas/Debug/MinusCoinBtn", "click Canvas/Debug/MinusCoinBtn");
        Assert.Equal(0, Game.Player.GachaCoin);
        Assert.Equal("0", Game.Get<Text>(Gacha + "Coin").text);
        Assert.Empty(Engine.Errors);
    }
}
