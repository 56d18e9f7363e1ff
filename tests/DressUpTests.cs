/*
 * Xunit facts that play the dressing game through the Game script runner and then inspect the
 * scene, the current body's template and the save files. Play starts a fresh player and dismisses
 * the guide. Open taps a first-menu tab and then a second-menu section, pausing after each so the
 * item list exists before Item or Mask paths into it are clicked. Slot, Sprite and Garments read
 * sprite renderers under BodyController.Instance.Body, which a reset or a new character replaces,
 * so they look it up again on every call. Most facts end by requiring that the engine logged no
 * errors.
 */
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Xunit;

/// <summary>Dressing up, colours, unlocks, decorations, backgrounds, characters and the collection.</summary>
public class DressUpTests
{
    /// <summary>
    /// Root of the third-menu item list; Item, Mask and the decoration button paths all hang off
    /// it.
    /// </summary>
    const string Items = "Canvas/Menus/ThirMenu/Content/";

    /// <summary>
    /// Path of the toggle on the i-th cloned item, e.g. Item(1) ends in
    /// "ThirItemToggle(Clone)[1]/Toggle"; the bracketed index picks among same-named clones, so it
    /// follows the order the list was built in.
    /// </summary>
    static string Item(int i) => Items + "ThirItemToggle(Clone)[" + i + "]/Toggle";

    /// <summary>
    /// Sibling of the toggle on the same item: clicking it starts a purchase, and its activeSelf
    /// tells whether the item is still locked.
    /// </summary>
    static string Mask(int i) => Items + "ThirItemToggle(Clone)[" + i + "]/LockedMask";

    /// <summary>
    /// Prefix of the i-th swatch in a colour box under ThirContentDup; callers append "Toggle" or
    /// "LockedMask". box is pasted in unchanged, so nested boxes such as "EyeColorBox/Left" work
    /// too.
    /// </summary>
    static string Lump(string box, int i) => "Canvas/Menus/ThirContentDup/" + box + "/Scroll View/Viewport/Content/Lump(Clone)[" + i + "]/";

    /// <summary>
    /// Read on each access because resets and character switches replace the controller's Body.
    /// </summary>
    static Transform Body => BodyController.Instance.Body;

    /// <summary>
    /// The template the current body keeps; facts compare it with what is drawn, to check that a
    /// choice is recorded as well as shown.
    /// </summary>
    static Template BodyTemplate => Body.GetComponent<BodyDecorator>().BodyTemplate;

    /// <summary>
    /// Looks the path up relative to the current body, so the same paths also work on a cloned body
    /// after a reset.
    /// </summary>
    static SpriteRenderer Slot(string path) => Body.Find(path).GetComponent<SpriteRenderer>();

    static string Sprite(string path)
    {
        var sprite = Slot(path).sprite;
        // An empty slot gives null, so the expected garment arrays can use null for "nothing
        // worn".
        return sprite == null ? null : sprite.name;
    }

    /// <summary>
    /// Expected Garments() results in its Upper, Lower, Pants, Dress order: Initial is the new
    /// player's outfit, and Dress is the outfit with the first dress on, which leaves the other
    /// three slots empty.
    /// </summary>
    static readonly string[] Initial = { "upper_a", "lower_a", null, null }, Dress = { null, null, null, "dress_a" };

    /// <summary>
    /// Sprite names of the four exclusive garment slots in a fixed order, with null for an empty
    /// slot; every array compared against it must keep that order.
    /// </summary>
    static string[] Garments() => new[] { "Upper", "Lower", "Pants", "Dress" }.Select(g => Sprite("Clothes/" + g)).ToArray();

    /// <summary>A new player in the Main scene with the guide closed.</summary>
    static void Play()
    {
        // Launch makes a new save folder each time, so every fact starts from the new-player state
        // and nothing carries over from earlier facts.
        Game.Launch();
        // The guide ignores taps for a while after it appears, which is why the tap that closes it
        // waits 1.5 seconds.
        Game.Run("wait 1.5", "click Canvas/GuidePanel");
    }

    static void Open(int tab, int sec)
    {
        // The 0.2-second waits let each tap take effect before the next one. Open(2, 3), for
        // example, taps FirMenu/Tab2 and then SecMenu/Sec3.
        Game.Run("click Canvas/Menus/FirMenu/Tab" + tab, "wait 0.2", "click Canvas/Menus/SecMenu/Sec" + sec, "wait 0.2");
    }

    [Fact]
    public void DressUpDrawsTheItemAndTurningItOffRestores()
    {
        Play();
        Open(2, 3);
        // Tapping the first dress puts it on; the Dress array shows the upper and lower cleared,
        // and its Id goes into the template.
        Game.Run("click " + Item(0));
        Assert.Equal(Dress, Garments());
        Assert.Equal("230001", BodyTemplate.Dress.Id);

        // A second tap on the same toggle takes the dress off, brings back the initial upper and
        // lower, and sets the template's Dress to null.
        Game.Run("click " + Item(0));
        Assert.Equal(Initial, Garments());
        Assert.Null(BodyTemplate.Dress);

        // Glasses: chosen, remembered when the category comes back, and turned off by a second tap.
        Open(0, 6);
        Game.Run("click " + Item(0));
        Assert.Equal("glasses_a", Sprite("Faces/Glasses"));
        // Leaving for another section and coming back rebuilds the list, so the toggle being on
        // again proves the choice was remembered, not merely left in place.
        Open(0, 0);
        Open(0, 6);
        Assert.True(Game.Get<Toggle>(Item(0)).isOn);
        Game.Run("click " + Item(0));
        Assert.Null(Sprite("Faces/Glasses"));
        // Turning the glasses off must also remove the Recorder entry checked under "06", not only
        // clear the sprite.
        Assert.False(Body.GetComponent<Recorder>().TryGetRecord("06", out _));

        // Bangs start recorded, so the first is shown on; choosing another unloads it first (the
        // slot reset leaves the line black) and then loads the new one.
        Open(1, 0);
        Assert.True(Game.Get<Toggle>(Item(0)).isOn);
        // The second bangs are locked: the debug button adds coins, the mask is bought and
        // confirmed, and only then is the toggle tapped.
        Game.Run("click Canvas/Debug/AddCoinBtn", "click " + Mask(1), "click Canvas/PaymentConfirmPopupBox(Clone)/ConfirmBtn", "click " + Item(1));
        Assert.Equal(Color.black, Slot("Hair/Bangs/Line").color);
        Assert.Equal("bangs_b_base", Sprite("Hair/Bangs/Base"));
        Assert.Equal("100002", BodyTemplate.Bang.Id);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ColourBoxesDyeHairAndEyesAndCloseOnATapElsewhere()
    {
        Play();
        Open(1, 1);
        // Tapping the first hair item of this section opens HairColorBox.
        Game.Run("click " + Item(0));
        Assert.True(Game.Find("Canvas/Menus/ThirContentDup/HairColorBox").activeSelf);
        // Swatch index 2 is the third one. The hair base must take its ColorLump's Basic colour,
        // while the template stores the resource path rather than the colour.
        Game.Run("click " + Lump("HairColorBox", 2) + "Toggle");
        Assert.Equal((Color)Resources.Load<ColorLump>("ColorLumps/Hair/c").Basic, Slot("Hair/Back/Base").color);
        Assert.Equal("ColorLumps/Hair/c", BodyTemplate.Back.Color);
        // A tap on GamePanel, outside the box, is what hides it.
        Game.Run("click Canvas/GamePanel");
        Assert.False(Game.Find("Canvas/Menus/ThirContentDup/HairColorBox").activeSelf);

        Open(0, 2);
        Game.Run("click " + Item(0));
        // Left and right eyes have boxes of their own; choosing different swatches (index 2 and 1)
        // shows that each side is dyed independently.
        Game.Run("click " + Lump("EyeColorBox/Left", 2) + "Toggle", "click " + Lump("EyeColorBox/Right", 1) + "Toggle");
        Assert.Equal((Color)Resources.Load<EyeColorLump>("EyeColorLumps/c").Base1, Slot("Faces/Eye/LeftEye/Base1").color);
        Assert.Equal((Color)Resources.Load<EyeColorLump>("EyeColorLumps/b").Base1, Slot("Faces/Eye/RightEye/Base1").color);
        Assert.Equal("EyeColorLumps/c", BodyTemplate.Eye.LeftColor);
        Assert.Equal("EyeColorLumps/b", BodyTemplate.Eye.RightColor);
        // The dye is the body's own: the initial look stays as it was.
        Assert.Equal("EyeColorLumps/a", DataManager.Instance.InitialTemplate.Eye.LeftColor);
        Game.Run("click Canvas/GamePanel");
        Assert.False(Game.Find("Canvas/Menus/ThirContentDup/EyeColorBox").activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CoinUnlockTakesCoinsOrHintsWhenTooFew()
    {
        Play();
        Open(2, 0);
        // The starting 10 coins are below the 20-coin price, so a hint pops up and the balance
        // stays at 10.
        Game.Run("click " + Mask(1), "wait 0.1");
        Assert.NotNull(Game.Find("Canvas/InsufficientHintPopupBox(Clone)"));
        Assert.Equal(10, Game.Player.GachaCoin);

        // The hint's OK button reacts only after about a second, hence the wait. The debug button
        // then adds coins, and the mask is tapped again to reach the price confirmation.
        Game.Run("wait 1", "click Canvas/InsufficientHintPopupBox(Clone)/OKBtn", "click Canvas/Debug/AddCoinBtn", "click " + Mask(1));
        Assert.Equal("20", Game.Get<Text>("Canvas/PaymentConfirmPopupBox(Clone)/PriceText").text);
        Game.Run("click Canvas/PaymentConfirmPopupBox(Clone)/ConfirmBtn");
        Assert.Null(Game.Find("Canvas/PaymentConfirmPopupBox(Clone)"));
        // 90 is 10, plus the debug grant, minus the 20 price, so the fact assumes the grant is
        // 100.
        Assert.Equal(90, Game.Player.GachaCoin);
        Assert.False(Game.Find(Mask(1)).activeSelf);
        // The unlock lands in the plain unlocked file. The user data file holds AES-encrypted JSON
        // and is read back through Misc.AesDecrypt.
        Assert.Contains("200002", File.ReadAllText(DataManager.Instance.UnlockedPath));
        Assert.Contains("\"GachaCoin\":90", Misc.AesDecrypt(File.ReadAllText(DataManager.Instance.UserDataPath)));

        // Back in the category, the item comes without its price mask.
        Open(2, 1);
        Open(2, 0);
        Assert.False(Game.Find(Mask(1)).activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void VideoUnlockOpensALockedColourOrRequestsAnAd()
    {
        Play();
        Open(2, 0);
        // Selecting the first upper shows its ColorBox, where the second swatch starts locked.
        Game.Run("click " + Item(0));
        Assert.True(Game.Find(Lump("ColorBox", 1) + "LockedMask").activeSelf);
        // Tapping the locked swatch while an ad is ready shows a rewarded ad; the wait lets the
        // reward unlock the swatch and write its Id to the unlocked file.
        Game.Run("click " + Lump("ColorBox", 1) + "LockedMask", "wait 0.2");
        Assert.True(Game.Printed("[ads] rewarded ad shown"));
        Assert.False(Game.Find(Lump("ColorBox", 1) + "LockedMask").activeSelf);
        Assert.Contains("200001b", File.ReadAllText(DataManager.Instance.UnlockedPath));

        // The unlocked variant replaces the garment's sprite and is kept in the template.
        Game.Run("click " + Lump("ColorBox", 1) + "Toggle");
        Assert.Equal("200001b", Sprite("Clothes/Upper"));
        Assert.Equal("Sprites/Lumps/200001b", BodyTemplate.Upper.Color);

        // A RewardedAd made here replaces the manager's ad before the next tap. The asserts below
        // expect a toast, the swatch still locked, and a different ad object in the manager
        // afterwards.
        var unloaded = new RewardedAd("unloaded");
        AdManager.Instance.RewardedAd = unloaded;
        Game.Run("click " + Lump("ColorBox", 0) + "LockedMask");
        Assert.True(Game.Printed("showToast"));
        Assert.True(Game.Find(Lump("ColorBox", 0) + "LockedMask").activeSelf);
        Assert.NotSame(unloaded, AdManager.Instance.RewardedAd);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DecorationsSpawnOnTheirLayerAndGoToTheTrash()
    {
        Play();
        Open(4, 0);
        // Going by the asserts below, two taps on the first item of section 0 spawn two
        // decorations under Animal, and section 2's first item spawns one under Food.
        Game.Run("click " + Items + "ThirItemBtn(Clone)[0]/Button", "click " + Items + "ThirItemBtn(Clone)[0]/Button");
        Open(4, 2);
        Game.Run("click " + Items + "ThirItemBtn(Clone)[0]/Button");
        var animals = Game.Find("Decorations/Animal").transform;
        Assert.Equal(2, animals.childCount);
        Assert.Equal("animal_a", animals.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("food_a", Game.Find("Decorations/Food/Decoration(Clone)").GetComponent<SpriteRenderer>().sprite.name);

        var second = animals.GetChild(1);
        Vector3 before = second.position;
        // Press, then drag by 50, 20, moves the second decoration; "[1]" selects it among the
        // same-named clones.
        Game.Run("press Decorations/Animal/Decoration(Clone)[1]", "drag Decorations/Animal/Decoration(Clone)[1] 50 20");
        Assert.NotEqual(before, second.position);
        // Entering DeleteTrigger before the release makes the drop a trash drop, so releasing
        // there removes the decoration and leaves one.
        Game.Run("enter Canvas/DeleteTrigger", "release Decorations/Animal/Decoration(Clone)[1]", "exit Canvas/DeleteTrigger");
        Assert.Equal(1, animals.childCount);

        // ClearBtn empties every decoration layer; here that means both Animal and Food.
        Game.Run("click Canvas/LeftDownBtns/ClearBtn");
        Assert.Equal(0, animals.childCount);
        Assert.Equal(0, Game.Find("Decorations/Food").transform.childCount);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BackgroundGoesToTheSceneAndEveryTemplate()
    {
        Play();
        Game.Run("click Canvas/LeftDownBtns/ResetBtn");
        Open(4, 5);
        Game.Run("click Canvas/Debug/AddCoinBtn", "click " + Mask(1), "click Canvas/PaymentConfirmPopupBox(Clone)/ConfirmBtn", "click " + Item(1));
        Assert.Equal("background_b", Game.Get<SpriteRenderer>("Background").sprite.name);
        // Every body in BodyList must carry the background in its template, not only the current
        // one, and the controller also keeps it as CurrentBackground.
        Assert.All(UIController.Instance.BodyList, b => Assert.Equal("450002", b.GetComponent<BodyDecorator>().BodyTemplate.Background.Id));
        Assert.Equal("450002", BodyController.Instance.CurrentBackground.Id);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CharacterIsSelectedMovedTurnedResetAndMovedByTheButtons()
    {
        Play();
        var body = Game.Find("Character/Body").transform;
        Game.Run("press Character/Body");
        Assert.True(body.Find("SelectedBox").gameObject.activeSelf);
        // With the body pressed, one command list drags it right, pinches in and twists. The
        // asserts expect a twist of 40 to leave a rotation of 20 degrees, checked to two decimals.
        Game.Run("drag Character/Body 100 0", "pinch -100", "twist 40");
        Assert.True(body.position.x > 0);
        Assert.True(body.localScale.x < 1);
        Assert.Equal(20, body.eulerAngles.z, 2);
        Game.Run("release Character/Body");
        // Once released, the box hides and a further pinch must leave the scale unchanged, so
        // gestures act only on a selected body.
        Assert.False(body.Find("SelectedBox").gameObject.activeSelf);
        float scale = body.localScale.x;
        Game.Run("pinch -100");
        Assert.Equal(scale, body.localScale.x);

        Game.Run("click Canvas/LeftDownBtns/MoveUpBtn");
        // One press of MoveUpBtn sets the body's local y to 1.3, compared to three decimals.
        Assert.Equal(1.3f, body.localPosition.y, 3);

        Open(2, 3);
        // Put on the dress, close the menus with a tap on GamePanel, then reset; the reset
        // replaces the body with a clone named Body(Clone).
        Game.Run("click " + Item(0), "click Canvas/GamePanel", "click Canvas/LeftDownBtns/ResetBtn");
        Assert.Null(Game.Find("Character/Body"));
        var reset = Game.Find("Character/Body(Clone)").transform;
        Assert.Same(reset, BodyController.Instance.Body);
        Assert.Equal(new[] { reset }, UIController.Instance.BodyList);
        // The clone takes over the old body's local position, so the raised y of 1.3 survives the
        // reset, while the outfit returns to Initial.
        Assert.Equal(body.localPosition, reset.localPosition);
        Assert.Equal(Initial, Garments());

        Game.Run("click Canvas/LeftDownBtns/MoveDownBtn");
        // One press of MoveDownBtn from 1.3 brings y back to 0.
        Assert.Equal(0, reset.localPosition.y, 3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CollectionSavesTheLookIntoASlotAndAppliesIt()
    {
        Play();
        Open(2, 3);
        // With the dress on, Collect opens the collection menu; the wait lets it finish before its
        // slot buttons are tapped.
        Game.Run("click " + Item(0), "click Canvas/Menus/FirMenu/Collect", "wait 0.5");
        var picture = Game.Get<Image>("Canvas/CollectionMenu/Content/TemplateMask3/TemplateBody");
        var blank = picture.sprite;
        // SaveBtn on TemplateMask3 writes the look into TemplateList[3] and the template library
        // file, and replaces the slot's picture.
        Game.Run("click Canvas/CollectionMenu/Content/TemplateMask3/SaveBtn", "wait 0.1");
        Assert.Equal("230001", DataManager.Instance.DataTemplateLibrary.TemplateList[3].Dress.Id);
        Assert.Contains("230001", File.ReadAllText(DataManager.Instance.TemplateLibraryPath));
        Assert.NotSame(blank, picture.sprite);
        string pics = DataManager.Instance.PicDir + "/TemplatePic";
        // The saved slot's picture file must now differ from TemplatePic4.png, which this fact
        // never writes.
        Assert.NotEqual(File.ReadAllBytes(pics + "4.png"), File.ReadAllBytes(pics + "3.png"));

        Open(2, 0);
        // Choosing the first upper takes the dress off, so applying the saved slot must put it
        // back.
        Game.Run("click " + Item(0));
        Assert.Null(Sprite("Clothes/Dress"));
        Game.Run("click Canvas/Menus/FirMenu/Collect", "wait 0.5", "click Canvas/CollectionMenu/Content/TemplateMask3/ApplyBtn");
        Assert.Equal(Dress, Garments());
        Assert.Equal("230001", BodyTemplate.Dress.Id);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ModelsLoadAndUnloadOnTheBody()
    {
        Play();
        var props = DataManager.Instance.DataProps;
        var body = Body;

        var skin = Resources.Load<ColorLump>("ColorLumps/Skin/b");
        // Load followed by Unload of a skin: the asserts expect Unload to leave the skin colour on
        // face and pose, and the controller's CurrentLump to be that skin's lump.
        props.SkinList[1].Load(body);
        props.SkinList[1].Unload(body);
        Assert.Equal((Color)skin.Basic, Slot("Faces/Skin/Base").color);
        Assert.Equal((Color)skin.Basic, Slot("Clothes/Outer/Pose/Base").color);
        Assert.Same(skin, BodyController.Instance.CurrentLump);

        // Eyes behave like skin here: after Unload the second eye's sprite and colour are still
        // drawn.
        props.EyeList[1].Load(body);
        props.EyeList[1].Unload(body);
        Assert.Equal("eye_b_left_base1", Sprite("Faces/Eye/LeftEye/Base1"));
        Assert.Equal((Color)Resources.Load<EyeColorLump>("EyeColorLumps/b").Base1, Slot("Faces/Eye/RightEye/Base1").color);

        props.BackList[0].Load(body);
        Assert.Equal("back_a_base", Sprite("Hair/Back/Base"));
        Assert.Equal((Color)Resources.Load<ColorLump>("ColorLumps/Hair/a").Basic, Slot("Hair/Back/Base").color);
        // Back hair, unlike skin and eyes, really goes away: the sprite becomes null and the
        // colour returns to white.
        props.BackList[0].Unload(body);
        Assert.Null(Sprite("Hair/Back/Base"));
        Assert.Equal(Color.white, Slot("Hair/Back/Base").color);

        props.OuterList[0].Load(body);
        Assert.Equal("outer_a", Sprite("Clothes/Outer"));
        Assert.Equal("outer_a_base", Sprite("Clothes/Outer/Pose/Base"));
        // While worn, the outer moves the pose base to the Arm sorting layer; taking it off
        // restores normal_base on Skin.
        Assert.Equal("Arm", Slot("Clothes/Outer/Pose/Base").sortingLayerName);
        props.OuterList[0].Unload(body);
        Assert.Null(Sprite("Clothes/Outer"));
        Assert.Equal("normal_base", Sprite("Clothes/Outer/Pose/Base"));
        Assert.Equal("Skin", Slot("Clothes/Outer/Pose/Base").sortingLayerName);

        // The exclusive garments on the body: pants push out the lower, a dress all three, and
        // taking each off puts the initial ones back.
        props.PantsList[0].Load(body);
        Assert.Equal(new[] { "upper_a", null, "pants_a", null }, Garments());
        // Pants loaded over a dress, then the dress removed: the pants stay and the lower stays
        // empty, because pants push the lower out.
        props.DressList[0].Load(body);
        props.PantsList[0].Load(body);
        props.DressList[0].Unload(body);
        Assert.Equal(new[] { "upper_a", null, "pants_a", null }, Garments());
        props.PantsList[0].Unload(body);
        Assert.Equal(Initial, Garments());
        // An upper over a dress brings back the initial lower. Removing a changed upper restores
        // the initial upper but keeps the changed lower.
        props.DressList[0].Load(body);
        props.UpperList[1].Load(body);
        Assert.Equal(new[] { "upper_b", "lower_a", null, null }, Garments());
        props.LowerList[1].Load(body);
        props.UpperList[1].Unload(body);
        Assert.Equal(new[] { "upper_a", "lower_b", null, null }, Garments());

        // In the template, taking the pants off gives back the initial lower.
        var template = new Template();
        props.PantsList[0].AddToTemplate(template);
        props.PantsList[0].RemoveFromTemplate(template);
        Assert.Null(template.Pants);
        Assert.Equal("210001", template.Lower.Id);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HairTakesTheSlotNamedInItsIconPath()
    {
        var template = new Template();
        // The slot comes from the icon name's prefix (bangs, back or other). "plait" matches none,
        // so adding it fills no slot, and removing it clears nothing.
        var hair = new[] { "bangs_b", "back_a", "other_a", "plait" }.Select(icon => new HairModel { Id = icon, IconPath = "Icons/Hair/" + icon }).ToArray();
        foreach (var h in hair)
        {
            h.AddToTemplate(template);
        }
        Assert.Equal(new[] { "bangs_b", "back_a", "other_a" }, new[] { template.Bang.Id, template.Back.Id, template.Other.Id });

        // Removal clears only the matching slot: taking off back_a leaves Bang and Other set.
        hair[1].RemoveFromTemplate(template);
        hair[3].RemoveFromTemplate(template);
        Assert.Null(template.Back);
        Assert.Equal("bangs_b", template.Bang.Id);
        Assert.Equal("other_a", template.Other.Id);
        hair[0].RemoveFromTemplate(template);
        hair[2].RemoveFromTemplate(template);
        Assert.Null(template.Bang);
        Assert.Null(template.Other);
    }

    [Fact]
    public void ColourBoxPutsVariantsBeforeDyes()
    {
        Play();
        // A gacha variant the player does not own is left out of the box, before the variant shown.
        DataManager.Instance.DataLumps.LumpList.Add(new ColorRes { Id = "120001g", UnlockType = EUnlockType.Gacha, IconPath = "Icons/Lumps/200001a", ResPath = "Sprites/Lumps/200001a" });
        DataManager.Instance.DataLumps.LumpList.Add(new ColorRes { Id = "120001a", IconPath = "Icons/Lumps/200001a", ResPath = "Sprites/Lumps/200001a" });
        Open(1, 2);
        Game.Run("click " + Item(0));
        // The count of 4 includes the added variant shown first and excludes the unowned gacha
        // variant.
        Assert.Equal(4, Game.Find("Canvas/Menus/ThirContentDup/HairColorBox/Scroll View/Viewport/Content").transform.childCount);

        // Picking the variant draws it as the slot's sprite, hides the dye base through zero
        // alpha, and records ColorType "Sprite".
        Game.Run("click " + Lump("HairColorBox", 0) + "Toggle");
        Assert.Equal("200001a", Sprite("Hair/Other"));
        Assert.Equal(0f, Slot("Hair/Other/Base").color.a);
        Assert.Equal("Sprite", BodyTemplate.Other.ColorType);

        // Picking a dye afterwards clears the variant sprite, colours the base again and, as shown
        // below, switches ColorType to "ColorLump".
        Game.Run("click " + Lump("HairColorBox", 1) + "Toggle");
        Assert.Null(Sprite("Hair/Other"));
        Assert.Equal((Color)Resources.Load<ColorLump>("ColorLumps/Hair/a").Basic, Slot("Hair/Other/Base").color);
        Game.Run("click " + Lump("HairColorBox", 3) + "Toggle");
        Assert.Equal((Color)Resources.Load<ColorLump>("ColorLumps/Hair/c").Basic, Slot("Hair/Other/Base").color);
        Assert.Equal("ColorLumps/Hair/c", BodyTemplate.Other.Color);
        Assert.Equal("ColorLump", BodyTemplate.Other.ColorType);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PinchStaysWithinBoundsAndTheFirstCharacterStays()
    {
        Play();
        var first = Game.Find("Character/Body").transform;
        Game.Run("press Character/Body");
        // Six inward pinches of 150 must stop at a lower bound; the asserted range keeps the scale
        // above 0.3 and at most 0.4.
        for (int i = 0; i < 6; i++)
        {
            Game.Run("pinch -150");
        }
        Assert.InRange(first.localScale.x, 0.3001f, 0.4f);
        for (int i = 0; i < 6; i++)
        {
            // Six outward pinches of 150 must bring it back to between 0.9 and just under 1.
            Game.Run("pinch 150");
        }
        Assert.InRange(first.localScale.x, 0.9f, 0.9999f);
        Game.Run("release Character/Body");

        // A second character, made as the reset button makes one.
        var second = Object.Instantiate(UIController.Instance.BodyPrefab, UIController.Instance.Character, false).transform;
        UIController.Instance.BodyList.Add(second);
        BodyController.Instance.Body = second;
        // Engine.Step advances a frame so the new body is in place before anything is pressed.
        Engine.Step();

        // The press hits the first body, since the clone is named Body(Clone). It becomes current,
        // moves to the end of BodyList and is drawn above the second.
        Game.Run("press Character/Body");
        Assert.Same(first, BodyController.Instance.Body);
        Assert.Equal(new[] { second, first }, UIController.Instance.BodyList);
        Assert.True(first.GetComponent<SortingGroup>().sortingOrder > second.GetComponent<SortingGroup>().sortingOrder);
        // Dropping it on DeleteTrigger destroys it, and the remaining body becomes current.
        Game.Run("enter Canvas/DeleteTrigger", "release Character/Body", "exit Canvas/DeleteTrigger");
        Assert.Null(Game.Find("Character/Body"));
        Assert.Equal(new[] { second }, UIController.Instance.BodyList);
        Assert.Same(second, BodyController.Instance.Body);

        // RemoveBody with one character left keeps it in the scene and in the list, so the last
        // character stays.
        BodyController.Instance.RemoveBody();
        Engine.Step();
        Assert.Equal(new[] { second }, UIController.Instance.BodyList);
        Assert.NotNull(Game.Find("Character/Body(Clone)"));
        Assert.Empty(Engine.Errors);
    }
}
