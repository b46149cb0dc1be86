/*
 * Registers one builder per scene name in Engine.scenes and builds each scene in code: its
 * objects, their components and the fields that link the scripts, as a scene file's serialized
 * references would. Builders run while Engine.LoadScene has building set, so no Awake runs until
 * the whole scene exists, and then the roots are woken together. Main builds the shared
 * title-and-game scene, whose prefabs wait under an inactive holder for Instantiate; StageSelect
 * and Title reuse it. UI callbacks are Handler components added by On, and Host fires them by
 * event name: click, down, up or endEdit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SVGImporter;
using UnityEngine;
using UnityEngine.UI;

// The scenes, built in code as their scene files would hold them: the objects, their components, the
// references between them and the UI's event wiring. The art is named placeholders.
public static class Scenes
{
    public static void Register()
    {
        // Main, StageSelect and Title share one builder. StageSelect adds its panel through extra,
        // and Title builds a sample stage.
        Engine.scenes["Main"] = () => Main(null);
        Engine.scenes["StageSelect"] = () => Main(StageSelect);
        Engine.scenes["Title"] = () => Main(null, true);
        Engine.scenes["Setting"] = Setting;
        Engine.scenes["StageEditor"] = StageEditor;
        // BindPose is a single object that carries the example component.
        Engine.scenes["BindPose"] = () => Obj("BindPose").AddComponent<BindPoseExample>();
    }

    /// <summary>
    /// Objects are made while a scene is building, so SetActive(false) here only clears the flag;
    /// Engine.Wake does nothing until the builder returns.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector2(x, y);
        go.SetActive(active);
        return go;
    }

    static SVGImage Image(GameObject go, string art)
    {
        SVGImage image = go.AddComponent<SVGImage>();
        // Each call makes its own named asset, so two images with the same art do not share one.
        image.vectorGraphics = new SVGAsset(art);
        return image;
    }

    static SVGRenderer Renderer(GameObject go, string art)
    {
        SVGRenderer renderer = go.AddComponent<SVGRenderer>();
        renderer.vectorGraphics = new SVGAsset(art);
        return renderer;
    }

    static Text Label(string name, GameObject parent, float x, float y, string text = "")
    {
        Text label = Obj(name, parent, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The callback lives in a Handler. When Host fires event on, the target's public method of
    /// that name is looked up and invoked with args, so the name is checked only when the event
    /// fires.
    /// </summary>
    static void On(GameObject go, string on, UnityEngine.Object target, string method, params object[] args)
    {
        Handler handler = go.AddComponent<Handler>();
        handler.on = on;
        handler.target = target;
        handler.method = method;
        handler.args = args;
    }

    static SVGImage Button(string name, GameObject parent, float x, float y, UnityEngine.Object target, string method, params object[] args)
    {
        GameObject go = Obj(name, parent, x, y);
        On(go, "click", target, method, args);
        // The art name is the button name in lower case, so Play shows play; the StageEditor
        // replaces it afterward.
        return Image(go, name.ToLower());
    }

    static InputField Field(string name, GameObject parent, float x, float y, string text, UnityEngine.Object target = null, string method = null, params object[] args)
    {
        GameObject go = Obj(name, parent, x, y);
        // An end-of-edit handler is wired only when a target is given.
        if (target != null) On(go, "endEdit", target, method, args);
        InputField field = go.AddComponent<InputField>();
        field.text = text;
        return field;
    }

    // Chip index: 1-4 plain, odd 5-13 switches and even 6-14 doors of type (index + 1) / 2 - 3, 15 a jump pad.
    static string ChipArt(int index)
    {
        string[] plain = { "empty", "block", "slope", "half", "corner" };
        // Traced through this line: 6 gives door_0, 7 gives switch_1, 13 gives switch_4, 14 gives
        // door_4, 15 gives jump and 0 gives empty.
        return index < 5 ? plain[index] : index == 15 ? "jump" : (index % 2 == 1 ? "switch_" : "door_") + ((index + 1) / 2 - 3);
    }

    static List<GameObject> ChipPrefabs(GameObject prefabs)
    {
        // The null first entry keeps each chip at its own index in the list, since index 0, empty,
        // has no prefab.
        List<GameObject> chips = new List<GameObject> { null };
        for (int index = 1; index <= 15; index++)
        {
            // Every chip gets an outline collider, and chip 15 is tagged Jump.
            GameObject chip = Obj("Chip" + index, prefabs, tag: index == 15 ? "Jump" : "Untagged");
            chip.AddComponent<SVGCollider2D>();
            // Switches, odd 5 to 13, keep their art on a child named Switch. A separate SwitchCol
            // child holds a box collider and the SwitchChip script, and SwitchChipParent
            // references both children.
            if (index >= 5 && index <= 13 && index % 2 == 1)
            {
                SwitchChipParent parent = chip.AddComponent<SwitchChipParent>();
                parent.obj = Renderer(Obj("Switch", chip), ChipArt(index)).gameObject;
                parent.col = Obj("SwitchCol", chip, tag: "SwitchCol");
                parent.col.AddComponent<BoxCollider2D>();
                parent.col.AddComponent<SwitchChip>();
            }
            else
            {
                Renderer(chip, ChipArt(index));
                // Chips 1 to 4 carry only their art. Even chips 6 to 14 add DoorChip, since the
                // odd ones took the branch above.
                if (index == 15) chip.AddComponent<JumpChip>();
                else if (index >= 6) chip.AddComponent<DoorChip>();
            }
            chips.Add(chip);
        }
        return chips;
    }

    static candyThemeUnit Candies(string theme)
    {
        // Each theme has five candy types, with art named candy_THEME_0 to candy_THEME_4.
        candyThemeUnit unit = new candyThemeUnit { candies = new SVGAsset[5] };
        for (int type = 0; type < 5; type++)
            unit.candies[type] = new SVGAsset("candy_" + theme + "_" + type);
        return unit;
    }

    // Title and game in one; StageSelect adds its panel, Title a sample stage.
    static void Main(Action<ProjectController> extra, bool sample = false)
    {
        Camera camera = Obj("Main Camera").AddComponent<Camera>();
        // Prefabs is inactive, so nothing under it wakes or starts in place. Instantiate makes
        // root clones, and those wake when they are made.
        GameObject prefabs = Obj("Prefabs", active: false);
        List<GameObject> chips = ChipPrefabs(prefabs);
        GameObject candy = Obj("Candy", prefabs, tag: "Candy");
        candy.AddComponent<CandyController>();
        Renderer(candy, "candy");
        // Both candy colliders start disabled, so Host's contact finds none on a fresh candy.
        candy.AddComponent<BoxCollider2D>().enabled = false;
        candy.AddComponent<CircleCollider2D>().enabled = false;
        candy.AddComponent<Rigidbody2D>();

        GameObject logo = Obj("TitleLogo", prefabs, 0, 3);
        TitleAnimationController logoAnimation = logo.AddComponent<TitleAnimationController>();
        // The baskets start inactive, one unit below the logo.
        GameObject[] baskets = { Obj("Basket1", logo, 0, -1, false), Obj("Basket2", logo, 0, -1, false) };
        Renderer(baskets[0], "basket_1");
        Renderer(baskets[1], "basket_2");
        // baskets is a non-public field, so it is set by reflection.
        typeof(TitleAnimationController).GetField("baskets", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(logoAnimation, baskets);
        logoAnimation.letters = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // The letters sit at x -2 to 2, each with a box collider and a body.
            GameObject letter = Obj("Letter" + (i + 1), logo, i - 2, 0);
            Renderer(letter, "letter_" + (i + 1));
            letter.AddComponent<BoxCollider2D>();
            letter.AddComponent<Rigidbody2D>();
            logoAnimation.letters[i] = letter;
        }

        GameObject candyButton = Obj("CandyTheme", prefabs);
        Image(candyButton, "candy_theme");
        ThemeIconInfo icon = candyButton.AddComponent<ThemeIconInfo>();
        // Each theme button's click calls SetTheme on its own ThemeIconInfo. In a clone, that
        // target is remapped to the clone's info.
        On(candyButton, "click", icon, "SetTheme");
        icon.shadow = Image(Obj("Shadow", candyButton), "shadow");
        icon.price = Label("Price", candyButton, 0, -120);
        GameObject colorButton = Obj("ColorTheme", prefabs);
        icon = colorButton.AddComponent<ThemeIconInfo>();
        On(colorButton, "click", icon, "SetTheme");
        icon.back = Image(Obj("Back", colorButton), "theme_back");
        icon.can = Image(Obj("Can", colorButton), "theme_can");
        icon.btn = Image(Obj("Btn", colorButton), "theme_button");
        icon.btn_1 = Image(Obj("Btn1", colorButton), "theme_button");
        icon.shadow = Image(Obj("Shadow", colorButton), "shadow");
        icon.price = Label("Price", colorButton, 0, -120);

        ProjectController PC = Obj("Project").AddComponent<ProjectController>();
        UIController UIC = Obj("UI").AddComponent<UIController>();
        TitleController TC = Obj("Title").AddComponent<TitleController>();
        Obj("SaveJson").AddComponent<SaveJson>();
        // Before the game, so that its Start hands the doors of its own stage to the game last.
        StageGenerator sampleGenerator = sample ? Obj("SampleGenerator").AddComponent<StageGenerator>() : null;
        GameController GC = Obj("Game").AddComponent<GameController>();
        StageGenerator SG = Obj("StageGenerator").AddComponent<StageGenerator>();

        List<candyThemeUnit> candyThemes = new List<candyThemeUnit> { Candies("fruit"), Candies("jelly") };
        List<colorThemeUnit> colorThemes = new List<colorThemeUnit>
        {
            new colorThemeUnit(new Color(0.95f, 0.45f, 0.6f), new Color(1, 1, 1), new Color(0.7f, 0.25f, 0.4f), new Color(1, 0.85f, 0.9f), new Color(1, 0.93f, 0.95f)),
            new colorThemeUnit(new Color(0.3f, 0.7f, 0.6f), new Color(1, 0.95f, 0.8f), new Color(0.15f, 0.45f, 0.4f), new Color(0.9f, 1, 0.9f), new Color(0.9f, 1, 0.95f))
        };
        PC.UIC = UIC;
        PC.GC = GC;
        PC.TC = TC;
        // stageNum is the count of StageData_*.json files in the Resources folder under
        // Application.dataPath. If the folder is missing, GetFiles throws and the scene does not
        // build.
        PC.stageNum = Directory.GetFiles(Path.Combine(Application.dataPath, "Resources"), "StageData_*.json").Length;
        UIC.PC = PC;
        UIC.mainCamera = camera;
        TC.PC = PC;
        TC.titleLogo = logo;
        TC.candyThemes = candyThemes;
        TC.colorThemes = colorThemes;
        GC.PC = PC;
        GC.stageGenerator = SG;
        GC.maxSpeed = 3;
        // Shares the controllers, chip prefabs, candy prefab and candy themes between the main and
        // sample generators. Each generator gets its own can and candy holder under its holder.
        void Generator(StageGenerator generator, GameObject holder, string can, string candies)
        {
            generator.PC = PC;
            generator.GC = GC;
            generator.stageChips = chips;
            generator.defaultCandy = candy;
            generator.candyImage = candyThemes;
            generator.can = Obj(can, holder);
            generator.candyHolder = Obj(candies, holder);
        }

        GameObject stageHolder = Obj("StageHolder");
        GC.stageHolder = stageHolder;
        Generator(SG, stageHolder, "Can", "Candies");
        // GC.can is the main generator's can, and the checker hangs five units below it.
        GC.can = SG.can;
        GC.candyChecker = Obj("CandyChecker", GC.can, 0, -5, tag: "CandyChecker");
        GC.candyChecker.AddComponent<BoxCollider2D>();
        GC.candyChecker.AddComponent<CandyChecker>().GC = GC;
        GC.floor = Obj("Floor", null, 0, -7);
        UIC.color2_obj.Add(Renderer(GC.floor, "floor"));
        GameObject destroyer = Obj("CandyDestroyer", null, 0, -12);
        destroyer.AddComponent<BoxCollider2D>();
        destroyer.AddComponent<CandyDestroyer>().gameController = GC;
        // PC.titleLogo is the LogoGround collider, not the TitleLogo prefab, which goes to
        // TC.titleLogo.
        PC.titleLogo = Obj("LogoGround", null, 0, 2);
        PC.titleLogo.AddComponent<BoxCollider2D>();
        if (sample)
        {
            GameObject sampleHolder = Obj("SampleStage", null, 0, -2);
            // The sample stage is built at half scale, two units down.
            sampleHolder.transform.localScale = Vector2.one * 0.5f;
            sampleGenerator.isSample = true;
            Generator(sampleGenerator, sampleHolder, "SampleCan", "SampleCandies");
            sampleGenerator.can.AddComponent<SampleStageController>();
        }

        GameObject canvas = Obj("Canvas");
        PC.titleUI = Obj("TitleUI", canvas);
        UIC.Title_Up = Obj("Title_Up", PC.titleUI);
        UIC.Title_Down = Obj("Title_Down", PC.titleUI);
        TC.pageLabel = Label("PageLabel", UIC.Title_Up, 0, 500);
        // The arrows call MovePage with -1 and 1.
        TC.leftArrow = Button("Left", UIC.Title_Up, -350, 500, TC, "MovePage", -1);
        TC.rightArrow = Button("Right", UIC.Title_Up, 350, 500, TC, "MovePage", 1);
        UIC.color1.AddRange(new[] { TC.leftArrow, TC.rightArrow, Button("Play", UIC.Title_Down, 0, -300, TC, "ToGame") });
        SVGImage shopButton = Button("Shop", UIC.Title_Down, -300, -550, TC, "ToSelectTheme");
        UIC.color2.AddRange(new[] { shopButton, Button("StageSelect", UIC.Title_Down, -100, -550, TC, "ToStageSelect"),
            Button("Settings", UIC.Title_Down, 100, -550, PC, "ToSetting"), Button("Dev", UIC.Title_Down, 300, -550, TC, "OpenDevWebsite") });
        UIC.color1_text.Add(TC.pageLabel);

        GameObject shop = Obj("ShopPanel", PC.titleUI, active: false);
        // The shop button now has two click handlers, run in order: ToSelectTheme, then showing
        // the shop. The first time the shop is shown, that wakes its controller.
        On(shopButton.gameObject, "click", shop, "SetActive", true);
        UIC.color1_dark.Add(Image(shop, "shop_panel"));
        ThemeSelectController TSC = shop.AddComponent<ThemeSelectController>();
        TC.themeSelectController = TSC;
        TSC.PC = PC;
        TSC.SG = SG;
        TSC.candyThemes = candyThemes;
        TSC.colorThemes = colorThemes;
        TSC.candyThemesPrice = new List<int> { 0, 150 };
        TSC.colorThemesPrice = new List<int> { 0, 200 };
        TSC.CandyBtnPrefab = candyButton;
        TSC.ThemeBtnPrefab = colorButton;
        TSC.candyThemeHolder = Obj("CandyThemes", shop, 0, 300);
        TSC.ColorThemeHolder = Obj("ColorThemes", shop, 0, -300);
        // One label serves both the shop and the title controller.
        TSC.scoreLabel = TC.scoreLabel = Label("ShopScore", shop, 0, 650);
        // Closing hides the panel by calling the panel's own SetActive with false.
        Button("CloseShop", shop, 0, -700, shop, "SetActive", false);

        PC.gameUI = Obj("GameUI", canvas, active: false);
        UIC.Game_Up = Obj("Game_Up", PC.gameUI);
        UIC.Game_Down = Obj("Game_Down", PC.gameUI);
        GC.playingUI = Obj("Playing", UIC.Game_Up);
        GC.timeLabel_Playing = Label("Timer", GC.playingUI, 0, 700);
        UIC.color1_text.Add(GC.timeLabel_Playing);
        UIC.color1.Add(Button("Pause", GC.playingUI, 380, 700, GC, "Pause"));
        GC.tapChecker = Obj("TapArea", UIC.Game_Down);
        // Host's hold and release fire these handlers, which set the tap state to true and false.
        On(GC.tapChecker, "down", GC, "SetTapState", true);
        On(GC.tapChecker, "up", GC, "SetTapState", false);

        GC.pauseUI = Obj("PausePanel", UIC.Game_Down, active: false);
        UIC.color1_dark.Add(Image(GC.pauseUI, "pause_panel"));
        PauseController pause = GC.pauseUI.AddComponent<PauseController>();
        for (int i = 0; i < 3; i++)
            pause.circles[i] = Image(Obj("Circle" + (i + 1), GC.pauseUI, i * 100 - 100, 200), "circle").gameObject;
        Button("Resume", GC.pauseUI, 0, 0, GC, "QuitPause");
        Button("Retry", GC.pauseUI, 0, -150, GC, "Retry");
        Button("ToTitle", GC.pauseUI, 0, -300, PC, "ToTitle");

        GC.gameClearUI = Obj("ClearPanel", UIC.Game_Down, active: false);
        UIC.color2_light.Add(Image(GC.gameClearUI, "clear_panel"));
        for (int i = 0; i < 3; i++)
        {
            // The stars sit hidden at x -200, 0 and 200. secLabels 0 to 2 sit in the playing UI,
            // and 3 to 5 on the clear panel.
            GC.stars[i] = Image(Obj("Star" + (i + 1), GC.gameClearUI, i * 200 - 200, 300, false), "star").gameObject;
            GC.secLabels[i] = Label("StarTime" + (i + 1), GC.playingUI, i * 200 - 200, 600);
            GC.secLabels[i + 3] = Label("ClearStarTime" + (i + 1), GC.gameClearUI, i * 200 - 200, 200);
        }
        GC.timeLabel = Label("ClearTime", GC.gameClearUI, 0, 100);
        GC.scoreLabel = Label("ClearScore", GC.gameClearUI, 0, 0);
        UIC.color2.AddRange(new[] { Button("Next", GC.gameClearUI, 0, -150, GC, "NextStage"), Button("Retry", GC.gameClearUI, -200, -300, GC, "Retry"),
            Button("ToTitle", GC.gameClearUI, 0, -300, PC, "ToTitle"), Button("StageSelect", GC.gameClearUI, 200, -300, GC, "SelectStage"),
            Button("Share", GC.gameClearUI, 0, -450, GC, "Share") });

        // The game-over panel starts hidden, 800 units up.
        GC.gameOverUI = Obj("GameOverPanel", UIC.Game_Down, 0, 800, false);
        UIC.color2_light.Add(Image(GC.gameOverUI, "game_over_panel"));
        Button("Retry", GC.gameOverUI, -200, -300, GC, "Retry");
        Button("ToTitle", GC.gameOverUI, 0, -300, PC, "ToTitle");
        Button("StageSelect", GC.gameOverUI, 200, -300, GC, "SelectStage");

        // One how-to panel is shared by the project and game controllers.
        PC.howto = GC.howtoUI = Obj("Howto", canvas, active: false);
        Image(PC.howto, "howto");
        Button("CloseHowto", PC.howto, 0, -600, PC.howto, "SetActive", false);
        // The title and game blockers are both named NoTouchPanel, and Host refuses presses while
        // either is active.
        UIC.noTouchPanel_Title = Obj("NoTouchPanel", canvas);
        UIC.noTouchPanel_Game = Obj("NoTouchPanel", canvas);
        // This runs last, while the scene is still building, so the extra objects wake with the
        // rest.
        extra?.Invoke(PC);
    }

    static void StageSelect(ProjectController PC)
    {
        GameObject panel = PC.stageSelectUI = Obj("StageSelectPanel", PC.titleUI);
        StageSelectController SSC = panel.AddComponent<StageSelectController>();
        SSC.PC = PC;
        for (int k = 0; k < 16; k++)
        {
            // The icons form a 4 by 4 grid, 200 apart: k 0 sits at -300,300, k 5 at -100,100 and k
            // 15 at 300,-300.
            GameObject icon = Obj("StageIcon", panel, k % 4 * 200 - 300, 300 - k / 4 * 200);
            Image(icon, "stage_icon");
            StageIconInfo info = icon.AddComponent<StageIconInfo>();
            On(icon, "click", info, "OnClick");
            info.number = Label("Number", icon, 0, 0).gameObject;
            // The lock image starts hidden.
            info.image = Image(Obj("Lock", icon, active: false), "lock").gameObject;
            SSC.stageIconList_[k] = icon;
        }
        SSC.pageLabel = Label("PageNumber", panel, 0, -500);
        Button("PrevPage", panel, -200, -500, SSC, "movePage", -1);
        Button("NextPage", panel, 200, -500, SSC, "movePage", 1);
        // Back calls ToTitle and then hides the panel, because the second handler is added to the
        // button's own object.
        On(Button("Back", panel, 0, -650, SSC, "ToTitle").gameObject, "click", panel, "SetActive", false);
    }

    static void Setting()
    {
        SettingController setting = Obj("Setting").AddComponent<SettingController>();
        // The settings scene is one controller and one button that calls SetTurnMode.
        Button("TurnMode", Obj("Canvas"), 0, 0, setting, "SetTurnMode");
    }

    static void StageEditor()
    {
        GameObject editor = Obj("StageEditor");
        StageEditorController SEC = editor.AddComponent<StageEditorController>();
        editor.AddComponent<SaveJson>();
        GameObject canvas = Obj("Canvas");
        // The cell prefab sits under its own inactive Prefabs holder.
        SEC.emptyPanel = Obj("Cell", Obj("Prefabs", active: false));
        SEC.emptyPanel.AddComponent<SVGImage>();
        SEC.emptyPanel.AddComponent<StageChipInfo>();
        SEC.stageParent = Obj("Stage", canvas, 0, 200);
        Image(Obj("Grid", SEC.stageParent, tag: "Grid"), "grid");
        // Row 0 holds the 16 chip buttons, and row 1 holds the 5 candy buttons.
        SEC.stageChipBtns = new[] { new GameObject2 { obj = new GameObject[16] }, new GameObject2 { obj = new GameObject[5] } };
        for (int i = 0; i < 16; i++)
        {
            SEC.panelImages.Add(new SVGAsset(ChipArt(i)));
            // Chip buttons sit at x = i * 50 - 375, from -375 for chip 0 to 375 for chip 15.
            SVGImage button = Button("Chip" + i, canvas, i * 50 - 375, -300, SEC, "SelectStageChip", i);
            // The lower-case art from Button is replaced by the shared chip asset, so button i and
            // panelImages[i] show the same asset.
            button.vectorGraphics = SEC.panelImages[i];
            SEC.stageChipBtns[0].obj[i] = button.gameObject;
        }
        for (int i = 0; i < 5; i++)
        {
            SEC.candyImages.Add(new SVGAsset("candy_fruit_" + i));
            SVGImage button = Button("Candy" + i, canvas, i * 70 - 140, -400, SEC, "selectCandy", i);
            button.vectorGraphics = SEC.candyImages[i];
            SEC.stageChipBtns[1].obj[i] = button.gameObject;
        }
        for (int i = 0; i < 3; i++)
            SEC.starTimeInput[i] = Field("Time" + (i + 1), canvas, i * 150 - 150, -500, 30 - i * 10 + string.Empty, SEC, "ChangeStarTime", i);
        SEC.stageIndexInput = Field("StageNum", canvas, -150, -600, "0", SEC, "SetStageIndex");
        // The load number field has no end-of-edit handler.
        SEC.stageIndexToLoadInput = Field("LoadNum", canvas, 150, -600, "0");
        // Rotate passes 1 to SetStageChipAngle.
        Button("Rotate", canvas, -200, -700, SEC, "SetStageChipAngle", 1);
        Button("Save", canvas, 0, -700, SEC, "SaveStageData");
        Button("Load", canvas, 200, -700, SEC, "ReLoadStage");
    }
}
