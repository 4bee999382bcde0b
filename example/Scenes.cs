// The host's part: builds in code what the game's scenes and prefabs would hold, and registers them with the stand-in.
using System.Collections.Generic;
using CustomScoreBoard;
using Message;
using Mercury.Sprite2D;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static class Scenes
{
    static readonly List<GameObject> roots = new List<GameObject>();
    static Transform shelf;

    public static void Register()
    {
        GameObject shelfGo = new GameObject("Prefabs");
        shelfGo.SetActive(false);
        shelf = shelfGo.transform;
        RegisterPrefabs();
        EngineLoop.RegisterScene("Boot", () => Build(Boot));
        EngineLoop.RegisterScene("MainMenu", () => Build(MainMenu));
        EngineLoop.RegisterScene("Gameplay", () => Build(Gameplay));
        EngineLoop.RegisterScene("PackageCheckerTest", () => Build(PackageCheckerTest));
    }

    // Objects are wired while their roots are inactive, then woken, as a scene's are after loading.
    static void Build(System.Action setup)
    {
        roots.Clear();
        setup();
        foreach (GameObject root in roots) root.SetActive(true);
    }

    static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.AddComponent<Canvas>();
        roots.Add(go);
        return go;
    }

    static GameObject Child(string name, GameObject parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    static GameObject Prefab(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(shelf, false);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text t = Child(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static T Dialog<T>(string name, GameObject parent) where T : UIWindow
    {
        GameObject go = parent == null ? Root(name) : Child(name, parent);
        T window = go.AddComponent<T>();
        window.Dialog = Child(name + "Panel", go, false);
        return window;
    }

    static Toggle[] Toggles(GameObject parent, params string[] names)
    {
        Toggle[] toggles = new Toggle[names.Length];
        for (int i = 0; i < names.Length; i++) toggles[i] = Child(names[i], parent).AddComponent<Toggle>();
        return toggles;
    }

    static ToggleHide Hide(string name, GameObject parent)
    {
        GameObject go = Child(name, parent);
        ToggleHide hide = go.AddComponent<ToggleHide>();
        hide.toggle = go.AddComponent<Toggle>();
        hide.target = Label(name + "Off", go, "off").gameObject;
        return hide;
    }

    static void RegisterPrefabs()
    {
        string[][] worlds = { new[] { "stage_0", "stage_1", "stage_2" }, new[] { "stage_3", "stage_4", "stage_5", "stage_6" } };
        for (int w = 0; w < worlds.Length; w++)
        {
            GameObject map = Prefab("world_" + w);
            map.AddComponent<MapItem>();
            GameObject stages = Child("Stages", map);
            StagesHolder holder = stages.AddComponent<StagesHolder>();
            stages.AddComponent<CanvasGroup>();
            foreach (string id in worlds[w])
            {
                GameObject item = Child(id, stages);
                int n = int.Parse(id.Substring(6));
                item.transform.localPosition = new Vector3(100 + 150 * (n % 3), 200 + 300 * n, 0);
                item.AddComponent<Button>();
                item.AddComponent<CanvasRenderer>();
                StageSelectItem select = item.AddComponent<StageSelectItem>();
                select.image = item.AddComponent<Image>();
                select.Locked = Resources.Load<Sprite>("map/locked");
                select.ZeroStar = Resources.Load<Sprite>("map/star_0");
                select.OneStar = Resources.Load<Sprite>("map/star_1");
                select.TwoStars = Resources.Load<Sprite>("map/star_2");
                select.ThreeStars = Resources.Load<Sprite>("map/star_3");
                Label("Number", item);
            }
            map.AddComponent<UILineRenderer>();
            map.AddComponent<StageLineRenderer>().holder = holder;
            EngineLoop.RegisterPrefab("Map/world_" + w, map);
        }

        GameObject customer = Prefab("customer_0");
        CustomerBehavior behavior = customer.AddComponent<CustomerBehavior>();
        behavior.collider = customer.AddComponent<Collider2D>();
        behavior.looks = new[] { Child("look_0", customer), Child("look_1", customer) };
        customer.AddComponent<OrderReceiver>();
        EngineLoop.RegisterPrefab("Customer/customer_0", customer);

        GameObject plate = Prefab("plate_0");
        plate.AddComponent<ServingPlate>().dragOffset = new Vector3(0, 0.2f, 0);
        EngineLoop.RegisterPrefab("Plate/plate_0", plate);

        EngineLoop.RegisterPrefab("GameMode/PerfectGameMode", GameMode<PerfectGameMode>("PerfectGameMode", true));
        EngineLoop.RegisterPrefab("GameMode/NormalGameMode", GameMode<NormalGameMode>("NormalGameMode", false));
        TutorialGameMode tutorial = GameMode<TutorialGameMode>("TutorialGameMode", false);
        tutorial.canvasTemplate = Prefab("TutorialCanvas");
        tutorial.canvasTemplate.AddComponent<Canvas>();
        tutorial.blockerTemplate = Prefab("TutorialBlocker");
        tutorial.tapTemplate = Prefab("TapPrompt");
        tutorial.tapTemplate.AddComponent<Button>();
        tutorial.tapTemplate.AddComponent<Animator>();
        Label("Text", tutorial.tapTemplate, "Tap here");
        tutorial.dragTemplate = Prefab("DragPrompt");
        DragPrompt drag = tutorial.dragTemplate.AddComponent<DragPrompt>();
        drag.animator = tutorial.dragTemplate.AddComponent<Animator>();
        drag.dragSurrogate = Child("DragSurrogate", tutorial.dragTemplate).AddComponent<UIDragSurrogate>();
        drag.dropSurrogate = Child("DropSurrogate", tutorial.dragTemplate).AddComponent<UIDropSurrogate>();
        Label("Text", drag.dragSurrogate.gameObject, "Drag from here");
        Label("Text", drag.dropSurrogate.gameObject, "Drop here");
        drag.arrow = (RectTransform)Child("Arrow", tutorial.dragTemplate).transform;
        drag.arrowStepSize = 10;
        Child("Finger", tutorial.dragTemplate);
        tutorial.labelTemplate = Prefab("TutorialLabel");
        Label("Text", tutorial.labelTemplate);
        EngineLoop.RegisterPrefab("GameMode/TutorialGameMode", tutorial);
    }

    static T GameMode<T>(string name, bool revivable) where T : PatternTypingGameMode
    {
        T mode = Prefab(name).AddComponent<T>();
        mode.min = -2; mode.max = 2; mode.xDelta = 1.5f; mode.yBase = -1; mode.yDelta = 0; mode.jumpDelta = 0.3f;
        mode.moveDuration = 0.5f; mode.column = 3; mode.poolSize = 3; mode.maxEmptyTime = 2;
        mode.timeToChange = 0.6f; mode.changeDuration = 1; mode.isRevivable = revivable;
        mode.normalBGM = "bgm_day"; mode.rushBGM = "bgm_night"; mode.moneySFX = "sfx_money"; mode.clearSFX = "sfx_clear";
        mode.winSFX = "sfx_win"; mode.loseSFX = "sfx_lose";
        PerfectGameMode perfect = mode as PerfectGameMode;
        if (perfect != null) perfect.maxFail = 2;
        return mode;
    }

    static void Boot()
    {
        GameObject game = Root("Game");
        PatternTypingGame pattern = game.AddComponent<PatternTypingGame>();
        pattern.stageForReview = "stage_1";
        pattern.promoPid = "com.cookingblitz.3000money";
        game.AddComponent<UIRoot>();
        game.AddComponent<CookingBlitzAds>();
        game.AddComponent<IAPToMercuryAdapter>();

        ConfirmationDialogUI confirm = Dialog<ConfirmationDialogUI>("ConfirmationDialog", game);
        confirm.Title1 = Label("Title1", confirm.Dialog);
        confirm.Title2 = Label("Title2", confirm.Dialog);
        confirm.Message = Label("Message", confirm.Dialog);
        Label("Text", Dialog<AddStaminaUI>("AddStamina", game).Dialog, "Not enough stamina");
        AchievementToast toast = Dialog<AchievementToast>("AchievementToast", game);
        toast.windowAnimation = toast.gameObject.AddComponent<UIWindowAnimation>();
        toast.Title = Label("Title", toast.Dialog);
        toast.PointHolder = Child("PointHolder", toast.Dialog);
        toast.KadoPoint = Label("Point", toast.PointHolder);
        Label("Text", Dialog<ReviewUsUI>("ReviewUs", game).Dialog, "Enjoying Cooking Blitz? Rate us!");
        Label("Text", Dialog<IapOfferUI>("IapOffer", game).Dialog, "Special offer: 3000 money");
        CelebrityUI celebrity = Dialog<CelebrityUI>("Celebrity", game);
        celebrity.Name = Label("Name", celebrity.Dialog);
        celebrity.Description = Label("Description", celebrity.Dialog);
    }

    static void MainMenu()
    {
        GameObject cam = Root("Camera");
        cam.AddComponent<Camera>();
        CameraFitterSwitcher fitter = cam.AddComponent<CameraFitterSwitcher>();
        fitter.targetFitters = new[] { cam.AddComponent<Mercury.Helper.CameraFitter2D>() };
        fitter.fitWidthWhen = CameraFitterSwitcher.CompareCondition.Greater;
        fitter.fitWidthRatio = 0.6f;
        GameObject canvas = Root("Canvas");
        CanvasScaleSwitcher scaler = canvas.AddComponent<CanvasScaleSwitcher>();
        scaler.targetCanvases = new[] { canvas.AddComponent<CanvasScaler>() };
        scaler.fitWidthWhen = CanvasScaleSwitcher.CompareCondition.Greater;
        scaler.fitWidthRatio = 0.6f;

        MainMenuUI menu = Dialog<MainMenuUI>("MainMenu", null);
        menu.gameObject.AddComponent<CanvasGroup>();
        menu.logo = Child("Logo", menu.Dialog).AddComponent<Animator>();
        menu.EnterButton = Child("EnterButton", menu.Dialog).AddComponent<Button>();
        Label("Text", menu.EnterButton.gameObject, "Play");
        menu.introSFX = "sfx_intro";
        GameObject language = Root("Localization");
        language.AddComponent<LocalizationController>().Toggle = Toggles(language, "lang_id", "lang_en", "lang_ja");
        Label("Text", Dialog<BottomBarUI>("BottomBar", null).Dialog, "Bottom bar");
        Root("SideBar").AddComponent<SideBarUIController>();

        GameObject map = Root("Map");
        map.AddComponent<MapBuilder>().mapParent = (RectTransform)Child("MapContent", map).transform;
        GameObject texts = Child("StageTexts", map);
        texts.AddComponent<CanvasGroup>();
        texts.AddComponent<StageSelectTextHolder>();
        StageSelectManager manager = map.AddComponent<StageSelectManager>();
        manager.TextPrefab = Prefab("StageText");
        manager.TextPrefab.AddComponent<Text>();
        manager.TextsParent = texts;
        GameObject marker = Child("Marker", map);
        manager.currentStageMarker = marker.transform;
        manager.currentStageMarkerImage = marker.AddComponent<Image>();

        GameObject travelers = Child("Travelers", map);
        StageTravelerManager travelerManager = travelers.AddComponent<StageTravelerManager>();
        travelerManager.TravelerPrefab = Prefab("Traveler");
        travelerManager.TravelerPrefab.AddComponent<StageTravelerItem>().photo = travelerManager.TravelerPrefab.AddComponent<Image>();
        travelerManager.TravelerParent = travelers.transform;
        StageTravelerView travelerView = travelers.AddComponent<StageTravelerView>();
        travelerView.stageManager = manager;
        travelerView.targetParent = travelers.transform;
        GameObject player = Child("PlayerTraveler", map);
        player.AddComponent<CanvasGroup>();
        player.AddComponent<StageTravelerItem>().photo = player.AddComponent<Image>();
        player.AddComponent<PlayerTravelerController>().stageManager = manager;

        ConfirmationDialogUIGroup group = Dialog<ConfirmationDialogUIGroup>("StageDialog", null);
        GameObject stageDialog = group.gameObject;
        stageDialog.AddComponent<StageSelectUImanager>().UIGroup = group;
        StartGameConfirmationDialog start = stageDialog.AddComponent<StartGameConfirmationDialog>();
        group.buyGroup = Child("BuyGroup", group.Dialog);
        start.StageNameUnlock = Label("Name", group.buyGroup);
        start.StagePrice = Label("Price", group.buyGroup);
        start.StagePriceButtonText = Label("Text", Child("BuyButton", group.buyGroup));
        group.playGroup = Child("PlayGroup", group.Dialog);
        start.StageNamePlay = Label("Name", group.playGroup);
        start.highScoreText = Label("Goal", group.playGroup);
        start.Stars = new[] { Label("Star1", group.playGroup, "*").gameObject, Label("Star2", group.playGroup, "*").gameObject, Label("Star3", group.playGroup, "*").gameObject };
        start.messageSender = Child("PlayButton", group.playGroup).AddComponent<MessageSender>();
        Label("Text", start.messageSender.gameObject, "Play");

        ScoreboardUI board = Dialog<ScoreboardUI>("Scoreboard", null);
        ScoreBoardController boardController = board.gameObject.AddComponent<ScoreBoardController>();
        boardController.ItemViews = new List<ScoreBoardItemView>();
        boardController.firstPlaceTransform = Child("FirstPlace", board.Dialog).transform as RectTransform;
        boardController.ViewRect = Child("Others", board.Dialog);
        GameObject row = Prefab("ScoreRow");
        ScoreBoardItemView view = row.AddComponent<ScoreBoardItemView>();
        view.positionText = Label("Rank", row);
        view._Name = Label("Name", row);
        view.Score = Label("Score", row);
        view._Photo = Child("Photo", row).AddComponent<Image>();
        view.playerBG = Child("PlayerBG", row);
        board.gameObject.AddComponent<PlayerModelDirector>().prefab = row;

        AnnoucementUI announcement = Dialog<AnnoucementUI>("Announcement", null);
        AnnouncementController news = announcement.gameObject.AddComponent<AnnouncementController>();
        news.ScrollViewContent = Child("Content", announcement.Dialog);
        news.loadingItem = Label("Loading", announcement.Dialog, "Loading...").gameObject;
        news.loadingItem.AddComponent<UGUITextLocalizer>();
        news.AnnouncementItemPrefab = Prefab("AnnouncementItem");
        AnnouncementItem item = news.AnnouncementItemPrefab.AddComponent<AnnouncementItem>();
        item.Title = Label("Title", news.AnnouncementItemPrefab);
        item.Description = Label("Description", news.AnnouncementItemPrefab);
        item.Background = news.AnnouncementItemPrefab.AddComponent<Image>();
        Label("Text", Dialog<ClaimLivesUI>("ClaimLives", null).Dialog, "Claim lives from friends");
        Label("Text", Dialog<ClaimRequestUI>("ClaimRequest", null).Dialog, "Help requests from friends");
        CreditUI credit = Dialog<CreditUI>("Credit", null);
        credit.duration = 10;
        credit.scrollRect = Child("Scroll", credit.Dialog).AddComponent<ScrollRect>();
        credit.scrollRect.viewport = (RectTransform)Child("Viewport", credit.scrollRect.gameObject).transform;
        credit.scrollRect.viewport.gameObject.AddComponent<Image>();
        credit.scrollRect.viewport.sizeDelta = new Vector2(600, 900);
        Label("Text", credit.scrollRect.viewport.gameObject, "Cooking Blitz by Fentaza");
    }

    static void Gameplay()
    {
        Root("Camera").AddComponent<Camera>();
        GameObject loading = Root("Loading");
        LoadingUI loadingUI = loading.AddComponent<LoadingUI>();
        loadingUI.panel = Child("LoadingPanel", loading);
        Label("Text", loadingUI.panel, "Loading...");
        Root("Blocker").AddComponent<GameObjectCache>().key = "blocker";
        Root("Background").AddComponent<StageBackground>().background = Root("BackgroundImage").AddComponent<Image>();

        GameObject table = Root("Table");
        ServingTable serving = table.AddComponent<ServingTable>();
        serving.slotsParent = Child("Slots", table).transform;
        foreach (string ingredient in new[] { "noodle", "rice", "egg", "chicken", "chili" })
        {
            GameObject slot = Child("slot_" + ingredient, serving.slotsParent.gameObject);
            slot.AddComponent<MessageSender>();
            slot.AddComponent<Image>();
            slot.AddComponent<Button>();
            Label("Text", slot, ingredient);
        }
        serving.plateHolder = Child("PlateHolder", table).transform;
        serving.clearBtn = Child("ClearButton", table);
        serving.clearBtn.AddComponent<SendMessageOnDrop>();
        ((RectTransform)serving.clearBtn.transform).anchoredPosition = new Vector2(250, -500);

        GameObject settings = Root("Settings");
        UIWindow window = settings.AddComponent<UIWindow>();
        SettingUIController controller = settings.AddComponent<SettingUIController>();
        controller.PauseWindow = Child("PauseWindow", settings, false);
        window.Dialog = controller.PauseWindow;
        ((RectTransform)controller.PauseWindow.transform).sizeDelta = new Vector2(600, 900);
        controller.WindowHolder = Child("WindowHolder", controller.PauseWindow);
        Label("Title", controller.WindowHolder, "Paused");
        controller.restartButton = Child("RestartButton", controller.WindowHolder);
        controller.BGMToggles = new[] { Hide("MusicToggle", controller.WindowHolder) };
        controller.SFXToggles = new[] { Hide("SoundToggle", controller.WindowHolder) };
        controller.VOToggles = new[] { Hide("VoiceToggle", controller.WindowHolder) };
        Root("PauseButton").AddComponent<SettingButtonBehaviour>();
        Dialog<RevivePromptUI>("RevivePrompt", null).Dialog.AddComponent<Text>().text = "Revive?";
    }

    static void PackageCheckerTest()
    {
        GameObject go = Root("test");
        go.AddComponent<test>().DisplayText = Label("Text", go);
    }
}
