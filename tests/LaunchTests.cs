/*
 * Xunit facts for the Start scene and the first moments of Main, each driven through Game and
 * judged by scene state, save files and the lines the host prints to the captured console. Calls
 * to the platform bridge, audio, analytics and ads are checked by their printed text, so these
 * facts depend on exact message wording.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The launch jobs: start, fan pages, labels, launch panels, the kept look, sounds, analytics, ads.</summary>
public class LaunchTests
{
    /// <summary>
    /// Printed prefix for calls into the bridge's Utils class; each assert appends the method name
    /// and its arguments.
    /// </summary>
    const string Utils = "[android] cn.calviria.galdenex.avatarmaker.utilitylibrary.Utils.";

    [Fact]
    public void StartButtonShowsLoadingAndBuildsMain()
    {
        Game.Open();
        var loading = Game.Find("Canvas/LoadingPanel");
        Assert.False(loading.activeSelf);
        // A single click loads Main within the same call, and the loading panel is already showing
        // when it returns.
        Game.Run("click Canvas/StartBtn");
        Assert.True(loading.activeSelf);
        Assert.Equal("Main", Engine.ActiveScene);
        Assert.NotNull(Game.Find("Character/Body"));
        Assert.NotNull(Game.Find("JcManager"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FanPageButtonsOpenTheAppsThroughTheBridge()
    {
        Game.Open();
        Game.Run("click Canvas/FbBtn", "click Canvas/TwitterBtn");
        Assert.True(Game.Printed(Utils + "openThirdApp(<activity>, fb://group/100000000000001, https://www.facebook.com/groups/100000000000001)"));
        Assert.True(Game.Printed(Utils + "openThirdApp(<activity>, twitter://user?screen_name=ExampleStudioPage, https://twitter.com/ExampleStudioPage)"));
        Game.Run("click Canvas/StartBtn", "click Canvas/RightDownBtns/SettingBtn", "click Canvas/SettingPanel/Box/TwitterBtn");
        Assert.True(Game.Printed(Utils + "openThirdApp(<activity>, twitter://user?screen_name=SampleGameStudio, https://twitter.com/SampleGameStudio)"));
    }

    [Fact]
    public void LabelsComeFromTheLanguageFile()
    {
        Game.Open();
        Assert.Equal("开始游戏", Game.Get<Text>("Canvas/StartBtn/Label").text);
        Assert.Equal("title_cn", Game.Get<Image>("Canvas/Title").sprite.name);
        // Reopening with LANG set switches both the label text and the title sprite; the first
        // Open passed no language.
        Game.Open(lang: "ja_JP.UTF-8");
        Assert.Equal("スタート", Game.Get<Text>("Canvas/StartBtn/Label").text);
        Assert.Equal("title_ja", Game.Get<Image>("Canvas/Title").sprite.name);
    }

    [Fact]
    public void NewPlayerSeesTheGuideAndReturningUnsignedPlayerTheSignIn()
    {
        Game.Launch();
        Assert.True(Game.Find("Canvas/GuidePanel").activeSelf);
        Assert.False(Game.Find("Canvas/SignPanel").activeSelf);
        Game.Run("click Canvas/GuidePanel");
        // The first tap right after launch is ignored; after a one-second wait the next tap closes
        // the guide.
        Assert.True(Game.Find("Canvas/GuidePanel").activeSelf);
        Game.Run("wait 1", "click Canvas/GuidePanel");
        Assert.False(Game.Find("Canvas/GuidePanel").activeSelf);

        // Launch(newPlayer: false) keeps the save folder, so this run is a returning player who
        // has not signed in.
        Game.Launch(newPlayer: false);
        Assert.False(Game.Find("Canvas/GuidePanel").activeSelf);
        Assert.True(Game.Find("Canvas/SignPanel").activeSelf);
    }

    [Fact]
    public void TheLookIsSavedOnFocusLossAndRestoredNextLaunch()
    {
        Game.Launch();
        Game.Run("wait 1", "click Canvas/GuidePanel", "click Canvas/Menus/FirMenu/Tab0", "wait 0.2",
            "click Canvas/Menus/SecMenu/Sec6", "wait 0.2", "click Canvas/Menus/ThirMenu/Content/ThirItemToggle(Clone)/Toggle");
        Assert.Equal("glasses_a", Game.Get<SpriteRenderer>("Character/Body/Faces/Glasses").sprite.name);
        // "focus off" is what saves the look into LateTemplate.json in the save folder, which the
        // next launch reads back.
        Game.Run("focus off");
        Assert.Contains("060001", File.ReadAllText(Path.Combine(Game.SaveDir, "LateTemplate.json")));

        Game.Launch(newPlayer: false);
        Assert.Equal("glasses_a", Game.Get<SpriteRenderer>("Character/Body/Faces/Glasses").sprite.name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ButtonsPlayTheirEffectUnlessEffectsAreOff()
    {
        Game.Launch();
        Game.Run("click Canvas/Menus/FirMenu/Tab2");
        Assert.True(Game.Printed("[audio] effect_button"));
        Game.Run("wait 1", "click Canvas/RightDownBtns/SettingBtn", "click Canvas/SettingPanel/Box/EffectToggle");
        // The output is cleared after effects are switched off, so the later check sees only
        // sounds played after the switch.
        Game.Output.GetStringBuilder().Clear();
        Game.Run("click Canvas/SettingPanel/Box/CloseBtn", "wait 1", "click Canvas/Menus/FirMenu/Tab3", "click Canvas/Menus/SecMenu/Sec2");
        Assert.False(Game.Printed("[audio] effect_"));
    }

    [Fact]
    public void AnalyticsReportSessionPauseAndQuit()
    {
        Game.Launch();
        Assert.True(Game.Printed("[umeng] session start appKey=YOUR_UMENG_APP_KEY channel=Google Play"));
        Game.Run("pause on", "pause off", "quit");
        // Counts run over every line captured since launch, not only the lines after these three
        // commands.
        var lines = Game.Output.ToString().Split('\n');
        Assert.Equal(2, lines.Count(l => l.StartsWith("[umeng] pause")));
        Assert.Equal(2, lines.Count(l => l.StartsWith("[umeng] resume")));
        Assert.Contains(lines, l => l.StartsWith("[umeng] kill process"));
    }

    [Fact]
    public void AdsLoadAtLaunchShowOnMiddleTabsAndEscapeExits()
    {
        Game.Launch();
        Assert.True(Game.Printed("[ads] banner ad shown"));
        Assert.True(Game.Printed("High interstitial ad loaded."));
        Assert.True(Game.Printed("Low interstitial ad loaded."));
        Assert.True(Game.Printed("HandleRewardBasedVideoLoaded event received"));
        // Tab0 prints no ShowAD call through the bridge, while Tab3 does.
        Game.Run("click Canvas/Menus/FirMenu/Tab0");
        Assert.False(Game.Printed("<activity>.ShowAD()"));
        Game.Run("click Canvas/Menus/FirMenu/Tab3");
        Assert.True(Game.Printed("[android] <activity>.ShowAD()"));
        // Escape ends in the bridge's exit call.
        Game.Run("key Escape");
        Assert.True(Game.Printed("[android] <activity>.exit()"));
    }
}
