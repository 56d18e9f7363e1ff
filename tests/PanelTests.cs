/*
 * Xunit facts for the panels around play: screenshot and share, the rating box, settings, the
 * store popup, the loading spinner, menu slide positions, and the joystick's angle. Begin brings a
 * new player into Main with the guide closed. ShootAndCancel takes a screenshot and cancels
 * sharing, which is what can bring up the rating box. Position checks go through At, which
 * compares each object with its DOTweenAnimation start or end value, so the waits before it must
 * cover the tween.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Screenshot and share, rating, settings, menu motion and panels, joystick angle.</summary>
public class PanelTests
{
    const string Arrow = "Canvas/LeftDownBtns/Arrow";
    /// <summary>
    /// Prefix of the five star images; the index is appended directly, giving Star0 to Star4.
    /// </summary>
    const string Stars = "Canvas/CommentPanel/Box/Stars/Star";

    /// <summary>A new player in the Main scene with the guide closed.</summary>
    static void Begin()
    {
        Game.Launch();
        // The guide ignores taps for about a second, hence the wait.
        Game.Run("wait 1", "click Canvas/GuidePanel");
    }

    /// <summary>A screenshot, then cancel on the share box.</summary>
    static void ShootAndCancel()
    {
        Game.Run("click Canvas/GamePanel/ScreenshotBtn", "wait 0.1", "click Canvas/SharePanel/CancelBtn");
    }

    /// <summary>
    /// Splitting on the text gives one more piece than there are matches: two matches give three
    /// pieces, so the count is 2. Only output since the last Game.Open is counted, because Open
    /// replaces Output.
    /// </summary>
    static int Count(string text) => Game.Output.ToString().Split(text).Length - 1;

    static bool Active(string path) => Game.Find(path).activeSelf;

    static string Sprite(string path) => Game.Get<Image>(path).sprite.name;

    static void At(bool end, params string[] paths)
    {
        foreach (var path in paths)
        {
            var tween = Game.Get<DOTweenAnimation>(path);
            // end selects whether each path must sit at its tween's EndValue or its StartValue;
            // the path doubles as the failure message.
            Assert.True(tween.transform.localPosition == (end ? tween.EndValue : tween.StartValue), path);
        }
    }

    /// <summary>
    /// The store call the rating box prints; it is counted with Count, because how many times it
    /// opens matters.
    /// </summary>
    const string OpenStore = "Utils.openGooglePlay(<activity>)";

    [Fact]
    public void ScreenshotIsWrittenEncodedAndShared()
    {
        Begin();
        Game.Run("click Canvas/GamePanel/ScreenshotBtn", "wait 0.1");

        var game = Game.Get<UIGame>("Canvas/GamePanel");
        byte[] file = File.ReadAllBytes(Path.Combine(Game.SaveDir, game.SharedImagFileName));
        // The file must start with the PNG signature, and EncodedImg must be exactly its Base64
        // text.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, file.Take(4));
        Assert.Equal(Convert.ToBase64String(file), game.EncodedImg);
        Assert.True(Active("Canvas/SharePanel"));

        Game.Run("click Canvas/SharePanel/ShareBtn");
        // Cancelling the share box after the first screenshot brings up the rating box.
        Game.Run("click Canvas/SharePanel/CancelBtn");
        Assert.False(Active("Canvas/SharePanel"));
        Assert.True(Active("Canvas/CommentPanel"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StarsLightUpToTheChosenOneAndOkOpensTheStore()
    {
        Begin();
        ShootAndCancel();
        var ok = Game.Get<Button>("Canvas/CommentPanel/Box/OKBtn");
        Assert.False(ok.interactable);

        // Star3 lights stars 0 to 3 inclusive and enables OK.
        Game.Run("click " + Stars + "3");
        Assert.True(ok.interactable);
        Assert.Equal(new[] { "star_on", "star_on", "star_on", "star_on", "star" }, Enumerable.Range(0, 5).Select(i => Sprite(Stars + i)));
        Game.Run("click Canvas/CommentPanel/Box/OKBtn");
        Assert.Equal(1, Count(OpenStore));
        Assert.False(Active("Canvas/CommentPanel"));
        // After OK the panel closes and every star goes back to unlit.
        Assert.All(Enumerable.Range(0, 5), i => Assert.Equal("star", Sprite(Stars + i)));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CommentPanelOpensOnTheFirstScreenshotAndEverySixthCancel()
    {
        Begin();
        var opened = new List<int>();
        // Twelve screenshot-and-cancel rounds; a comment is left only in the rounds where the
        // panel appears.
        for (int cancel = 1; cancel <= 12; cancel++)
        {
            ShootAndCancel();
            if (Active("Canvas/CommentPanel"))
            {
                opened.Add(cancel);
                Game.Run("click Canvas/CommentPanel/Box/LeaveCommentBtn");
            }
            if (cancel == 3)
            {
                // The counter carries over a relaunch.
                Game.Launch(false);
            }
        }
        Assert.Equal(new[] { 1, 6, 12 }, opened);
        // The stored counter is expected back at 0 after the panel opened on the twelfth cancel.
        Assert.Equal(0, PlayerPrefs.GetInt("CommentPanelCounter"));
        // The output restarts with the relaunch: the leave-comments of cancels 6 and 12.
        Assert.Equal(2, Count(OpenStore));
    }

    [Fact]
    public void OkOpensTheStoreOnlyFromFourStars()
    {
        Begin();
        ShootAndCancel();
        // Star2 means three stars: OK still closes the box, but no store call is printed.
        Game.Run("click " + Stars + "2", "click Canvas/CommentPanel/Box/OKBtn");
        Assert.Equal(0, Count(OpenStore));
        Assert.False(Active("Canvas/CommentPanel"));
    }

    [Fact]
    public void SettingsSwitchSoundRestoreAndClose()
    {
        Begin();
        // Within 0.3 seconds of opening, the box has scaled up to 1.
        Game.Run("click Canvas/RightDownBtns/SettingBtn", "wait 0.3");
        var box = Game.Find("Canvas/SettingPanel/Box").transform;
        Assert.True(box.localScale == Vector3.one);

        var audio = AudioManager.Instance;
        // The half-second wait comes before checking that the music source has stopped playing.
        Game.Run("click Canvas/SettingPanel/Box/BgmToggle", "wait 0.5");
        Assert.False(audio.BgmSource.isPlaying);
        Game.Run("click Canvas/SettingPanel/Box/BgmToggle");
        Assert.True(audio.BgmSource.isPlaying);

        Game.Run("click Canvas/SettingPanel/Box/RestoreBtn");
        Assert.True(Game.Printed("Transaction restored: True"));

        // Closing takes more than 0.1 and at most 0.3 seconds: the panel is still active after 0.1
        // seconds, gone after a further 0.2, and the box is left at half scale.
        Game.Run("click Canvas/SettingPanel/Box/CloseBtn", "wait 0.1");
        Assert.True(Active("Canvas/SettingPanel"));
        Game.Run("wait 0.2");
        Assert.False(Active("Canvas/SettingPanel"));
        Assert.True(box.localScale == Vector3.one * 0.5f);
        Assert.True(Game.Printed("[audio] effect_choose"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TabsPopupsGuideAndSpinner()
    {
        // The loading panel stays up only for the frame the Main scene takes to load: shown by hand.
        Game.Open();
        var spinner = Game.Get<Rotator>("Canvas/LoadingPanel/Spinner");
        // The spinner's z angle must equal -Speed times the elapsed time, to one decimal; e.g. a
        // Speed of 90 over one second gives -90.
        Game.Find("Canvas/LoadingPanel").SetActive(true);
        float start = Time.time;
        Game.Run("wait 1");
        Assert.Equal(-spinner.Speed * (Time.time - start), spinner.transform.localEulerAngles.z, 1);

        Begin();

        Game.Run("click Canvas/RightDownBtns/StoreBtn", "wait 0.1", "click Canvas/IAPPopupBox/Box/Tabs/ItemCoin/TabBtn");
        // Tapping a tab's button moves that tab to sibling index 1.
        Assert.Equal(1, Game.Find("Canvas/IAPPopupBox/Box/Tabs/ItemCoin").transform.GetSiblingIndex());
        Game.Run("click Canvas/IAPPopupBox/Box/Tabs/ItemPack/TabBtn");
        Assert.Equal(1, Game.Find("Canvas/IAPPopupBox/Box/Tabs/ItemPack").transform.GetSiblingIndex());
        Game.Run("click Canvas/IAPPopupBox/Box/CloseBtn");

        // Too few coins for a 20-coin upper: the hint's OK button wakes after a second.
        Game.Run("click Canvas/Menus/FirMenu/Tab2", "wait 0.5", "click Canvas/Menus/ThirMenu/Content/ThirItemToggle(Clone)[1]/LockedMask");
        const string hint = "Canvas/InsufficientHintPopupBox(Clone)";
        // Taps 0.8 seconds apart still leave the hint open; only once a full second has passed
        // does OK close it.
        Game.Run("click " + hint + "/OKBtn", "wait 0.8", "click " + hint + "/OKBtn");
        Assert.True(Active(hint));
        Game.Run("wait 0.2", "click " + hint + "/OKBtn");
        Assert.False(Active(hint));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ArrowExtendsAndShrinksTheMenus()
    {
        Begin();
        var arrow = Game.Get<UIArrow>(Arrow);
        string[] moving = { "Canvas/Menus/SecMenu", "Canvas/Menus/ThirMenu", "Canvas/LeftDownBtns", "Canvas/RightDownBtns" };
        Game.Run("click " + Arrow, "wait 0.5");
        // The first arrow tap after the guide clears IsUp, moves the four panels to their tween
        // end and shows the down sprites, with Tab0 and Sec0 selected.
        Assert.False(arrow.IsUp);
        At(true, moving);
        Assert.Equal("arrow_down", Sprite(Arrow));
        Assert.Equal("arrow_down_pressed", Game.Get<Button>(Arrow).spriteState.pressedSprite.name);
        Assert.True(Game.Get<Toggle>("Canvas/Menus/FirMenu/Tab0").isOn);
        Assert.True(Game.Get<Toggle>("Canvas/Menus/SecMenu/Sec0").isOn);

        // A second tap reverses all of it and leaves no tab or section toggle on.
        Game.Run("click " + Arrow, "wait 0.5");
        Assert.True(arrow.IsUp);
        At(false, moving);
        Assert.Equal("arrow_up", Sprite(Arrow));
        Assert.Equal("arrow_up_pressed", Game.Get<Button>(Arrow).spriteState.pressedSprite.name);
        Assert.False(Game.Get<ToggleGroup>("Canvas/Menus/FirMenu").AnyTogglesOn());
        Assert.False(Game.Get<ToggleGroup>("Canvas/Menus/SecMenu").AnyTogglesOn());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CollectionToggleRaisesTheCollectionFromEitherArrowState()
    {
        Begin();
        var ui = UIController.Instance;
        const string collect = "click Canvas/Menus/FirMenu/Collect";
        // Collect moves the collection menu and both corner button groups to their end, while the
        // second and third menus stay at their start.
        Game.Run(collect, "wait 0.5");
        At(true, "Canvas/CollectionMenu", "Canvas/LeftDownBtns", "Canvas/RightDownBtns");
        At(false, "Canvas/Menus/SecMenu", "Canvas/Menus/ThirMenu");
        Assert.False(UIArrow.Instance.IsUp);
        Assert.Equal("arrow_down", Sprite(Arrow));

        // A tab tap from the collection view swaps back: the collection returns to its start and
        // the menus extend.
        Game.Run("click Canvas/Menus/FirMenu/Tab1", "wait 0.5");
        At(false, "Canvas/CollectionMenu");
        At(true, "Canvas/Menus/SecMenu", "Canvas/Menus/ThirMenu", "Canvas/LeftDownBtns");
        Assert.True(ui.SecThirdMenuIsExpanding);

        Game.Run(collect, "wait 0.5");
        At(true, "Canvas/CollectionMenu", "Canvas/LeftDownBtns", "Canvas/RightDownBtns");
        At(false, "Canvas/Menus/SecMenu", "Canvas/Menus/ThirMenu");
        Assert.False(ui.SecThirdMenuIsExpanding);
        Assert.False(Game.Get<Toggle>("Canvas/Menus/FirMenu/Tab1").isOn);
        Assert.False(Game.Get<ToggleGroup>("Canvas/Menus/SecMenu").AnyTogglesOn());

        // The arrow from the collection view returns everything to its start and unchecks Collect.
        Game.Run("click " + Arrow, "wait 0.5");
        At(false, "Canvas/CollectionMenu", "Canvas/LeftDownBtns", "Canvas/RightDownBtns");
        Assert.False(Game.Get<Toggle>("Canvas/Menus/FirMenu/Collect").isOn);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void JoystickAngleIsMeasuredFromUpClockwise()
    {
        // Axis (1, 0), pointing right, is 90 degrees clockwise from up; passing false gives the
        // same angle in radians, π/2.
        var stick = new MovingJoystick { joystickAxis = new Vector2(1, 0) };
        Assert.Equal(90f, stick.Axis2Angle(), 3);
        Assert.Equal(Mathf.PI / 2, stick.Axis2Angle(false), 3);
    }
}
