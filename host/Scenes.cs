// The scenes and prefabs that a Unity project would hold as files, built here in code with the object
// names and field values that the scripts read (../shared/GAME.md lists them). Art is left blank.
using System;
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every scene and prefab in code: Register makes the shared prefabs once and maps each
/// scene name to a builder, and the builders compose small helpers (Make, Label, Picture, Tap, Box)
/// whose object names are what Game.Find and the typed commands look up.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer of the Track and Water boxes; GamePlay turns it into the raycast mask 1 &lt;&lt; 8 =
    /// 256, which selects layer 8 alone for the ground probe.
    /// </summary>
    public const int TrackLayer = 8;

    public static void Register()
    {
        // Declared outside both lambdas so that the MainMenuUI builder reads the PopUp made inside
        // the Build callback; the variable holds null until that callback has run.
        GameObject popUp = null;
        Engine.Build(() =>
        {
            // Made first because each of the three panels below takes it as an argument.
            popUp = PopUp();
            Engine.Asset("PrefabUI/PausePanel", Panel("PausePanel", "PAUSED", popUp));
            Engine.Asset("PrefabUI/MissionFailed", Panel("MissionFailed", "MISSION FAILED", popUp));
            Engine.Asset("PrefabUI/MissionCompleted", Panel("MissionCompleted", "MISSION COMPLETED", popUp));
            // Sixteen identical levels, Level1 to Level16, each a fresh object built by Level.
            for (int n = 1; n <= 16; n++) Engine.Asset("Level" + n, Level("Level" + n));
        });
        // Each entry maps a scene name to the method that builds it; Game.Start asks for Starter
        // first.
        Engine.scenes["Starter"] = Starter;
        Engine.scenes["MainMenuUI"] = () => MainMenu(popUp);
        Engine.scenes["GamePlay"] = GamePlay;
    }

    /// <summary>
    /// Creates the object with its components, parents it with worldPositionStays false so that
    /// later localPosition values are measured from the parent, and only then applies active; the
    /// parent may be any component, whose transform is used.
    /// </summary>
    static GameObject Make(string name, Component parent = null, bool active = true, params Type[] components)
    {
        var g = new GameObject(name, components);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Text defaults to empty, so Game.Screen prints "" for labels that scripts fill in later.
    /// </summary>
    static Text Label(string name, Component parent, string text = "")
    {
        var label = Make(name, parent, true, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }
    static Image Picture(string name, Component parent) => Make(name, parent, true, typeof(Image)).GetComponent<Image>();
    /// <summary>
    /// Image plus Button: Game.Click refuses a tap on it while the Button is not interactable, and
    /// Game.Screen marks it as a button.
    /// </summary>
    static GameObject Tap(string name, Component parent, bool active = true) => Make(name, parent, active, typeof(Image), typeof(Button));

    /// <summary>
    /// The tuple sets tag, layer, local position and size together, with layer 0 unless one is
    /// given; the position is relative to the parent.
    /// </summary>
    static GameObject Box(string name, Component parent, string tag, Vector3 position, Vector3 size, int layer = 0)
    {
        var g = Make(name, parent, true, typeof(Collider));
        (g.tag, g.layer, g.transform.localPosition, g.GetComponent<Collider>().size) = (tag, layer, position, size);
        return g;
    }

    /// <summary>
    /// Each public AudioClip field of SoundController gets a clip named after that field, so the
    /// "playing" text of Game.Screen names the field that was played.
    /// </summary>
    static void Managers()
    {
        var sound = Make("SoundController", null, true, typeof(AudioSource)).AddComponent<SoundController>();
        foreach (var f in typeof(SoundController).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(sound, new AudioClip { name = f.Name });
        Make("StoreManager", null, true, typeof(StoreManager));
        var weapons = Make("WeaponsStoreController").AddComponent<WeaponsStoreController>();
        // Three weapons in index order, priced 50, 500 and 1500; the grenade price is 100 and the
        // grenade count 3.
        weapons.AllWeapons = new[] { ("Pistol", 50), ("Shotgun", 500), ("Rifle", 1500) }
            .Select(w => new WeaponsStoreController.Weapons { WeaponName = w.Item1, Price = w.Item2 }).ToArray();
        (weapons.GrenadePrice, weapons.GrenadeCount) = (100, 3);
        var missions = Make("MissionManager").AddComponent<MissionManager>();
        // Two missions, both played in the GamePlay scene, with five levels each: mission index m
        // sets level n's reward to n × 100 × (m + 1) and its XP to n × 10 × (m + 1), so
        // BasicMission pays 100 to 500 and AdvancedMission 200 to 1000. Five entries make 4 the
        // last level index in MissionManager.SetNextLevel.
        missions.TotalMissions = new[] { "BasicMission", "AdvancedMission" }.Select((name, m) => new MissionManager.Mission
        {
            MissionName = name,
            SceneName = "GamePlay",
            Reward = Enumerable.Range(1, 5).Select(level => level * 100 * (m + 1)).ToArray(),
            XP = Enumerable.Range(1, 5).Select(level => level * 10 * (m + 1)).ToArray(),
        }).ToArray();
        // Each plugin object is named after its type and carries only that component.
        foreach (var type in new[] { typeof(UltimatePluginManager), typeof(Unity_MobileAds), typeof(Chartboost_MobileAds), typeof(UltimateAnalytics), typeof(UltimateInAppPurchases) })
            Make(type.Name, null, true, type);
    }

    /// <summary>
    /// The first scene: the consent script with its panel and loading text hidden, plus the
    /// managers.
    /// </summary>
    static void Starter()
    {
        var consent = Make("Consent").AddComponent<StarterScriptConsent>();
        consent.panel = Make("ConsentPanel", consent, false);
        consent.LoadingText = Make("LoadingText", consent, false);
        Managers();
    }

    static GameObject PopUp()
    {
        // Title, message, a button whose label sits under it, and an exit button with its own
        // label; the finished object is registered as the PopUp asset and returned for the panels
        // and the menu.
        var popUp = Make("PopUp").AddComponent<GenericPopUp>();
        popUp.popUpTitleText = Label("Title", popUp);
        popUp.MsgText = Label("Msg", popUp);
        popUp.ButtonText = Label("ButtonText", Tap("Button", popUp).transform);
        popUp.ExitButton = Tap("ExitButton", popUp);
        popUp.ExitButtonText = Label("ExitButtonText", popUp.ExitButton.transform);
        Engine.Asset("PopUp", popUp.gameObject);
        return popUp.gameObject;
    }

    static void MainMenu(GameObject popUp)
    {
        // Copies of the managers, as each scene holds for playing it alone; the kept ones stay.
        Managers();
        var main = Make("MainUI").AddComponent<MainUIController>();
        // Only the first screen and the first badge start shown; the order matters, since the code
        // below picks screens 0 and 3 and badge 2 by index.
        main.MenuScreens = new[] { Make("MainMenuScreen", main), Make("WeaponsScreen", main, false), Make("LevelScreen", main, false), Make("WeaponStoreScreen", main, false) };
        main.MenusBadge = new[] { Make("MainBadge", main), Make("WeaponBadge", main, false), Make("LevelBadge", main, false) };
        main.bgImg = Make("Background", main);
        main.ExitPanel = Make("ExitPanel", main, false);
        main.SoundSettingPanel = Make("SoundSettingPanel", main, false);
        // Order MusicOn, MusicOff, SoundOn, SoundOff; Game.Screen shows the chosen sprite's name
        // on the Music and Sound pictures.
        main.onOffSprite = new[] { "MusicOn", "MusicOff", "SoundOn", "SoundOff" }.Select(n => new Sprite { name = n }).ToArray();
        // Both sit under the settings panel, so they appear only while it is active.
        main.Music = Picture("Music", main.SoundSettingPanel.transform);
        main.Sound = Picture("Sound", main.SoundSettingPanel.transform);
        main.TotalCoins = Label("TotalCoins", main);
        main.LoadingPanle = Make("LoadingPanel", main, false);
        main.LoadingBar = Picture("LoadingBar", main.LoadingPanle.transform);
        main.secondMissionBtn = Tap("SecondMissionBtn", main.MenuScreens[0].transform);
        main.DisableRemoveAdsButton = Tap("RemoveAdsBtn", main);
        main.DisableUnlockAllLvlBtn = Tap("UnlockAllLevelsBtn", main);
        main.DisableUnlockAllVehiclesBtn = Tap("UnlockAllVehiclesBtn", main);
        // One PopUp object serves both fields.
        main.PopUp = main.PopUp2 = popUp;

        // Level selection sits on its badge, which the cash store (sharing LevelScreen) leaves hidden.
        main.ref_SelectionUI = Make("LevelSelection", main.MenusBadge[2].transform).AddComponent<MissionSelectionUI>();
        // Five buttons for a mission's five levels; MissionSelectionUI opens button i while i ≤
        // the unlocked level, so with the unlocked level at 0 only Level1Btn is interactable.
        main.ref_SelectionUI.LevelButtons = Enumerable.Range(1, 5).Select(n => Tap("Level" + n + "Btn", main.ref_SelectionUI).GetComponent<Button>()).ToArray();

        // Under WeaponStoreScreen (index 3); the store page starts hidden, and
        // WeaponUIController.WeaponsScreen shows it.
        main.ref_WeaponUIController = Make("WeaponUI", main.MenuScreens[3].transform).AddComponent<WeaponUIController>();
        var store = Make("WeaponStore", main.MenuScreens[3].transform, false).AddComponent<WeaponSelectionUI>();
        main.ref_WeaponUIController.WeaponStorePage = store.gameObject;
        store.ref_MainUIController = main;
        // One row per weapon: the price, in-app, buy, equip and equipped arrays run in parallel,
        // entries 0 to 2.
        var weapons = Enumerable.Range(1, 3).ToArray();
        store.WeaponPriceText = weapons.Select(n => Label("Weapon" + n + "Price", store)).ToArray();
        store.WeaponInAppBtn = weapons.Select(n => Tap("Weapon" + n + "InApp", store)).ToArray();
        store.WeaponBuyBtn = weapons.Select(n => Tap("Weapon" + n + "Buy", store)).ToArray();
        store.WeaponEquipButton = weapons.Select(n => Tap("Weapon" + n + "Equip", store)).ToArray();
        store.WeaponEquipped = weapons.Select(n => Make("Weapon" + n + "Equipped", store)).ToArray();
        store.UnlockButtons = new[] { Tap("UnlockAllWeaponsBtn", store) };

        // The cash store and its two panels start hidden under MainUI.
        var cash = Make("CashStore", main, false).AddComponent<StoreController>();
        cash.TotalCoins = Label("StoreCoins", cash);
        cash.NotEnoughCoins = Make("NotEnoughCoins", cash, false);
        cash.rewardedVideoPanel = Make("RewardedVideoPanel", cash, false);

        var tutorial = Make("Tutorial", main).AddComponent<MainMenuTutorial>();
        tutorial.TutorialPanel = Make("TutorialPanel", tutorial, false);
        // Three tutorial steps, all hidden, like the tutorial panel.
        tutorial.AllButtons = Enumerable.Range(1, 3).Select(n => Make("TutorialStep" + n, tutorial, false)).ToArray();
    }

    static GameObject Panel(string name, string title, GameObject popUp)
    {
        var ui = Make(name, null, true, typeof(RectTransform)).AddComponent<BaseUI>();
        ui.PanelRoot = Make("PanelRoot", ui);
        ui.Go_MainPrefab = Make("MainPrefab", ui, true, typeof(RectTransform));
        // MainPrefab begins 800 units above the panel root; the title, kill and reward rows and
        // the buttons all move with it.
        ui.Go_MainPrefab.transform.localPosition = new Vector3(0, 800, 0);
        ui.GO_Title = Label("Title", ui.Go_MainPrefab.transform, title).gameObject;
        ui.GO_TotalKill = Make("TotalKill", ui.Go_MainPrefab.transform);
        ui.TotalKillText = Label("TotalKillText", ui.GO_TotalKill.transform);
        ui.Go_TotalReward = Make("TotalReward", ui.Go_MainPrefab.transform);
        ui.TotalRewardText = Label("TotalRewardText", ui.Go_TotalReward.transform);
        // Order matters: index 3, DoubleRewardBtn, is also the reward-video button below.
        ui.uiButtons = new[] { "ReplayBtn", "HomeBtn", "NextBtn", "DoubleRewardBtn" }.Select(n => Tap(n, ui.Go_MainPrefab.transform)).ToArray();
        ui.rewardVideoButton = ui.uiButtons[3].GetComponent<Button>();
        // UnlockLevelBtn starts shown and NextLevelBtn hidden.
        ui.watchVideoOnLevelFailed = new[] { Tap("UnlockLevelBtn", ui.Go_MainPrefab.transform), Tap("NextLevelBtn", ui.Go_MainPrefab.transform, false) };
        ui.PopUp = popUp;
        // The typed "slide Sensitivity value" command writes this slider's value directly.
        ui.SensitivityBar = Make("Sensitivity", ui, true, typeof(Slider)).GetComponent<Slider>();
        ui.LoadingPanle = Make("LoadingPanel", ui, false);
        ui.LoadingBar = Picture("LoadingBar", ui.LoadingPanle.transform);
        return ui.gameObject;
    }

    static GameObject Level(string name)
    {
        // Every position below is local to the level root; along z the pieces lie in this order:
        // nitro at 10, checkpoint at 20, train trigger at 30, the hammer's points at 40, mine at
        // 50, barrel at 55, ramp at 60, landing at 70 and finish at 85.
        var level = Make(name).transform;
        // Track and Water share TrackLayer; Water sits 100 units to the side at x 100.
        Box("Track", level, "Untagged", new Vector3(0, -0.5f, 40), new Vector3(20, 1, 100), TrackLayer);
        // Tags tell scripts what each box is; the typed "enter Name" command delivers
        // OnTriggerEnter to both the car and the box.
        Box("CheckPoint", level, "checkPoint", new Vector3(0, 1, 20), new Vector3(20, 4, 1));
        Box("NitroPickup", level, "nitro", new Vector3(0, 1, 10), Vector3.one);
        Box("Finish", level, "CompleteCol", new Vector3(0, 1, 85), new Vector3(20, 4, 1));
        Box("Water", level, "FailCol", new Vector3(100, -0.5f, 0), new Vector3(20, 1, 20), TrackLayer);
        Box("Mine", level, "CanDestroy", new Vector3(3, 0.5f, 50), Vector3.one);
        Box("JumpRamp", level, "Jump", new Vector3(0, 0.5f, 60), new Vector3(20, 1, 2));
        Box("Landing", level, "Land", new Vector3(0, 0.5f, 70), new Vector3(20, 1, 2));
        // The train's tween runs from x 60 to x −60 at z 35 with duration 6, but it starts
        // disabled, and the train waits at the from point.
        var trigger = Box("TrainTrigger", level, "activateTrain", new Vector3(0, 1, 30), new Vector3(20, 4, 1)).AddComponent<startTrain>();
        trigger.train = Make("Train", level);
        var tween = trigger.train.AddComponent<TweenPosition>();
        (tween.from, tween.to, tween.duration, tween.enabled) = (new Vector3(60, 0, 35), new Vector3(-60, 0, 35), 6, false);
        trigger.train.transform.localPosition = tween.from;
        var hammer = Make("Hammer", level).AddComponent<animateHammer>();
        hammer.hammer = Make("HammerHead", hammer);
        hammer.pointA = Make("PointA", hammer).transform;
        hammer.pointB = Make("PointB", hammer).transform;
        (hammer.pointA.localPosition, hammer.pointB.localPosition) = (new Vector3(-5, 3, 40), new Vector3(5, 3, 40));
        Make("Windmill", level).AddComponent<rotate>().speed = 45;
        Make("Tyre", level).AddComponent<rotateTyre>().speed = 90;
        var barrel = Box("Barrel", level, "Untagged", new Vector3(-3, 0.5f, 55), Vector3.one).AddComponent<explosioneFFECT>();
        // The barrel's explosion child starts hidden.
        barrel.expolsion1 = Make("BarrelExplosion", barrel, false);
        return level.gameObject;
    }

    static void GamePlay()
    {
        var play = Make("GamePlay").AddComponent<GamePlayScript>();
        // Named Car so that GameObject.Find("Car") in Game.Enter reaches it; its box is 2 wide, 1
        // high and 4 long, placed 0.5 up.
        var car = Box("Car", null, "Player", new Vector3(0, 0.5f, 0), new Vector3(2, 1, 4));
        car.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        car.AddComponent<VehicleAudio>();
        car.AddComponent<VehicleTireEffects>();
        var manager = Make("VehicleManager").AddComponent<VehicleManager>();
        var nitro = car.AddComponent<VehicleNitro>();
        (nitro.nitroParticles, nitro.vehicleManagerObj) = (Make("NitroParticles", car.transform, false), manager);
        var camera = Make("Camera").AddComponent<VehicleCameraController>();
        var check = car.AddComponent<CheckPointPosRot>();
        (check.playScriptObj, check.cameraObj, check.explosion) = (play, camera, Make("CarExplosion", car.transform, false));
        var ground = car.AddComponent<GroundDetectionRayCast>();
        ground.trackLayer = 1 << TrackLayer;
        // One probe 0.3 below the car's centre, which puts it at y 0.2 while the car stands at y
        // 0.5.
        ground.transfromPosForRayCast = new[] { Make("Probe", car.transform).transform };
        ground.transfromPosForRayCast[0].localPosition = new Vector3(0, -0.3f, 0);

        var controls = Make("Controls").AddComponent<switchControls>();
        (controls.btns, controls.steering, controls.controls, controls.playScriptObj) = (Make("ButtonControls", controls), Make("SteeringControls", controls), 2, play);
        // The nitro button sits on the car, whose VehicleNitro its tap calls; the arrows (3, 4) and the
        // wheel (10) in their control sets; the others on GamePlay.
        Component Holder(int n) => n == 11 ? car.transform : n == 3 || n == 4 ? controls.btns.transform : n == 10 ? controls.steering.transform : play;
        // Twelve taps, GameBtn0 to GameBtn11, placed by Holder; Game.Click sends a tap's method up
        // through the parents, so a tap on GameBtn11 reaches VehicleNitro on the car.
        play.gameBtns = Enumerable.Range(0, 12).Select(n => Tap("GameBtn" + n, Holder(n))).ToArray();
        // A single car, so index 0, the default of VehicleManager.defaultVehicle, is the only
        // valid entry.
        play.cars = new[] { car };
        play.vehicleManagerObj = manager;
        play.timeText = Label("TimeText", play);
        play.levelTime = 60;
        // The complete and fail dialogs start hidden, and RewardText sits inside the complete
        // dialog.
        play.completeDialog = Make("CompleteDialog", play, false);
        play.rewardtxt = Label("RewardText", play.completeDialog.transform);
        play.failDialog = Make("FailDialog", play, false);
        play.LoadingPanle = Make("LoadingPanel", play, false);
        play.LoadingBar = Picture("LoadingBar", play.LoadingPanle.transform);
        play.unlockAllLevelsBtn = Tap("UnlockAllLevelsBtn", play);
        play.unlockAllVehiclesBtn = Tap("UnlockAllVehiclesBtn", play);
        play.unlockAllLevelsBtn.AddComponent<Animator>();
        play.unlockAllVehiclesBtn.AddComponent<Animator>();

        Make("CoM");
        Make("Click", null, true, typeof(AudioSource)).GetComponent<AudioSource>().clip = new AudioClip { name = "click" };
        Make("Input").AddComponent<VehicleStandardInput>().target = car;
        var aim = Make("AimDialog").AddComponent<AimDialog>();
        (aim.aimDialog, aim.playScriptObj) = (Make("AimPanel", aim, false), play);
        var pause = Make("PauseMenu").AddComponent<PauseMenuScript>();
        // One pause panel object is shared by GamePlayScript and PauseMenuScript, and the pause
        // menu reuses the gameplay loading panel and bar.
        play.pausePanel = pause.pausePanel = Make("PausePanel", pause, false);
        (pause.LoadingPanle, pause.LoadingBar) = (play.LoadingPanle, play.LoadingBar);

        var ui = Make("InGameUI").AddComponent<InGameUIController>();
        ui.Canvas_Ref = Make("Canvas", ui);
        ui.GrenadeVideoPanel = Make("GrenadeVideoPanel", ui, false);
        ui.VideoPanelRoot = Make("VideoPanelRoot", ui.GrenadeVideoPanel.transform);
        // Both video result panels start hidden inside the grenade video panel, which is itself
        // hidden.
        ui.VideoNotAvaiblePanel = Make("VideoNotAvailablePanel", ui.GrenadeVideoPanel.transform, false);
        ui.VideoSuccessfulPanle = Make("VideoSuccessfulPanel", ui.GrenadeVideoPanel.transform, false);
        Make("InGame").AddComponent<InGameController>().ref_InGameUIController = ui;

        // OldFinish at z 95 and OldFail, a 200 by 200 slab 5 units down, are untagged, unlike the
        // level's finish and fail boxes.
        var oldFinish = Box("OldFinish", null, "Untagged", new Vector3(0, 1, 95), new Vector3(20, 4, 1)).AddComponent<GameCompleteScript>();
        oldFinish.completeDialog = Make("OldCompleteDialog", oldFinish, false);
        var oldFail = Box("OldFail", null, "Untagged", new Vector3(0, -5, 40), new Vector3(200, 1, 200)).AddComponent<GameFailScript>();
        (oldFail.gameFailDialog, oldFail.playScriptObj) = (Make("OldFailDialog", oldFail, false), play);
    }
}
