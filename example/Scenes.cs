/*
 * Builds the game's two scenes and the prefabs its scripts instantiate, as the scene files would:
 * every object at the path and with the components and inspector fields that the scripts look up,
 * and buttons wired as the inspector would. Nothing here is drawn; sprites are blank placeholders.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;

/// <summary>
/// Registers two scene builders and two path-keyed prefab factories with Engine, then builds each
/// hierarchy from code when it is asked for. Obj, Add, Btn and Label create parented UI objects,
/// and Part builds sprite-rendered nodes for the character bodies. BuildMain creates each component
/// first and then stores references to it in other components' fields, so every reference points
/// into the same build. Register has to run before a scene or either path prefab is requested;
/// Host.Start calls it before loading Start.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The builders are passed as delegates and are not run here, so nothing exists until a
        // scene is loaded.
        Engine.RegisterScene("Start", BuildStart);
        Engine.RegisterScene("Main", BuildMain);
        // These two popups are the only prefabs registered under a path. Every other prefab is
        // created with Engine.Prefab and handed straight to a script field.
        Engine.RegisterPrefab("Prefabs/PaymentConfirmPopupBox", Engine.Prefab(PaymentConfirmPopupBox));
        Engine.RegisterPrefab("Prefabs/InsufficientHintPopupBox", Engine.Prefab(InsufficientHintPopupBox));
    }

    /// <summary>
    /// Every sprite field set through S gets whatever Resources.Load returns for that path, and
    /// that can be null when no sprite is found.
    /// </summary>
    static Sprite S(string path) => Resources.Load<Sprite>(path);

    /// <summary>
    /// SetParent with false keeps the local position, rotation and scale. The active flag is
    /// applied after parenting, so an object built with active false stays hidden along with every
    /// child added to it later.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = GameObject.UI(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the component, not the object, so callers reach the object through .gameObject when
    /// they need to nest under it.
    /// </summary>
    static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// The Image is added before the Button. A persistent listener is added only when a call is
    /// given; callers that pass an argument, such as MoveBody with 1, add their own listener
    /// afterwards.
    /// </summary>
    static Button Btn(string name, Transform parent, UnityAction call = null)
    {
        var button = Add<Image>(name, parent).gameObject.AddComponent<Button>();
        if (call != null)
        {
            button.onClick.AddPersistentListener(call);
        }
        return button;
    }

    /// <summary>
    /// A Locializer with the key is attached only when langKey is not null. Labels without a key,
    /// such as PriceText or TimerText, carry no Locializer.
    /// </summary>
    static Text Label(string name, Transform parent, string langKey = null)
    {
        var text = Add<Text>(name, parent);
        if (langKey != null)
        {
            text.gameObject.AddComponent<Locializer>().LangKey = langKey;
        }
        return text;
    }

    /// <summary>
    /// localPosition is set to start before the tween is added, so the object begins there. For
    /// example, LeftDownBtns starts at (-400, -800) and its tween ends 300 units higher, at (-400,
    /// -500), over 0.3 seconds.
    /// </summary>
    static DOTweenAnimation Tween(GameObject go, Vector3 start, Vector3 end)
    {
        go.transform.localPosition = start;
        var tween = go.AddComponent<DOTweenAnimation>();
        tween.StartValue = start;
        tween.EndValue = end;
        tween.duration = 0.3f;
        return tween;
    }

    static AudioSource Audio(GameObject go, string clip, float seconds = 1f)
    {
        var source = go.AddComponent<AudioSource>();
        // The sample count is 44100 × seconds of mono audio at 44100 Hz. The default of 1 second
        // gives 44100 samples, and the 120-second Bgm clip gives 5,292,000.
        source.clip = AudioClip.Create(clip, (int)(44100 * seconds), 1, 44100, false);
        return source;
    }

    static void BuildStart()
    {
        // These managers are plain GameObjects rather than UI objects and have no parent.
        new GameObject("JcManager").AddComponent<JcManager>();
        new GameObject("myAdController").AddComponent<myAdController>();
        new GameObject("AdManager").AddComponent<AdManager>();
        new GameObject("UmengManager").AddComponent<UmengManager>();
        new GameObject("UmengAndroidLifeCycleCallBack").AddComponent<UmengAndroidLifeCycleCallBack>();

        var canvas = Obj("Canvas").transform;
        var start = canvas.gameObject.AddComponent<StartUIController>();
        Add<Image>("Title", canvas).gameObject.AddComponent<Locializer>().LangKey = "img_title";
        // Btn runs first and creates StartBtn on the canvas, wired to OnStartBtnClick. The
        // localized Label is then nested inside that button.
        Label("Label", Btn("StartBtn", canvas, start.OnStartBtnClick).transform, "start_btn");
        Btn("FbBtn", canvas, start.OnFbBtnClick);
        Btn("TwitterBtn", canvas, start.OnTwitterBtnClick);
        // The panel is created inactive. Its Label and Spinner are created active but stay hidden
        // until the panel itself is switched on.
        start.LoadingPanel = Obj("LoadingPanel", canvas, false);
        Label("Label", start.LoadingPanel.transform, "loading");
        Add<Rotator>("Spinner", start.LoadingPanel.transform).Speed = 180;
    }

    /// <summary>Faces, Hair, Clothes, Ornaments in the menus' order, then SelectedBox.</summary>
    static GameObject Body(string name, bool withScripts, bool initial)
    {
        // Only a body built with scripts gets the SortingGroup and the behaviour components.
        // TemplateBody is built without them, and IsInitial is true only for the body placed in
        // the Main scene.
        var body = new GameObject(name);
        if (withScripts)
        {
            body.AddComponent<SortingGroup>().sortingOrder = 1;
            body.AddComponent<BodyDecorator>().IsInitial = initial;
            body.AddComponent<Recorder>();
            body.AddComponent<InteractionController>();
        }
        // The call order fixes the child indices: Faces 0, Hair 1, Clothes 2, Ornaments 3 and
        // SelectedBox 4. Slots keep their listed order inside each group.
        Parts(body, "Faces", "Skin", "Brow", "Eye", "Mouth", "Decoration", "Cheek", "Glasses");
        Parts(body, "Hair", "Bangs", "Back", "Other");
        Parts(body, "Clothes", "Upper", "Lower", "Pants", "Dress", "Outer", "Socks", "Shoes");
        Parts(body, "Ornaments", "Ear", "Head", "Neck", "Hand", "Monster", "Tail");
        // SelectedBox is built like any other part but starts inactive.
        Part(body.transform, "SelectedBox").gameObject.SetActive(false);
        return body;
    }

    /// <summary>
    /// Every node gets a SpriteRenderer, group nodes included. The listed children are created as
    /// leaves with no children of their own.
    /// </summary>
    static Transform Part(Transform parent, string name, params string[] children)
    {
        var part = new GameObject(name);
        part.transform.SetParent(parent, false);
        part.AddComponent<SpriteRenderer>();
        foreach (var child in children)
        {
            Part(part.transform, child);
        }
        return part.transform;
    }

    static void Parts(GameObject body, string group, params string[] slots)
    {
        var parent = Part(body.transform, group);
        foreach (var slot in slots)
        {
            var part = Part(parent, slot);
            // This test runs first. All three Hair slots match, but only Skin matches among the
            // Faces slots, so Eye and Outer are reached only through the branches below.
            if (group == "Hair" || slot == "Skin")
            {
                Part(part, "Base");
                Part(part, "Subline");
                Part(part, "Line");
            }
            else if (slot == "Eye")
            {
                // Each eye gets five leaves, so the path Faces/Eye/LeftEye/Subline2 exists; the
                // same path also exists under RightEye.
                Part(part, "LeftEye", "Base1", "Base2", "Subline1", "Subline2", "Line");
                Part(part, "RightEye", "Base1", "Base2", "Subline1", "Subline2", "Line");
            }
            else if (slot == "Outer")
            {
                // Under Pose the order is Base, Line, Subline. Hair and Skin use Base, Subline,
                // Line.
                Part(part, "Pose", "Base", "Line", "Subline");
            }
        }
    }

    static void BuildMain()
    {
        new GameObject("DataManager").AddComponent<DataManager>();
        var audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        audio.EffectSource = audio.gameObject.AddComponent<AudioSource>();
        // Five half-second clips, each 22050 samples at 44100 Hz. Their array indices follow the
        // order of this list.
        audio.AudioEffects = new[] { "effect_button", "effect_choose", "effect_delete", "effect_add", "audio_coin" }
            .Select(n => AudioClip.Create(n, 22050, 1, 44100, false)).ToArray();
        // The 120-second clip is parented under AudioManager, set to loop and started during the
        // build.
        audio.BgmSource = Audio(new GameObject("Bgm"), "bgm", 120);
        audio.BgmSource.transform.SetParent(audio.transform, false);
        audio.BgmSource.loop = true;
        audio.BgmSource.Play();

        var character = new GameObject("Character");
        var bodyController = character.AddComponent<BodyController>();
        // The scene body is built with scripts and IsInitial true, and BodyController reaches it
        // through Body.
        var body = Body("Body", true, true);
        body.transform.SetParent(character.transform, false);
        bodyController.Body = body.transform;
        bodyController.InitalUpper = S("Sprites/Clothes/upper_a");
        bodyController.InitalLower = S("Sprites/Clothes/lower_a");

        var ui = new GameObject("UIController").AddComponent<UIController>();
        var decorations = new GameObject("DecorationController").AddComponent<DecorationController>();
        var templates = new GameObject("TemplateController").AddComponent<TemplateController>();
        // The template copy has no scripts and lives under TemplateController.
        Body("TemplateBody", false, false).transform.SetParent(templates.transform, false);
        var templateCamera = new GameObject("Camera").AddComponent<Camera>();
        // The viewport rect limits this camera to the bottom-left quarter of the screen.
        templateCamera.rect = new Rect(0, 0, 0.25f, 0.25f);
        templateCamera.gameObject.AddComponent<TemplateCamera>();
        templateCamera.transform.SetParent(templates.transform, false);
        templates.BackgroundTran = Part(templates.transform, "Background");
        var gifts = new GameObject("GiftManager").AddComponent<GiftManager>();
        var iap = new GameObject("IAPManager").AddComponent<IAPManager>();
        iap.gameObject.AddComponent<IAPRestorer>();
        var resources = new GameObject("ResourcesManager").AddComponent<ResourcesManager>();
        new GameObject("Main Camera").AddComponent<Camera>();
        // The same Background transform is later given to ThirMenu, so both scripts work on one
        // renderer.
        var background = new GameObject("Background").AddComponent<SpriteRenderer>().transform;
        bodyController.BackgroundTran = background;

        var layers = new GameObject("Decorations").transform;
        var decorationPrefab = Engine.Prefab(() =>
        {
            var go = new GameObject("Decoration");
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<DecorationInteractionController>();
            return go;
        });
        // Five layers are created in the order Animal, Goods, Food, Box, Letter; the index into
        // ParentTrans follows that order.
        decorations.ParentTrans = new[] { "Animal", "Goods", "Food", "Box", "Letter" }.Select(n => Part(layers, n)).ToArray();
        // Every entry refers to the same prefab, and the array has one entry for each layer, five
        // in all.
        decorations.DecorationPrefabs = decorations.ParentTrans.Select(t => decorationPrefab).ToArray();

        var canvas = Obj("Canvas").transform;
        // The same GraphicRaycaster is passed to DeleteTrigger further down.
        canvas.gameObject.AddComponent<GraphicRaycaster>();
        var coins = canvas.gameObject.AddComponent<CoinGroup>();
        // Disabled at build time, and TargetObj is not set here.
        canvas.gameObject.AddComponent<CheckUIObject>().enabled = false;
        coins.CoinPrefab = Engine.Prefab(() => Obj("Coin").AddComponent<Image>().gameObject);
        // The sprite is set on the prefab object that Engine.Prefab returned.
        coins.CoinPrefab.GetComponent<Image>().sprite = S("UI/coin");
        coins.CoinBox = Obj("CoinBox", canvas).transform;
        coins.CoinBox.localPosition = new Vector3(400, 900, 0);
        // The canvas is the only spawn position.
        gifts.SpawnPos = new[] { canvas };
        gifts.GiftPrefab = Engine.Prefab(FreeCoinPopupBox);

        var game = Add<UIGame>("GamePanel", canvas);
        Btn("ScreenshotBtn", game.transform, game.OnScreenshotBtnClick);
        game.CoinTimer = Label("CoinTimer", game.transform).gameObject.AddComponent<TextTimer>();

        var leftBtns = Obj("LeftDownBtns", canvas);
        ui.LeftDownBtnsTween = Tween(leftBtns, new Vector3(-400, -800), new Vector3(-400, -500));
        var arrow = Btn("Arrow", leftBtns.transform, ui.OnArrowBtnClick).gameObject.AddComponent<UIArrow>();
        arrow.ArrowUp = S("UI/arrow_up");
        arrow.ArrowUpPressed = S("UI/arrow_up_pressed");
        arrow.ArrowDown = S("UI/arrow_down");
        arrow.ArrowDownPressed = S("UI/arrow_down_pressed");
        arrow.GetComponent<Image>().sprite = arrow.ArrowUp;
        Btn("ResetBtn", leftBtns.transform, ui.ResetBody);
        // MoveUp and MoveDown share one method. The persistent arguments 1 and -1 select the
        // direction.
        Btn("MoveUpBtn", leftBtns.transform).onClick.AddPersistentListener(bodyController.MoveBody, 1);
        Btn("MoveDownBtn", leftBtns.transform).onClick.AddPersistentListener(bodyController.MoveBody, -1);
        Btn("ClearBtn", leftBtns.transform, decorations.ClearDecoration);
        var rightBtns = Obj("RightDownBtns", canvas);
        ui.RightDownBtnsTween = Tween(rightBtns, new Vector3(400, -800), new Vector3(400, -500));

        var menus = Obj("Menus", canvas).transform;
        var firMenu = Add<FirMenu>("FirMenu", menus);
        firMenu.gameObject.AddComponent<ToggleGroup>();
        var secMenu = Add<SecMenu>("SecMenu", menus);
        secMenu.gameObject.AddComponent<ToggleGroup>();
        var thirMenuRoot = Obj("ThirMenu", menus);
        // ThirMenu sits on the Content child, while the tween below moves the ThirMenu root that
        // holds it.
        var thirMenu = Add<ThirMenu>("Content", thirMenuRoot.transform);
        thirMenu.gameObject.AddComponent<ToggleGroup>();
        thirMenu.BackgroundTran = background;
        firMenu.ChildMenu = secMenu.transform;
        firMenu.Toggles = new Toggle[5];
        // Only the five tabs made here go into Toggles. Collect joins the same ToggleGroup but is
        // not in the array.
        for (int i = 0; i < 5; i++)
        {
            firMenu.Toggles[i] = Tab("Tab" + i, firMenu.transform, firMenu.GetComponent<ToggleGroup>());
        }
        Tab("Collect", firMenu.transform, firMenu.GetComponent<ToggleGroup>());
        secMenu.ChildMenu = thirMenu.transform;
        secMenu.Toggles = new Toggle[7];
        for (int i = 0; i < 7; i++)
        {
            secMenu.Toggles[i] = Tab("Sec" + i, secMenu.transform, secMenu.GetComponent<ToggleGroup>());
        }
        // There are two prefab variants, one built around a Toggle and one around a Button. Both
        // carry a hidden LockedMask.
        secMenu.ThirItemToggle = Engine.Prefab(() => ThirItem("ThirItemToggle", true));
        secMenu.ThirItemBtn = Engine.Prefab(() => ThirItem("ThirItemBtn", false));
        ui.SecMenuTween = Tween(secMenu.gameObject, new Vector3(0, -1200), new Vector3(0, -700));
        ui.ThirMenuTween = Tween(thirMenuRoot, new Vector3(0, -1400), new Vector3(0, -900));
        resources.RedDotPrefab = Engine.Prefab(() => Obj("RedDot").AddComponent<Image>().gameObject);

        var colorBoxes = Obj("ThirContentDup", menus).transform;
        // Each lump holds a Toggle with a Background child and a hidden LockedMask button.
        var lumpPrefab = Engine.Prefab(() =>
        {
            var lump = Obj("Lump");
            Add<Image>("Background", Add<Toggle>("Toggle", lump.transform).transform);
            Btn("LockedMask", lump.transform).gameObject.SetActive(false);
            return lump;
        });
        // The eye container is created inactive, and it carries the ColorboxTrigger that the Left
        // and Right boxes do not get.
        var eyeBox = Obj("EyeColorBox", colorBoxes, false);
        eyeBox.AddComponent<ColorboxTrigger>();
        // The order is general colours, hair colours, then the eye container.
        thirMenu.ColorBoxes = new[]
        {
            ColorBox("ColorBox", colorBoxes, lumpPrefab, null).gameObject,
            ColorBox("HairColorBox", colorBoxes, lumpPrefab, null).gameObject,
            eyeBox
        };
        // Passing a dir makes these boxes active, but they stay hidden under the inactive eyeBox.
        // The boxes with a null dir above are created inactive.
        ColorBox("Left", eyeBox.transform, lumpPrefab, "LeftEye");
        ColorBox("Right", eyeBox.transform, lumpPrefab, "RightEye");

        var collection = Add<CollectionMenu>("CollectionMenu", canvas);
        ui.CollectionMenuTween = Tween(collection.gameObject, new Vector3(0, -1400), new Vector3(0, -900));
        collection.Content = Obj("Content", collection.transform).transform;
        // Ten slots in all. Each slot's Save and Apply buttons pass their own index i, from 0 to
        // 9, as a persistent argument.
        for (int i = 0; i < 10; i++)
        {
            var slot = Obj("TemplateMask" + i, collection.Content).transform;
            Add<Image>("TemplateBody", slot);
            Btn("SaveBtn", slot).onClick.AddPersistentListener(collection.OnSaveBtnClick, i);
            Btn("ApplyBtn", slot).onClick.AddPersistentListener(collection.OnApplyBtnClick, i);
        }
        templates.CollectionMenu = collection;

        var trash = Obj("DeleteTrigger", canvas);
        trash.AddComponent<DeleteTrigger>().CanvasUI = canvas.GetComponent<GraphicRaycaster>();
        Add<Image>("TrashImage", trash.transform);
        Tween(trash, new Vector3(0, 1100), new Vector3(0, 850));
        // The explicit cast throws InvalidCastException if this transform is not a RectTransform.
        ui.DeleteTrigger = (RectTransform)trash.transform;

        var debug = Add<UIDebug>("Debug", canvas);
        Btn("AddCoinBtn", debug.transform, debug.OnAddCoinBtnClick);
        Btn("MinusCoinBtn", debug.transform, debug.OnMinusCoinBtnClick);

        ui.GuidePanel = Add<Image>("GuidePanel", canvas, false).gameObject;
        // The guide panel is created inactive and is stored on UIController as GuidePanel.
        var guide = ui.GuidePanel.AddComponent<ObscurInteractor>();
        guide.DelayInteractSpan = 1;
        guide.FadeType = EFadeType.Inactive;
        Label("Tip", guide.transform, "guide_tip");

        ui.SignPanel = SignPanel(canvas);
        var gacha = GachaPanel(canvas);
        var store = StorePanel(canvas, resources);
        var setting = SettingPanel(canvas);
        var comment = CommentPanel(canvas);
        var share = Add<UIShare>("SharePanel", canvas, false);
        // The share panel is linked to the comment panel and to UIGame, and UIGame gets the share
        // panel back through SharePanel.
        share.CommentPanel = comment;
        share.uiGame = game;
        Label("Title", share.transform, "share_title");
        Label("Label", Btn("ShareBtn", share.transform, share.OnShareBtnClick).transform, "share_btn");
        Label("Label", Btn("CancelBtn", share.transform, share.OnCancelBtnClick).transform, "cancel_btn");
        game.SharePanel = share.gameObject;

        // Each right-hand button only activates its panel. Closing is handled inside each panel.
        Btn("GachaBtn", rightBtns.transform).onClick.AddPersistentListener(gacha.gameObject.SetActive, true);
        Btn("StoreBtn", rightBtns.transform).onClick.AddPersistentListener(store.SetActive, true);
        Btn("SettingBtn", rightBtns.transform).onClick.AddPersistentListener(setting.SetActive, true);

        ui.FirMenu = firMenu;
        ui.SecMenu = secMenu;
        ui.Character = character.transform;
        // Each body from this prefab has scripts, IsInitial false, and the same name, Body, as the
        // scene body.
        ui.BodyPrefab = Engine.Prefab(() => Body("Body", true, false));
        ui.ThirContentDup = colorBoxes;
    }

    static Toggle Tab(string name, Transform parent, ToggleGroup group)
    {
        var toggle = Add<Toggle>(name, parent);
        toggle.group = group;
        // The nesting is Tab/Background/Checkmark.
        Add<Image>("Checkmark", Add<Image>("Background", toggle.transform).transform);
        return toggle;
    }

    static GameObject ThirItem(string name, bool isToggle)
    {
        var item = Obj(name);
        if (isToggle)
        {
            Add<Image>("Background", Add<Toggle>("Toggle", item.transform).transform);
        }
        else
        {
            Btn("Button", item.transform);
        }
        // The mask and its ValueText exist in both variants but start hidden.
        var mask = Btn("LockedMask", item.transform);
        Label("ValueText", mask.transform);
        mask.gameObject.SetActive(false);
        return item;
    }

    static ColorBox ColorBox(string name, Transform parent, GameObject lumpPrefab, string dir)
    {
        // Only a box given a dir starts active, and only a box without a dir gets its own
        // ColorboxTrigger.
        var box = Add<ColorBox>(name, parent, dir != null);
        // allowSwitchOff lets every toggle in the box be off at the same time.
        box.gameObject.AddComponent<ToggleGroup>().allowSwitchOff = true;
        if (dir == null)
        {
            box.gameObject.AddComponent<ColorboxTrigger>();
        }
        box.LumpPrefab = lumpPrefab;
        box.dir = dir;
        // The innermost call runs first, so the chain Scroll View/Viewport/Content is built from
        // the outside in.
        Obj("Content", Obj("Viewport", Obj("Scroll View", box.transform).transform).transform);
        return box;
    }

    static GameObject SignPanel(Transform canvas)
    {
        var panel = Add<UISigninPanel>("SignPanel", canvas, false);
        var box = Obj("Box", panel.transform).transform;
        Label("Title", box, "sign_title");
        panel.SigninItemsContainer = Obj("Items", box).transform;
        // This creates Day0 to Day14, each with a Status image.
        for (int i = 0; i < 15; i++)
        {
            Add<Image>("Status", Obj("Day" + i, panel.SigninItemsContainer).transform);
        }
        Btn("CloseBtn", box, panel.OnCloseBtnClick);
        // Three status sprites, in the order signed, signing, to be signed.
        panel.StatusSprs = new[] { S("UI/Sign/has_signed"), S("UI/Sign/be_signing"), S("UI/Sign/will_be_signed") };
        panel.GetCoinPopupBoxPrefab = Engine.Prefab(() =>
        {
            var popup = Obj("GetCoinPopupBox").AddComponent<UIGetCoinPopupBox>();
            Label("Title", popup.transform, "get_coin_title");
            Label("Label", Btn("ConfirmBtn", popup.transform, popup.OnConfirmBtnClick).transform, "sign_confirm");
            return popup.gameObject;
        });
        panel.GetItemPopupBoxPrefab = Engine.Prefab(() =>
        {
            var popup = Obj("GetItemPopupBox").AddComponent<UIGetItemPopupBox>();
            Label("Title", popup.transform, "get_item_title");
            Label("Label", Btn("ConfirmBtn", popup.transform, popup.OnConfirmBtnClick).transform, "sign_confirm");
            return popup.gameObject;
        });
        return panel.gameObject;
    }

    static GameObject GachaPanel(Transform canvas)
    {
        var gacha = Add<UIGacha>("GachaPanel", canvas, false);
        var t = gacha.transform;
        Label("Title", t, "gacha_title");
        gacha.RepeateRate = Label("RepeateRate", t);
        gacha.GachaCoin = Label("Coin", t);
        gacha.ReturnBtn = Btn("ReturnBtn", t, gacha.OnReturnBtnClick);
        Btn("CoinBtn", t, gacha.OnGachaCoinBtnClick);
        var machine = Obj("Machine", t).transform;
        Add<Rotator>("Light", machine).Speed = 30;
        // Knob has one time, so it sends OnAnimEnd at 1 s. Pool has none and sends no events.
        // Gacha starts inactive and sends OnAnimEnding at 1 s and OnAnimEnd at 1.2 s.
        gacha.KnobAnimator = Anim(machine, "Knob", true, 1f);
        gacha.GachaPoolAnimator = Anim(machine, "Pool", true);
        gacha.GachaAnimator = Anim(machine, "Gacha", false, 1f, 1.2f);
        var touch = Obj("Touch", t).transform;
        gacha.TouchButton = Btn("TouchBtn", touch, gacha.OnTouchBtnClick);
        gacha.TouchAdButton = Btn("AdBtn", touch, gacha.OnTouchAdBtnClick);
        gacha.TouchTimerCom = Add<TouchTimer>("TouchTimer", touch, false);
        gacha.TouchTimerCom.TimerText = Label("TimerText", gacha.TouchTimerCom.transform);
        gacha.TouchTimerCom.TimerDupText = Label("TimerDupText", gacha.TouchTimerCom.transform);
        gacha.TouchTimerCom.TouchBtn = gacha.TouchButton;
        gacha.TouchTimerCom.FreeTouchSpr = S("UI/touch_free");
        gacha.TouchTimerCom.PriceTouchSpr = S("UI/touch_price");
        // The touch button starts with the price sprite.
        gacha.TouchButton.GetComponent<Image>().sprite = gacha.TouchTimerCom.PriceTouchSpr;
        gacha.ChargeBar = Add<ChargeBar>("ChargeBar", t);
        gacha.ChargeBar.Fill = Add<Image>("Fill", gacha.ChargeBar.transform);
        gacha.ChargeBar.Fill.fillAmount = 0;
        var popup = Add<UIGachaItemPopupBox>("GachaItemPopupBox", t, false);
        Audio(Obj("Kira", Add<Image>("Background", popup.transform).transform), "kira");
        popup.PropImage = Add<Image>("PropImage", popup.transform);
        popup.NewPropImage = Add<Image>("NewPropImage", popup.transform, false);
        // ExtraBox is parented to the gacha panel, not to the popup, and is stored in a field on
        // the popup.
        popup.ExtraBox = Obj("ExtraBox", t, false);
        Audio(popup.ExtraBox, "extra");
        return gacha.gameObject;
    }

    /// <summary>An animator whose clip sends OnAnimEnding and OnAnimEnd at the given times.</summary>
    static Animator Anim(Transform parent, string name, bool active, params float[] times)
    {
        var go = Obj(name, parent, active);
        go.AddComponent<AnimController>();
        Audio(go, name.ToLower());
        var animator = go.AddComponent<Animator>();
        // Only the last time gets OnAnimEnd; every earlier time gets OnAnimEnding. The object's
        // audio clip is named after the lower-cased object name and lasts 1 second.
        for (int i = 0; i < times.Length; i++)
        {
            animator.Events.Add(new AnimationEvent { time = times[i], functionName = i == times.Length - 1 ? "OnAnimEnd" : "OnAnimEnding" });
        }
        return animator;
    }

    static IAPItem Product(string name, Transform parent, string productId, bool withOriginal = false)
    {
        var item = Add<IAPItem>(name, parent);
        item.productId = productId;
        // For example, 01000 and 00300 give true; 00000 fails the second test and pack01 fails the
        // first, so both give false.
        item.consumePurchase = productId.StartsWith("0") && productId != "00000";
        var label = Obj("PriceLabel", item.transform).transform;
        Label("PriceText", label);
        if (withOriginal)
        {
            Label("OriginalText", label);
        }
        return item;
    }

    static GameObject StorePanel(Transform canvas, ResourcesManager resources)
    {
        var popup = Add<UIIAPPopupBox>("IAPPopupBox", canvas, false);
        var box = Obj("Box", popup.transform).transform;
        Label("Title", box, "store_title");
        popup.TabContainer = Add<TabContainer>("Tabs", box);
        var coinTab = Obj("ItemCoin", popup.TabContainer.transform).transform;
        Add<Image>("TabBtn", coinTab);
        Product("Item0", coinTab, "01000", true);
        var coinItems = Add<IAPItemContainer>("Items", coinTab).transform;
        Product("Item1", coinItems, "00300");
        Product("NoAds", coinItems, "00000");
        Btn("AdItem", coinItems);
        var packTab = Obj("ItemPack", popup.TabContainer.transform).transform;
        Add<Image>("TabBtn", packTab);
        var packs = Add<IAPItemPackContainer>("Packs", packTab).transform;
        // SoldOut is the first child of Packs and starts hidden.
        Obj("SoldOut", packs, false);
        Product("Pack", packs, "pack01");
        // ResourcesManager holds references to the pack container and to the whole store popup.
        resources.IapItemPackContainer = packs;
        resources.IapPopupBox = popup.gameObject;
        // Close hides the popup through a persistent argument of false.
        Btn("CloseBtn", box).onClick.AddPersistentListener(popup.gameObject.SetActive, false);
        return popup.gameObject;
    }

    static GameObject SettingPanel(Transform canvas)
    {
        var setting = Add<UISetting>("SettingPanel", canvas, false);
        var box = Obj("Box", setting.transform).transform;
        Label("Title", box, "setting_title");
        setting.BgmToggle = Add<Toggle>("BgmToggle", box);
        // Both toggles start on.
        setting.BgmToggle.isOn = true;
        Label("Label", setting.BgmToggle.transform, "setting_bgm");
        setting.EffectToggle = Add<Toggle>("EffectToggle", box);
        setting.EffectToggle.isOn = true;
        Label("Label", setting.EffectToggle.transform, "setting_effect");
        Btn("FbBtn", box, setting.OnFbBtnClick);
        Btn("TwitterBtn", box, setting.OnTwitterBtnClick);
        Label("Label", Btn("RestoreBtn", box, setting.OnIAPRecoverBtnClick).transform, "setting_restore");
        Label("Label", Btn("PrivacyBtn", box, setting.OnPrivacyPolicyBtnClick).transform, "setting_privacy");
        Btn("CloseBtn", box, setting.OnCloseBtnClick);
        return setting.gameObject;
    }

    static GameObject CommentPanel(Transform canvas)
    {
        var panel = Obj("CommentPanel", canvas, false);
        var stars = Add<UIStarBox>("Box", panel.transform);
        // The panel is a plain inactive object. UIStarBox sits on its Box child and keeps a
        // reference back to the panel.
        stars.CommentPanel = panel;
        stars.NormalSprite = S("UI/star");
        stars.HighlightSprite = S("UI/star_on");
        Label("Title", stars.transform, "rate_title");
        var row = Obj("Stars", stars.transform).transform;
        stars.StarBtns = new Button[5];
        // Five star buttons, Star0 to Star4, each starting with the normal sprite.
        for (int i = 0; i < 5; i++)
        {
            stars.StarBtns[i] = Btn("Star" + i, row);
            stars.StarBtns[i].gameObject.AddComponent<UIStarBtn>();
            stars.StarBtns[i].GetComponent<Image>().sprite = stars.NormalSprite;
        }
        stars.OKCommentBtn = Btn("OKBtn", stars.transform, stars.OnOKCommentBtnClick);
        Label("Label", stars.OKCommentBtn.transform, "rate_ok");
        Label("Label", Btn("LeaveCommentBtn", stars.transform, stars.OnLeaveCommentBtnClick).transform, "rate_comment");
        return panel;
    }

    /// <summary>
    /// This factory is used only for GiftManager's GiftPrefab.
    /// </summary>
    static GameObject FreeCoinPopupBox()
    {
        var popup = Obj("FreeCoinPopupBox").AddComponent<FreeCoinPopupBox>();
        Btn("RewardBtn", popup.transform, popup.OnFreeCoinRewardBtnClick);
        Btn("CloseBtn", popup.transform, popup.CloseBtnClick);
        return popup.gameObject;
    }

    static GameObject PaymentConfirmPopupBox()
    {
        var popup = Obj("PaymentConfirmPopupBox").AddComponent<UIPaymentConfirmPopupBox>();
        popup.IconImage = Add<Image>("Icon", popup.transform);
        popup.PriceText = Label("PriceText", popup.transform);
        Label("Label", Btn("ConfirmBtn", popup.transform, popup.OnConfirmBtnClick).transform, "confirm_btn");
        Label("Label", Btn("CancelBtn", popup.transform, popup.OnCancelBtnClick).transform, "cancel_btn");
        return popup.gameObject;
    }

    static GameObject InsufficientHintPopupBox()
    {
        var popup = Obj("InsufficientHintPopupBox").AddComponent<PopupBox>();
        Label("Hint", popup.transform, "coin_hint");
        popup.TriggerBtn = Btn("OKBtn", popup.transform);
        // The OK button hides its own popup through a persistent argument of false.
        popup.TriggerBtn.onClick.AddPersistentListener(popup.gameObject.SetActive, false);
        return popup.gameObject;
    }
}
