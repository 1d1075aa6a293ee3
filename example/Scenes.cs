/*
 * Builds every scene's objects in code and registers each with the engine under a name and a build
 * index. The menu is at index 0, sixty alike level scenes named 0 to 59 are at 1 to 60, and free
 * roam, the wheel and the nearest-face scene follow. Small factories make plain objects, shapes
 * whose Renderer lets Show list them, panels, labels, pictures and buttons named after their
 * label, so Find reaches a button by that label. Held also stores press and release actions in
 * Host's held table for the hold command. Builders fill each script's fields with these objects
 * and hook button listeners to its methods. BuildLevel serves both levels and free roam, adding
 * the level-only parts when its flag is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code in place of the engine's scene files: what the inspector would hold,
/// created in the order in which the scripts must wake. Art is a named blank placeholder.
/// </summary>
public partial class Host
{
    /// <summary>
    /// Sets the number of level scenes, where the later build indices start and the length of the
    /// default level list.
    /// </summary>
    public const int LevelCount = 60;

    void RegisterScenes()
    {
        Engine.AddScene("Menu", 0, BuildMenu);
        for (int i = 0; i < LevelCount; i++)
        {
            // The lambda uses no loop variable, so every level scene gets the same builder. "scene
            // 5" loads the scene named 5, which is build index 6.
            Engine.AddScene(i.ToString(), i + 1, () => BuildLevel(true));
        }
        Engine.AddScene("FreeRoam", LevelCount + 1, () => BuildLevel(false));
        Engine.AddScene("Wheel", LevelCount + 2, BuildWheel);
        Engine.AddScene("NearestFace", LevelCount + 3, BuildNearestFace);
    }

    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    static Material Mat(string name)
    {
        // A blank material with no shader. Its name is what Show prints for a renderer.
        return new Material((Shader)null) { name = name };
    }

    static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // false keeps the local position, rotation and scale as they are set, instead of adjusting
        // them to keep the world pose.
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>An object that the screen shows: it has a Renderer with a blank material of its name.</summary>
    static GameObject Shape(string name, Transform parent, params Type[] components)
    {
        GameObject go = Obj(name, parent, components);
        // Show lists every Renderer, so only objects made this way, or given a Renderer some other
        // way, show up on screen.
        go.AddComponent<Renderer>().sharedMaterial = Mat(name);
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent, typeof(T)).GetComponent<T>();
    }

    static GameObject Panel(string name, Transform parent, bool active = true)
    {
        GameObject go = Obj(name, parent, typeof(RectTransform), typeof(Image));
        // An inactive panel and everything under it are missed by Find, which looks at active
        // components, and by Show until a script activates the panel.
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Obj(name, parent, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Picture(string name, Transform parent, Sprite sprite = null)
    {
        Image i = Obj(name, parent, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        i.sprite = sprite;
        return i;
    }

    static Button Btn(string label, Transform parent, params UnityAction[] clicks)
    {
        // The Image lets scripts swap the button's sprite. Listeners are added in the given order,
        // so a click calls them in that order, and with none a tap does nothing.
        Button b = Obj(label, parent, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
        foreach (UnityAction click in clicks)
        {
            b.onClick.AddListener(click);
        }
        return b;
    }

    /// <summary>A button that acts while it is held: down on press, up on release.</summary>
    Button Held(string label, Transform parent, UnityAction down, UnityAction up)
    {
        Button b = Btn(label, parent);
        // No click listener is added, so tap does nothing on this button and its actions run only
        // through hold. A second Held for the same button would replace the first pair.
        held[b] = (down, up);
        return b;
    }

    static Transform Canvas()
    {
        // A screen-sized rectangle centred on the screen: at 800 by 600 it sits at (400, 300) with
        // size (800, 600).
        RectTransform canvas = (RectTransform)new GameObject("Canvas", typeof(RectTransform)).transform;
        canvas.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        canvas.sizeDelta = new Vector2(Screen.width, Screen.height);
        return canvas;
    }

    static Level[] DefaultLevels()
    {
        Level[] levels = new Level[LevelCount];
        for (int i = 0; i < LevelCount; i++)
        {
            // Only level 0 starts available. The name and both saved-layout JSON strings start
            // empty.
            levels[i] = new Level { lvlNumber = i, lvlName = "", lvlAvailable = i == 0, myPrefMemListOneJson = "", myPrefMemListTwoJson = "" };
        }
        return levels;
    }

    void BuildMenu()
    {
        Add<SaveLoad>("SaveLoad");
        LevelManager lm = Add<LevelManager>("LevelManager");
        lm.bronzeStar = Art("BronzeStar");
        lm.silverStar = Art("SilverStar");
        lm.goldStar = Art("GoldStar");
        lm.unknownStar = Art("UnknownStar");
        lm.myLevelList = new List<Level>(DefaultLevels());
        Add<AdvertiseRewards>("AdvertiseRewards");
        Add<AdvertiseBan>("AdvertiseBan");

        Transform canvas = Canvas();
        Transform prefabs = Obj("Prefabs", null).transform;
        // Templates live under this inactive parent, which leaves them inactive in the hierarchy
        // and out of Find's and Show's reach.
        prefabs.gameObject.SetActive(false);

        StartMenu sm = canvas.gameObject.AddComponent<StartMenu>();
        sm.QualityPanel = Panel("QualityPanel", canvas, false);
        Btn("Quality", canvas, sm.ShowQualityPanel);
        Btn("Low", sm.QualityPanel.transform, sm.SetLowQuality);
        Btn("Medium", sm.QualityPanel.transform, sm.SetMediumQuality);
        Btn("High", sm.QualityPanel.transform, sm.SetHighQuality);
        Btn("SaveQuality", sm.QualityPanel.transform, sm.SaveQuality);
        sm.CurrentQuality = Label("CurrentQuality", canvas);
        sm.CampaignPanel = Panel("CampaignPanel", canvas, false);
        Btn("Campaign", canvas, sm.ShowCampaign);
        Btn("FreeRoam", canvas, sm.GoToFreeRoam);
        sm.RewardsBtn = Btn("Rewards", canvas, sm.OpenRewards).GetComponent<Image>();
        sm.noDailyRewardsBtn = Art("NoDailyReward");
        sm.yesDailyRewardsBtn = Art("DailyReward");
        sm.RewardPanel = BuildRewardPanel(canvas);

        CampaignUI ui = Add<CampaignUI>("CampaignUI", canvas);
        ui.theContentParent = Panel("Content", sm.CampaignPanel.transform);
        GameObject[] sections = new GameObject[5], marks = new GameObject[5];
        for (int s = 1; s <= 5; s++)
        {
            // Each iteration gets its own copy, so each lambda keeps its own number and Section3
            // calls ChangeCampaign(3). Capturing s directly would hand every button the value left
            // after the loop, which is 6.
            int section = s;
            sections[s - 1] = Btn("Section" + s, sm.CampaignPanel.transform, () => ui.ChangeCampaign(section)).gameObject;
            // Each section button holds an inactive SectionNOn panel, given to CampaignUI as
            // btnOneAct to btnFiveAct.
            marks[s - 1] = Panel("Section" + s + "On", sections[s - 1].transform, false);
        }
        ui.btnOne = sections[0]; ui.btnTwo = sections[1]; ui.btnThree = sections[2]; ui.btnFour = sections[3]; ui.btnFive = sections[4];
        ui.btnOneAct = marks[0]; ui.btnTwoAct = marks[1]; ui.btnThreeAct = marks[2]; ui.btnFourAct = marks[3]; ui.btnFiveAct = marks[4];
        ui.campHorContentPref = Panel("Row", prefabs);

        // A template entry under Prefabs, with its own Entry button, star, lock and number, and an
        // inactive EntryPanel holding Play, LoadOne, LoadTwo, a no-saves label and Close.
        CampaignPref entry = Panel("CampaignEntry", prefabs).AddComponent<CampaignPref>();
        Btn("Entry", entry.transform, entry.ShowTopCampaign);
        entry.myImg = Picture("Star", entry.transform);
        entry.notAvailImg = Picture("Lock", entry.transform, Art("Lock"));
        entry.notAvailSprite = Art("Lock");
        entry.myLvlNumber = Label("Number", entry.transform);
        entry.myTopCampaign = Panel("EntryPanel", entry.transform, false);
        Btn("Play", entry.myTopCampaign.transform, entry.GoToMyScene);
        entry.CampTopSaveOne = Btn("LoadOne", entry.myTopCampaign.transform, entry.LoadMySceneWithLoadOne).gameObject;
        entry.CampTopSaveTwo = Btn("LoadTwo", entry.myTopCampaign.transform, entry.LoadMySceneWithLoadTwo).gameObject;
        entry.NoSaveGames = Label("NoSaveGames", entry.myTopCampaign.transform, "no save games").gameObject;
        Btn("Close", entry.myTopCampaign.transform, entry.CloseTopCampaign);
        ui.campLevelPref = entry.gameObject;

        LoadingBox box = Add<LoadingBox>("LoadingBox", canvas);
        box.theBox = Panel("Loading", canvas, false);
        Label("LoadingText", box.theBox.transform, "Loading...");

        AskReview review = Add<AskReview>("AskReview", canvas);
        review.AndroidReviewPanel = Panel("ReviewPanel", canvas, false);
        Btn("Review", review.AndroidReviewPanel.transform, review.ReviewAndroid);
        Btn("CloseReview", review.AndroidReviewPanel.transform, review.CloseReviewPanel);

        TutorPanel tutor = Panel("Tutorial", canvas).AddComponent<TutorPanel>();
        // The order fixes the list numbers: En is list 1 through De as list 5. Each language gets
        // On and Off sprites and three pages.
        string[] languages = { "En", "Pt", "Be", "Fr", "De" };
        Image[] buttons = new Image[5];
        Sprite[] on = new Sprite[5], off = new Sprite[5];
        List<Sprite>[] pages = new List<Sprite>[5];
        for (int l = 0; l < 5; l++)
        {
            // Copied per iteration for the same reason as section above.
            int list = l + 1;
            buttons[l] = Btn(languages[l], tutor.transform, () => tutor.WhatList(list)).GetComponent<Image>();
            on[l] = Art(languages[l] + "On");
            off[l] = Art(languages[l] + "Off");
            pages[l] = new List<Sprite> { Art(languages[l] + "Page1"), Art(languages[l] + "Page2"), Art(languages[l] + "Page3") };
        }
        tutor.EnBtn = buttons[0]; tutor.PtBtn = buttons[1]; tutor.BeBtn = buttons[2]; tutor.FrBtn = buttons[3]; tutor.DeBtn = buttons[4];
        tutor.EnOn = on[0]; tutor.PtOn = on[1]; tutor.BeOn = on[2]; tutor.FrOn = on[3]; tutor.DeOn = on[4];
        tutor.EnOff = off[0]; tutor.PtOff = off[1]; tutor.BeOff = off[2]; tutor.FrOff = off[3]; tutor.DeOff = off[4];
        tutor.EnList = pages[0]; tutor.PtList = pages[1]; tutor.BeList = pages[2]; tutor.FrList = pages[3]; tutor.DeList = pages[4];
        tutor.tutImage = Picture("TutorialPage", tutor.transform);
        Btn("NextPage", tutor.transform, tutor.NextTutImg);
        Btn("PreviousPage", tutor.transform, tutor.PrevTutImg);
        tutor.tutBtn = Btn("TutorialToggle", canvas, tutor.toSeeMeOrNot).GetComponent<Image>();
        tutor.tutOn = Art("TutorialOn");
        tutor.tutOff = Art("TutorialOff");
    }

    static GameObject BuildRewardPanel(Transform canvas)
    {
        // Built both in the menu and in each level's options, starting inactive. btnDaily and
        // dailyBtn refer to the same button, and Daily, AdFree and PowerAd get no listener here.
        GameObject panel = Panel("RewardPanel", canvas, false);
        RewardPanel rp = panel.AddComponent<RewardPanel>();
        Transform t = panel.transform;
        rp.amountPauze = Label("Pauses", t);
        rp.amoutnFreeze = Label("Freezes", t);
        rp.amountTryOut = Label("TryOuts", t);
        rp.amountTimeCapsule = Label("TimeCapsules", t);
        rp.nextAdIn = Label("NextAdIn", t);
        rp.nextDailyIn = Label("NextDailyIn", t);
        rp.btnDaily = Btn("Daily", t);
        rp.dailyBtn = rp.btnDaily.gameObject;
        rp.btnAdAd = Btn("AdFree", t);
        rp.btnPower = Btn("PowerAd", t);
        rp.AnswerBox = Panel("AnswerBox", t, false);
        rp.answerText = Label("Answer", rp.AnswerBox.transform);
        Btn("CloseAnswer", rp.AnswerBox.transform, rp.CloseAnswerBox);
        Btn("CloseRewards", t, rp.CloseMe);
        return panel;
    }

    /// <summary>
    /// Order matters: BuildLevel treats index 2 as the canon and index 10 as the time capsule, and
    /// assigns the pool's prefabs by index.
    /// </summary>
    static readonly string[] PieceNames = { "Cube", "Bar", "Canon", "Cone", "Jump1", "PushItL", "BounceWall", "SlideWideU", "SlidehalfU", "SlideU", "TimeCapsule" };

    static GameObject Piece(string name, Transform parent, Type script = null)
    {
        // Every piece, World included, gets a collider, the Prefab tag and the PrefabWorld layer.
        GameObject go = Shape(name, parent, typeof(Collider));
        go.tag = "Prefab";
        go.layer = LayerMask.NameToLayer("PrefabWorld");
        // script must derive from Piece or the cast throws InvalidCastException. Without it a
        // plain Piece is added.
        Piece piece = (Piece)go.AddComponent(script ?? typeof(Piece));
        piece.myName = name;
        // Every piece may scale between 0.5 and 3 on x and y.
        piece.minScaleX = piece.minScaleY = 0.5f;
        piece.maxScaleX = piece.maxScaleY = 3;
        return go;
    }

    /// <summary>
    /// A level scene, or free roam: the builder without the level's objects and without what needs
    /// the level's ball mechanics or a current level, with a MainMenu button for the options.
    /// </summary>
    void BuildLevel(bool level)
    {
        Transform canvas = Canvas();
        Transform prefabs = Obj("Prefabs", null).transform;
        prefabs.gameObject.SetActive(false);

        PoolManager pool = Add<PoolManager>("PoolManager");
        GameObject[] pieces = new GameObject[PieceNames.Length];
        for (int i = 0; i < pieces.Length; i++)
        {
            pieces[i] = Piece(PieceNames[i], prefabs);
        }
        // The canon gets power and a trigger mouth child whose StartCube sits one unit above the
        // mouth.
        pieces[2].GetComponent<Piece>().gotPower = true;
        CanonBeh mouth = Obj("CanonMouth", pieces[2].transform, typeof(Collider)).AddComponent<CanonBeh>();
        mouth.GetComponent<Collider>().isTrigger = true;
        mouth.shootStartCube = Obj("StartCube", mouth.transform);
        mouth.shootStartCube.transform.localPosition = new Vector3(0, 1, 0);
        // The time capsule is a trigger and carries its own TimeCapsule script.
        pieces[10].GetComponent<Collider>().isTrigger = true;
        pieces[10].AddComponent<TimeCapsule>();
        pool.prefabCube = pieces[0]; pool.prefabBar = pieces[1]; pool.prefabCanon = pieces[2]; pool.prefabCone = pieces[3];
        pool.prefabJump1 = pieces[4]; pool.prefabPushItL = pieces[5]; pool.prefabBounceWall = pieces[6];
        pool.prefabSlideWideU = pieces[7]; pool.prefabSlidehalfU = pieces[8]; pool.prefabSlideU = pieces[9];
        pool.prefabTimeCapsule = pieces[10];
        pool.prefabDummyPl = Obj("DummyPl", prefabs, typeof(Rigidbody), typeof(Collider), typeof(DeactMe));

        LibraryItem item = Panel("LibItem", prefabs).AddComponent<LibraryItem>();
        item.itemPlaceBtn = Btn("PlaceItem", item.transform);
        item.itemName = Label("ItemName", item.itemPlaceBtn.transform);
        item.itemImage = Picture("ItemImage", item.transform);
        item.bgLimitedText = Panel("Limited", item.transform, false);
        item.countLimited = Label("LimitedCount", item.bgLimitedText.transform);
        pool.prefabLibItem = item.gameObject;

        MovePrefab mp = Add<MovePrefab>("MovePrefab");
        mp.currentMat = Mat("Selected");
        mp.noPlaceMat = Mat("NoPlace");

        // Ball is a Shape, so Show lists it together with its Trail material and whether the trail
        // emits. The Player tag marks it.
        GameObject ball = Shape("Ball", null, typeof(Rigidbody), typeof(Collider), typeof(TrailRenderer));
        ball.tag = "Player";
        ball.GetComponent<TrailRenderer>().sharedMaterial = Mat("Trail");
        PowerManager power = Add<PowerManager>("PowerManager");
        power.ball = ball;

        Camera buildCam = Add<Camera>("BuildCamera");
        Camera playCam = Add<Camera>("PlayCamera");
        // Only the build camera starts enabled, so Show projects through it until a script
        // switches cameras.
        playCam.enabled = false;

        // IdentifyCanvas carries an EventSystem, which keeps Show from printing it as a UI tree.
        GameObject identify = Obj("IdentifyCanvas", null, typeof(RectTransform), typeof(Image), typeof(GraphicRaycaster), typeof(EventSystem));
        identify.tag = "IdentifyCanvas";
        RectTransform area = (RectTransform)identify.transform;
        area.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        area.sizeDelta = new Vector2(Screen.width, Screen.height);
        RectTransform bar = (RectTransform)Picture("ButtonBar", area).transform;
        // The bar is 80 high and its centre is 40 above the bottom edge, so it covers the bottom
        // 80 pixels. At height 600 its y is -260, spanning -300 to -220 about the centre.
        bar.localPosition = new Vector3(0, 40 - Screen.height / 2f, 0);
        bar.sizeDelta = new Vector2(Screen.width, 80);
        MoveIdentify mi = identify.AddComponent<MoveIdentify>();
        mi.myCam = buildCam;

        GameObject powerPanel = Panel("PowerPanel", canvas, false);
        EditPanel ep = Add<EditPanel>("EditPanel", canvas);
        PrefMemoryManager memory = Add<PrefMemoryManager>("PrefMemoryManager");

        Library library = Add<Library>("Library", canvas);
        library.panelLibrary = Panel("LibraryPanel", canvas);
        library.contentPanel = library.panelLibrary.transform;
        library.builderCam = buildCam;
        library.libraryList = new List<Item>();
        foreach (string name in PieceNames)
        {
            // Free roam leaves the time capsule out of the library, and only the time capsule is
            // limited.
            if (level || name != "TimeCapsule")
            {
                library.libraryList.Add(new Item { itemName = name, itemImg = Art(name), itemAvailable = true, limited = name == "TimeCapsule" });
            }
        }

        CameraBuild cb = buildCam.gameObject.AddComponent<CameraBuild>();
        cb.thePlayer = ball;
        playCam.gameObject.AddComponent<PlayCamera>().player = ball;
        string[] borders = { "left", "right", "up", "down" };
        // Camera borders: left at x -20, right at x 80, up at y 40 and down at y -20.
        Vector3[] borderAt = { new Vector3(-20, 0, 0), new Vector3(80, 0, 0), new Vector3(0, 40, 0), new Vector3(0, -20, 0) };
        for (int i = 0; i < 4; i++)
        {
            CamBorderBeh border = Add<CamBorderBeh>("Border" + borders[i]);
            border.myDir = borders[i];
            border.transform.position = borderAt[i];
        }

        GameObject starter = Obj("Starter", null);
        GameObject starterChild = Obj("StarterChild", starter.transform);
        starterChild.transform.localPosition = new Vector3(0, 1, 0);
        // The ball starts at StarterChild, one unit above Starter, with gravity off.
        ball.transform.position = starterChild.transform.position;
        ball.GetComponent<Rigidbody>().useGravity = false;
        PlayDemo play = Add<PlayDemo>("PlayDemo");
        play.theBall = ball;
        play.theStarter = starter;
        play.theStarterChild = starterChild;
        play.buildcamera = buildCam;
        play.playCamera = playCam;

        GameObject endPanel = Panel("EndPanel", canvas, false);
        EndCredits ec = Add<EndCredits>("EndCredits", canvas);
        ec.myImage = Picture("Score", endPanel.transform);
        ec.newHighScoreText = Label("NewHighScore", endPanel.transform, "New high score!");
        // The high-score line starts hidden, as does the TryAgain button below.
        ec.newHighScoreText.gameObject.SetActive(false);
        ec.triesText = Label("Tries", endPanel.transform);
        ec.myLvlNumberText = Label("EndLevel", endPanel.transform);

        InGameUiManager ui = Add<InGameUiManager>("InGameUiManager", canvas);
        ui.LibraryBtn = Btn("Library", canvas, library.OpenCloseLibrary).gameObject;
        ui.ObjectModeBtn = Btn("ObjectMode", canvas, () => mi.SetMode(false)).gameObject;
        ui.CameraModeBtn = Btn("CameraMode", canvas, () => mi.SetMode(true)).gameObject;
        ui.Play = Btn("Play", canvas, play.PlayIt).gameObject;
        ui.Edit = Btn("Edit", canvas, ep.ShowEditPanel).gameObject;
        ui.TryAgainBtn = Btn("TryAgain", canvas, play.TryAgain).gameObject;
        ui.TryAgainBtn.SetActive(false);
        ui.LibraryPanel = library.panelLibrary;
        ui.PowerPanel = powerPanel;
        ui.EndGamePanel = endPanel;
        ui.OptionsPanel = Panel("OptionsPanel", canvas, false);
        // In a level the button is labelled Options, in free roam MainMenu. Its listener is added
        // once OptionUI exists further down.
        ui.OptionBtn = Btn(level ? "Options" : "MainMenu", canvas).gameObject;

        mi.cameraModeBtnImage = ui.CameraModeBtn.GetComponent<Image>();
        mi.objectModeBtnImage = ui.ObjectModeBtn.GetComponent<Image>();
        mi.cameraModeOnSprite = Art("CameraModeOn");
        mi.cameraModeOffSprite = Art("CameraModeOff");
        mi.objectModeOnSprite = Art("ObjectModeOn");
        mi.objectModeOffSprite = Art("ObjectModeOff");

        power.imgPauzeBtn = Btn("Pause", powerPanel.transform, power.PowerPauzeStart).GetComponent<Image>();
        power.imgFreezeBtn = Btn("Freeze", powerPanel.transform, power.PowerFreezeStartStop).GetComponent<Image>();
        power.powerPauzeTxt = Label("PauseCount", powerPanel.transform);
        power.powerFreezeTxt = Label("FreezeCount", powerPanel.transform);
        power.timepauzeBg = Panel("PauseTimer", canvas, false);
        power.timerPauzeText = Label("PauseSeconds", power.timepauzeBg.transform);
        power.backToPlayBtn = Btn("BackToPlay", canvas, power.PrematurelyEndPowerPauze).gameObject;
        power.backToPlayBtn.SetActive(false);
        power.pauzeOn = Art("PauseOn");
        power.pauzeOff = Art("PauseOff");
        power.freeOnn = Art("FreezeOn");
        power.freezeOff = Art("FreezeOff");

        ep.ShowEditBtn = ui.Edit;
        ep.editViewPowerless = ui.EditPanel = Panel("EditView", canvas, false);
        ep.editViewPower = ui.EditPanel2 = Panel("EditViewPower", canvas, false);
        ep.secondViewEdit = ui.EditPanel3 = Panel("SecondView", canvas, false);
        // Both edit views get the same seven controls, so each label exists twice. When both views
        // are active, "TurnLeft#2" picks the second one in Find's order.
        foreach (GameObject view in new[] { ep.editViewPowerless, ep.editViewPower })
        {
            Transform t = view.transform;
            Btn("Flip", t, ep.FlipCurrent);
            // Turning and resizing run while held: down starts the change and the up action (UpIt
            // or TellToStopAnyChange) stops it, so these take hold, not tap.
            Held("TurnLeft", t, () => ep.DownIt(true), ep.UpIt);
            Held("TurnRight", t, () => ep.DownIt(false), ep.UpIt);
            Held("Bigger", t, () => ep.TellToMakeBigger(true), ep.TellToStopAnyChange);
            Held("Smaller", t, () => ep.TellToMakeBigger(false), ep.TellToStopAnyChange);
            Btn("Remove", t, ep.TellToMakeMeInactive);
            Btn("SecondViewToggle", t, ep.ShowSecondView);
        }
        Transform second = ep.secondViewEdit.transform;
        Held("Higher", second, () => ep.TellToMakeHigher(true), ep.TellToStopAnyChange);
        Held("Lower", second, () => ep.TellToMakeHigher(false), ep.TellToStopAnyChange);
        Held("Wider", second, () => ep.TellToMakeWider(true), ep.TellToStopAnyChange);
        Held("Narrower", second, () => ep.TellToMakeWider(false), ep.TellToStopAnyChange);
        ep.powerTxt = Label("PowerValue", ep.editViewPower.transform);
        ep.powerSlider = Obj("PowerSlider", ep.editViewPower.transform, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        // Power runs from the slider's minimum up to 30. The lambda drops the new value and calls
        // SendPowerToCanon on any change, for example after "slide PowerSlider 12".
        ep.powerSlider.maxValue = 30;
        ep.powerSlider.onValueChanged.AddListener(value => ep.SendPowerToCanon());
        // Each click runs TryMeOut and then SetTryOutText.
        Btn("TryOut", ep.editViewPower.transform, power.TryMeOut, ep.SetTryOutText);
        ep.tryOutText = Label("TryOutCount", ep.editViewPower.transform);

        OptionUI options = Add<OptionUI>("OptionUI", canvas);
        // In a level the Options button closes the options. In free roam the MainMenu button goes
        // straight back to the menu.
        ui.OptionBtn.GetComponent<Button>().onClick.AddListener(level ? options.CloseOptions : options.BackToMainMenu);
        options.optionsPanel = ui.OptionsPanel;

        GameObject ground = Obj("Ground", null, typeof(Collider));
        ground.layer = LayerMask.NameToLayer("Ground");
        // The ground has its own layer, is pushed back to z 10 and is spread 1000 by 1000.
        ground.transform.position = new Vector3(0, 0, 10);
        ground.transform.localScale = new Vector3(1000, 1000, 1);
        // World is built as a piece with the WorldPiece script, so it shares the Prefab tag, the
        // layer and the scale limits.
        GameObject world = Piece("World", null, typeof(WorldPiece));
        world.transform.position = new Vector3(30, 10, 5);
        world.transform.localScale = new Vector3(200, 100, 1);

        if (level)
        {
            BuildLevelObjects();

            Transform o = options.optionsPanel.transform;
            options.musicImg = Btn("Music", o, options.InformDeejay).GetComponent<Image>();
            options.musicOnSprite = Art("MusicOn");
            options.musicOffSprite = Art("MusicOff");
            // The options panel and the end panel each get MainMenu, Reload and NextLevel, so
            // these labels repeat as well.
            foreach (Transform t in new[] { o, endPanel.transform })
            {
                Btn("MainMenu", t, options.BackToMainMenu);
                Btn("Reload", t, options.ReloadThisLvl);
                Btn("NextLevel", t, options.LoadNextLvl);
            }
            Btn("Saves", o, options.OpenCloseSavePanel);
            Btn("RewardsOpen", o, options.OpenRewardsPanel);
            // A second reward panel, made for this level's options and inactive until opened.
            options.rewardsPanel = BuildRewardPanel(canvas);
            options.savePanel = Panel("SavePanel", canvas, false);
            SaveUIingame saves = options.savePanel.AddComponent<SaveUIingame>();
            saves.savePanel = options.savePanel;
            saves.SaveOneText = Label("SaveOneText", saves.transform);
            saves.SaveTwoText = Label("SaveTwoText", saves.transform);
            saves.FeedbackText = Label("Feedback", saves.transform);
            // Each save button stores its list first and then shows the feedback.
            Btn("SaveOne", saves.transform, memory.SaveMemListOne, saves.SaveFeedBackOne);
            Btn("SaveTwo", saves.transform, memory.SaveMemListTwo, saves.SaveFeedBackTwo);

            BallMech bm = ball.AddComponent<BallMech>();
            bm.healthImg = Panel("Health", canvas, false);
            // The hit counter starts at 3.
            bm.hitText = Label("HitsLeft", bm.healthImg.transform, "3");
            bm.whiteTrail = Mat("WhiteTrail");
            bm.yellowTrail = Mat("YellowTrail");
            bm.redTrail = Mat("RedTrail");
            bm.greenTrail = Mat("GreenTrail");

            TheDeejay dj = Add<TheDeejay>("TheDeejay");
            dj.gameObject.AddComponent<AudioSource>();
            dj.musicDistrictOne = new AudioClip { name = "DistrictOne" };
            dj.musicDistrictTwo = new AudioClip { name = "DistrictTwo" };
            dj.musicDistrictThree = new AudioClip { name = "DistrictThree" };
            dj.musicDistrictFour = new AudioClip { name = "DistrictFour" };

            LoseCredits lose = Add<LoseCredits>("LoseCredits", canvas);
            lose.losePanel = Panel("LosePanel", canvas, false);
            lose.lvlNumberText = Label("LoseLevel", lose.losePanel.transform);
            // Retry calls the same TryAgain as the TryAgain button.
            Btn("Retry", lose.losePanel.transform, play.TryAgain);

            // A trigger at x 60 with EndGame; "begin Finish" reports the ball touching it.
            GameObject finish = Shape("Finish", null, typeof(Collider), typeof(EndGame));
            finish.GetComponent<Collider>().isTrigger = true;
            finish.transform.position = new Vector3(60, 0, 0);
        }
    }

    /// <summary>One of each level object, named so that a command can reach it.</summary>
    static void BuildLevelObjects()
    {
        // The positions spread the objects apart. Their names are what begin, end and Show use.
        GameObject zone = Shape("AntiZone", null, typeof(Collider), typeof(AntiPiece));
        zone.GetComponent<Collider>().isTrigger = true;
        zone.transform.position = new Vector3(0, 20, 0);
        Shape("AntiPrefab", null, typeof(Collider)).tag = "AntiPrefab";

        OrbAroundObs orb = Add<OrbAroundObs>("OrbAround");
        orb.transform.position = new Vector3(10, 10, 0);
        // Each arm is a child 3 units out from its centre object.
        orb.toRotObj = Shape("OrbAroundArm", orb.transform);
        orb.toRotObj.transform.localPosition = new Vector3(3, 0, 0);

        OrbPartiallyArObs partial = Add<OrbPartiallyArObs>("OrbPartial");
        partial.transform.position = new Vector3(20, 10, 0);
        partial.toRotObj = Shape("OrbPartialArm", partial.transform);
        partial.toRotObj.transform.localPosition = new Vector3(3, 0, 0);
        partial.clockWise = true;
        // Prism rides on the partial orb's arm as a trigger child.
        GameObject prism = Shape("Prism", partial.toRotObj.transform, typeof(Collider), typeof(Prismhit));
        prism.GetComponent<Collider>().isTrigger = true;
        // Border has a collider and its tag but no renderer, so Show does not list it.
        Obj("Border", null, typeof(Collider)).tag = "Border";

        RevolveObs revolve = Shape("Revolve", null, typeof(RevolveObs)).GetComponent<RevolveObs>();
        revolve.transform.position = new Vector3(30, 10, 0);
        revolve.wait = true;
        // Revolve is set to wait, with a wait of 1 second.
        revolve.waitSec = 1;

        TranslateObs move = Add<TranslateObs>("Translate");
        move.stationOne = Obj("StationOne", null);
        move.stationOne.transform.position = new Vector3(40, 0, 0);
        move.stationTwo = Obj("StationTwo", null);
        move.stationTwo.transform.position = new Vector3(40, 10, 0);
        // The block is a separate object from its two stations at y 0 and y 10.
        move.myObs = Shape("TranslateBlock", null, typeof(Collider));

        GameObject hole = Shape("BlackHole", null, typeof(Collider), typeof(BlackHole));
        hole.GetComponent<Collider>().isTrigger = true;
        hole.transform.position = new Vector3(50, 10, 0);
        BlackHole pushHole = Shape("PushHole", null, typeof(Collider), typeof(BlackHole)).GetComponent<BlackHole>();
        // The chained assignment sets both push and the collider's isTrigger to true. PushHole
        // sits on BlackHole's position.
        pushHole.push = pushHole.GetComponent<Collider>().isTrigger = true;
        pushHole.transform.position = hole.transform.position;

        GameObject a = Shape("PortalA", null, typeof(Collider), typeof(Portal));
        GameObject b = Shape("PortalB", null, typeof(Collider), typeof(Portal));
        a.transform.position = new Vector3(10, -10, 0);
        b.transform.position = new Vector3(30, -10, 0);
        // Each portal leads to the other, and both are triggers.
        a.GetComponent<Portal>().portToObj = b;
        b.GetComponent<Portal>().portToObj = a;
        a.GetComponent<Collider>().isTrigger = b.GetComponent<Collider>().isTrigger = true;

        foreach (bool boost in new[] { true, false })
        {
            BoostOrSlow zoneSpeed = Shape(boost ? "Boost" : "Slow", null, typeof(Collider), typeof(BoostOrSlow)).GetComponent<BoostOrSlow>();
            zoneSpeed.GetComponent<Collider>().isTrigger = true;
            zoneSpeed.boost = boost;
            // Boost and Slow both use multiplier 2 and differ only in the boost flag.
            zoneSpeed.multiplier = 2;
        }
        GameObject speed = Shape("SpeedZone", null, typeof(Collider));
        speed.tag = "TriggerSpeed";
        speed.GetComponent<Collider>().isTrigger = true;
        Shape("Marker", null, typeof(TriggerShow));
    }

    void BuildWheel()
    {
        // Built with Obj rather than Shape, yet its Renderer gets a MotionVectors material. Show
        // reads _MotionAmount from this same renderer through motionVectorRenderer.
        GameObject wheel = Obj("Wheel", null, typeof(Rigidbody), typeof(Renderer));
        wheel.GetComponent<Rigidbody>().useGravity = false;
        Renderer renderer = wheel.GetComponent<Renderer>();
        renderer.sharedMaterial = Mat("MotionVectors");
        ExampleWheelController controller = wheel.AddComponent<ExampleWheelController>();
        // An acceleration of 10 is handed to the wheel controller.
        controller.acceleration = 10;
        controller.motionVectorRenderer = renderer;
    }

    void BuildNearestFace()
    {
        // Tagged MainCamera, the tag Unity's Camera.main looks for.
        Add<Camera>("MainCamera").tag = "MainCamera";
        Shape("Cube", null, typeof(HighlightNearestFace));
    }
}
