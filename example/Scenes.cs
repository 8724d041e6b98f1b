/*
 * Builds scenes in code and registers each builder with Host under the names the scripts load.
 * Every builder first clears Named, and every object made through Obj is recorded there, so Named
 * always describes the last scene built. Components are added through Add, whose callback fills
 * their fields right after creation, which stands in for references set in a saved scene. Prefab
 * registers an object as a loadable resource while leaving that same object in the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scenes the scripts load, with the references a saved scene would set: the
/// "menu" and the city level (registered as "Level1" and "game1".."game3"). Art is blank.
/// Trigger zones sit on layer 2 (Ignore Raycast), the player on layer 8.
/// </summary>
public static class Scenes
{
    // Every object of the last scene built, active or not, by name (the first of a name wins).
    public static readonly Dictionary<string, GameObject> Named = new Dictionary<string, GameObject>();

    /// <summary>
    /// Four level names share the City builder, so loading any of them builds a fresh copy of the
    /// same city.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("menu", Menu);
        foreach (var name in new[] { "Level1", "game1", "game2", "game3" }) Host.RegisterScene(name, City);
        Host.RegisterScene("tools", Tools);
    }

    // ---- helpers ----
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true, string tag = null, int layer = 0)
    {
        // The layer is set here and the tag only when given, so untagged objects keep the default
        // tag.
        var g = new GameObject(name) { layer = layer };
        if (tag != null) g.tag = tag;
        // Parenting comes before localPosition, so x, y and z are relative to the parent; for a
        // root object they are world coordinates.
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        // Inactive objects are still recorded in Named, which is how commands can reach objects
        // that GameObject.Find cannot see.
        if (!active) g.SetActive(false);
        // TryAdd keeps the first object of a name. In the city, "red" means the first bot's HP bar
        // piece, not a siren light added later.
        Named.TryAdd(name, g);
        return g;
    }

    /// <summary>
    /// The callback runs once the component exists and before the builder continues, and the
    /// component is returned so it can be stored or wired elsewhere.
    /// </summary>
    static T Add<T>(GameObject g, Action<T> set = null) where T : Component, new()
    {
        var c = g.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>
    /// UI elements are plain objects with a RectTransform added, so they take the same parent,
    /// active and naming rules as Obj.
    /// </summary>
    static GameObject Ui(string name, GameObject parent, bool active = true)
    {
        var g = Obj(name, parent, active: active);
        g.AddComponent<RectTransform>();
        return g;
    }

    static Text Label(string name, GameObject parent, string text = "", bool enabled = true, bool active = true) =>
        Add<Text>(Ui(name, parent, active), t => { t.text = text; t.enabled = enabled; });

    static Image Picture(string name, GameObject parent, bool active = true) => Add<Image>(Ui(name, parent, active));

    static BoxCollider Box(GameObject g, float sx = 1, float sy = 1, float sz = 1, bool trigger = false) =>
        Add<BoxCollider>(g, b => { b.size = new Vector3(sx, sy, sz); b.isTrigger = trigger; });

    /// <summary>
    /// A trigger box size wide, 2 high and size deep, centred at y 0.5 on layer 2; Zone(..., 6)
    /// gives a 6 by 2 by 6 box.
    /// </summary>
    static GameObject Zone(string name, GameObject parent, float x, float z, float size, bool active = true)
    {
        var g = Obj(name, parent, x, 0.5f, z, active, layer: 2);
        Box(g, size, 2, size, true);
        return g;
    }

    /// <summary>
    /// Clips are empty and carry only a name, which is enough for code that picks or compares
    /// clips.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };
    /// <summary>
    /// With no clip name the source is left without a clip.
    /// </summary>
    static AudioSource Sound(GameObject g, string clip = null) => Add<AudioSource>(g, s => s.clip = clip == null ? null : Clip(clip));

    /// <summary>
    /// Returns the same object, so a call can be wrapped around an object as it is built.
    /// </summary>
    static GameObject Prefab(string path, GameObject g)
    {
        Host.RegisterResource(path, g);
        return g;
    }

    // ---- menu: MenuManager, the garage, ads, the title and car-select screens ----
    static void Menu()
    {
        // Clearing first keeps names from an earlier scene from shadowing those of this one.
        Named.Clear();
        var canvas = Ui("Canvas", null);
        var main = Ui("MainMenu", canvas);
        var locations = Ui("LocationsMenu", canvas, false);
        var levels = Ui("LevelMenu", canvas, false);
        // Ten level buttons, numbered 1 to 10, each with its own Image, a child Image and a child
        // Text.
        var lvl = Enumerable.Range(1, 10).Select(i =>
        {
            var b = Ui("Level" + i, levels);
            Add<Image>(b);
            Picture("Image", b);
            Label("Text", b, i.ToString());
            return b;
        }).ToArray();
        var loc = Enumerable.Range(0, 3).Select(i => { var b = Ui("Location" + i, locations); Add<Image>(b); return b; }).ToArray();
        var loading = Label("textLoading", canvas, "Loading...", active: false).gameObject;
        // ShowHide gets both submenus and the back and home buttons, which start hidden.
        Add<ShowHide>(Obj("ShowHide"), s => { s.menu = new[] { locations, levels }; s.btn1 = Ui("BackButton", canvas, false); s.btn2 = Ui("HomeButton", canvas, false); });
        Add<MenuManager>(Obj("MenuManager"), m =>
        {
            m.MainMenu = main.GetComponent<RectTransform>();
            m.LocationsMenu = locations.GetComponent<RectTransform>();
            m.LevelMenu = levels.GetComponent<RectTransform>();
            m.blocked = new Sprite { name = "blocked" };
            m.unlocked = new Sprite { name = "unlocked" };
            m.star = Enumerable.Range(0, 5).Select(i => new Sprite { name = "star" + i }).ToArray();
            m.lvlButtons = lvl;
            m.locationButtons = loc;
            m.textLoading = loading;
            // LevelsMax has one entry per location button, three in all.
            m.playerInfo = new PlayerData { LevelsMax = new[] { 10, 5, 5 } };
        });

        // The garage and its car.
        var garage = Ui("Garage", canvas);
        // The garage car sits at z 50, apart from the UI, with a skinned body whose material the
        // shop controller changes.
        var garageCar = Obj("GarageCar", null, 0, 0, 50);
        var skin = Add<SkinnedMeshRenderer>(Obj("Body", garageCar));
        // One fill bar per upgrade, each with a fill transform and a price label, in the order
        // Speed, Friction, Wheel, Health.
        var bars = new[] { "Speed", "Friction", "Wheel", "Health" }.Select(n =>
        {
            var bar = Ui(n + "Bar", garage);
            return Add<UAZFillBar>(bar, f => { f.fill = Ui(n + "Fill", bar).transform; f.valueText = Label(n + "Price", bar); });
        }).ToArray();
        Add<UAZShopController>(Obj("UAZShopController"), s =>
        {
            s.moneyValue = Label("moneyValue", garage);
            s.moneyModeText = Label("moneyModeText", garage);
            s.skinPriceHolder = Ui("skinPriceHolder", garage);
            s.skinPrice = Label("skinPrice", s.skinPriceHolder);
            s.buyButton = Ui("buyButton", garage);
            s.material = Add<UAZMaterialController>(garageCar, m => m.meshObj = skin);
            // Seven skin materials for the shop to choose from.
            s.materials = Enumerable.Range(0, 7).Select(i => new Material("Skin" + i)).ToArray();
            s.bars = bars;
        });
        Add<UAZMenuManager>(Obj("UAZMenuManager"));
        var reward = Ui("RewardButton", garage);
        // Reward type 0 is used here in the garage; the city's restore button uses type 1.
        Add<GBNHZbtnReward>(reward, r => { r.rewardType = 0; r.loading = Ui("RewardLoading", reward, false); });

        // Ads and the object that keeps the screen awake.
        Add<GBNHZinit>(Obj("GBNHZinit"));
        Add<GBNHZshow>(Obj("GBNHZshow"));
        Add<GBNHZCrosspromoShow>(Obj("GBNHZCrosspromoShow"), c => c.loadTimer = 5);
        Add<ON>(Obj("ON"));
        Add<ButtonYouTube>(Ui("YouTubeButton", main));

        // The intro music object stays in the scene and is also registered as the resource
        // "Music_intro".
        var music = Obj("Music_intro");
        Sound(music, "intro");
        Add<ON>(music);
        Prefab("Music_intro", music);

        // Title screen: a GUI camera looking at the 3D "play" button.
        var title = Obj("Screen1", null, 1000, 0, 0, false);
        var titleCam = Add<Camera>(Obj("GUICamera1", title, 0, 0, -10));
        // The play button only needs a collider so that rays from the GUI camera can hit it.
        Box(Obj("play", title));
        Sound(title);
        Add<Screen1>(title, s => { s.Butt = Clip("button"); s.GUICam = titleCam; s.loading = Obj("TitleLoading", title, active: false); });

        // Car-select screen: next/back between three cars, Play (only the first car) fades in.
        var select = Obj("Screen2", null, 2000, 0, 0, false);
        var selectCam = Add<Camera>(Obj("GUICamera2", select, 0, 0, -10));
        var next = Obj("next", select, 3, 0, 0);
        var back = Obj("back", select, -3, 0, 0);
        var play = Obj("Play", select, 0, -2, 0);
        foreach (var b in new[] { next, back, play }) Box(b);
        var fader = Picture("ScreenFader", select);
        // The fader starts fully transparent (alpha 0).
        fader.color = new Color(0, 0, 0, 0);
        Sound(select);
        Add<Screen2>(select, s =>
        {
            s.Butt = Clip("button");
            s.GUICam = selectCam;
            s.screenFader = Add<ScreenFader>(fader.gameObject);
            // Three selectable cars share one spot in front of the camera.
            s.car = Enumerable.Range(0, 3).Select(i => Obj("SelectCar" + i, select, 0, 0, 5)).ToArray();
            s.next = next;
            s.back = back;
            s.play = play;
            // The lock marker starts inactive.
            s.car_lock = Obj("car_lock", select, 0, 2, 0, false);
        });
    }

    // ---- the city level ----
    static void City()
    {
        Named.Clear();
        // A 2000 by 1 by 2000 box centred at y -0.5, so its top is at y 0 and everything else
        // stands on it.
        Obj("Ground", null, 0, -0.5f, 0).AddComponent<BoxCollider>().size = new Vector3(2000, 1, 2000);
        // Three locations, each with a root registered as the resource "Location0" to "Location2"
        // and its own skybox material.
        Add<InitScene>(Obj("InitScene"), s => s.locationData = Enumerable.Range(0, 3).Select(i => new LocationData
        {
            levelPrefab = Prefab("Location" + i, Obj("Location" + i)),
            skybox = new Material("Sky" + i)
        }).ToArray());

        // Blank art and effects the scripts load or spawn.
        var explosion = Obj("Explosion");
        Add<Del>(explosion);
        Prefab("Explosion", explosion);
        var blood = Prefab("Blood_man", Obj("Blood_man"));
        Add<Del>(blood);
        var bloodWoman = Prefab("Blood_woman", Obj("Blood_woman"));
        Add<Del>(bloodWoman);
        var deathSound = Obj("sndDeath");
        Add<RandomSound>(deathSound, r => { r.snd = Sound(deathSound); r.sounds = new[] { Clip("death1"), Clip("death2") }; });
        Prefab("sndDeath", deathSound);
        var ragdoll = Prefab("BotRagDoll", Obj("BotRagDoll"));
        // The ragdoll has a single rigid child named "Hips".
        Add<Rigidbody>(Obj("Hips", ragdoll));
        var grenade = Obj("Grenade");
        Box(grenade, 0.3f, 0.3f, 0.3f);
        Add<Rigidbody>(grenade);
        // The grenade carries a bot Player and a small box collider plus rigidbody, so it can be
        // thrown and hit.
        Add<Player>(grenade, p => p.isBot = true);
        // Grenades explode with radius 8 and energy 20, using the explosion and death-sound
        // prefabs above.
        Add<WGranade>(grenade, g => { g.postEffect = explosion; g.explSnd = deathSound; g.fxfire = Obj("GrenadeFire", grenade, active: false); g.radius = 8; g.energy = 20; });
        Prefab("Grenade", grenade);

        // GUI.
        var gui = Ui("GUI", null);
        // Each joystick side is its own Canvas with a knob child; the knobs feed Move_player.
        var joy1 = Ui("JoystickLeft", gui);
        Add<Canvas>(joy1);
        var joy2 = Ui("JoystickRight", gui);
        Add<Canvas>(joy2);
        var knob1 = Ui("Knob1", joy1);
        var knob2 = Ui("Knob2", joy2);
        var joy = Ui("Joy", gui);
        Add<Joy>(joy, j => { j.pointer = Obj("JoyBase", joy); j.pointer2 = Obj("JoyKnob", joy); });
        // Named lookups work here because Obj recorded JoyBase and JoyKnob inside the callback
        // just above.
        Add<GUITexture>(Named["JoyBase"]);
        Add<GUITexture>(Named["JoyKnob"]);
        // The driving controls live under by_auto_btn, which starts inactive.
        var byAuto = Ui("by_auto_btn", gui, false);
        var needle = Ui("SpeedNeedle", byAuto);
        Add<UAZSpeedometer>(Ui("Speedometer", byAuto), s => s.arrow = needle.transform);
        var left = Add<RCCUIController>(Ui("LeftArrow", byAuto));
        var right = Add<RCCUIController>(Ui("RightArrow", byAuto));
        Add<UAZWheel>(Ui("SteeringWheel", byAuto), w => { w.wheel = Ui("Wheel", byAuto).transform; w.leftController = left; w.rightController = right; });
        var byShoot = Ui("by_shoot_btn", gui);
        // These two buttons get world positions 100 units to either side, and Resizer receives
        // both.
        byShoot.transform.position = new Vector3(100, 50, 0);
        var moveBtn = Ui("move_btn", gui);
        moveBtn.transform.position = new Vector3(-100, 50, 0);
        Add<Resizer>(Ui("Resizer", gui), r => r.btn = new[] { byShoot, moveBtn });
        var miss2 = Label("miss", gui, active: false);
        // The loading label is active but its Text component is disabled.
        var loadingText = Label("loading", gui, "Loading...", false);
        Add<fader>(Picture("fader", gui).gameObject, f => { f.intensity = 0.5f; f.speed = 1; });
        var screenFader = Picture("ScreenFader", gui);
        screenFader.color = new Color(0, 0, 0, 0);
        var ugon = Ui("ugon", gui);
        var cartheft = Picture("Cartheft", gui);
        cartheft.enabled = false;
        // The car-theft picture starts with its Image disabled.
        Add<Cartheft>(cartheft.gameObject);
        var missionText = Label("MissionText", gui, enabled: false);
        var scoreUi = Label("score2", gui);
        Add<UAZScoreUI>(scoreUi.gameObject);
        var crosshair = Ui("Crosshair", gui);
        var game = Ui("GAME", gui);
        var shop = Ui("SHOP", gui, false);
        var tutor = Ui("tutor", gui, false);
        var loseScreen = Ui("LoseScreen", gui, false);
        var restore = Ui("RestoreButton", loseScreen);
        Add<GBNHZbtnReward>(restore, r => { r.rewardType = 1; r.loading = Ui("RestoreLoading", restore, false); });
        Add<UAZModeController>(Obj("UAZModeController"), m => m.loseScreen = loseScreen);
        Add<GBNHZshow>(Obj("GBNHZshow"), s => s.showOnEnable = false);
        Add<TakeScreenshot>(Obj("TakeScreenshot"));
        Add<AudioSource>(Obj("sndCoin"));
        Add<AudioSource>(Obj("sndHealthPack"));
        Obj("GlobalFire");
        var radio = Sound(Obj("Radio"));

        // The player, its weapons, views and the zone around it.
        var player = Obj("FPSController", null, 0, 0.5f, 0, tag: "Player", layer: 8);
        var body = Add<Animator>(Obj("body", player));
        var mesh = Obj("PlayerMesh", player);
        var view5 = Obj("View5", player, 0, 1, 0);
        var view6 = Obj("View6", player, 0, 1.6f, 0.3f);
        var arm = Obj("arm", player, 0, 1, 0.3f);
        // Seven weapons, w1 to w7, and only w1 starts active and visible. w6 is type 2 and the
        // rest type 1; w7 is the minigun with a 100-round magazine and a 0.05 delay, against 8
        // rounds and 0.2 for the others. All of them use the grenade as bullet prefab.
        var weapons = Enumerable.Range(1, 7).Select(i =>
        {
            var w = Obj("w" + i, player, 0, 0.5f, 0.5f);
            return Add<Weapon>(w, x =>
            {
                x.weaponName = "w" + i;
                x.weaponObject = Obj("w" + i + "Mesh", w, active: i == 1);
                x.isActive = i == 1;
                x.energy = 20;
                x.bulletsMagSize = i == 7 ? 100 : 8;
                x.shootDelay = i == 7 ? 0.05f : 0.2f;
                x.rechargeDelay = 1;
                x.weaponType = i == 6 ? 2 : 1;
                x.bulletPrefab = grenade;
                x.weaponGranade_force = 600;
                x.weaponGranade_forceH = 200;
                x.isMiniGun = i == 7;
                x.MiniGun_gun = Obj("Barrels" + i, w).transform;
                x.MiniGun_speed = 30;
                x.hasSound = true;
                x.soundFire = Clip("fire");
                x.soundRecharge = Clip("recharge");
                Sound(w, "fire");
            });
        }).ToArray();
        var wpc = Add<WeaponController>(player, w => { w.weapons = weapons; w.arm = arm.transform; w.armRotator = Obj("armRotator", player, 0, 1, 0).transform; });
        Add<CharacterController>(player);
        // The player carries both a CharacterController and a 1 by 2 by 1 trigger box.
        Box(player, 1, 2, 1, true);
        Add<Player>(player);
        var pc = Add<PlayerController>(player, p =>
        {
            p.moneyText = Label("Money", gui);
            p.scoreText = Label("Score", gui);
            p.score2 = scoreUi.gameObject;
            p.Time1 = Label("Time1", gui, enabled: false);
            p.Time2 = Label("Time2", gui, enabled: false);
            p.Kills = Label("Kills", gui, enabled: false);
            p.missionText = Label("MissionState", gui, enabled: false);
        });
        // A 12 by 4 by 12 trigger on layer 2, tagged "tank", that moves with the player; the car
        // and pedestrian spawners are its children, so they follow the player too.
        var detected = Obj("player_detected", player, layer: 2, tag: "tank");
        Box(detected, 12, 4, 12, true);
        Add<breakzone>(detected);
        var resCar = Obj("res_car", detected);
        var resMan = Obj("res_man", detected);

        var cameraObj = Obj("MainCamera", null, 0, 2, -4, tag: "MainCamera");
        Add<Camera>(cameraObj);
        var cam = Add<Cam>(cameraObj);
        // The car camera shares the main camera object but starts disabled.
        var carCamera = Add<RCCCarCamera>(cameraObj, c => c.enabled = false);
        Add<changecamerasize>(Obj("MiniMapCamera", null, 0, 100, 0), c => { c.size = 60; c.size1 = 30; });
        // The minimap camera is orthographic, 100 above the origin.
        Add<Camera>(Named["MiniMapCamera"], c => c.orthographic = true);

        var end = Ui("end_menu", gui, false);
        var control = Add<Control>(Obj("Control"), c =>
        {
            c.Butt = Clip("button");
            c.camera = cameraObj;
            c.CarCamera = carCamera;
            c.my_camera = cam;
            // Seven views: indices 0 to 4 are children of the main camera, 5 and 6 sit on the
            // player.
            c.View = Enumerable.Range(0, 5).Select(i => Obj("View" + i, cameraObj)).Concat(new[] { view5, view6 }).ToArray();
            c.Player = player;
            c.player_detected = detected;
            c.player_mesh = mesh;
            c.end_menu = end;
            c.pause_menu = Ui("pause_menu", gui, false);
            c.setting = Ui("setting", gui, false);
            // Built inside this callback because it needs pause_menu and setting, which were
            // assigned just above.
            Add<ShowHideBtn>(Obj("ShowHideBtn"), s => { s.g1 = c.pause_menu; s.g2 = c.setting; s.b1 = Ui("PauseButton", gui); s.b2 = Ui("ViewButton", gui); s.invert = true; });
            c.screenFader = Add<ScreenFader>(screenFader.gameObject);
            c.joystick = joy1;
            c.by_auto_btn = byAuto;
            c.by_shoot_btn = byShoot;
            c.move_btn = moveBtn;
            c.kppD_btn = Ui("kppD_btn", byAuto);
            c.kppR_btn = Ui("kppR_btn", byAuto);
            c.ugon = ugon;
            c.life_bar = Ui("life_bar", byAuto);
            c.radio = new[] { Clip("radio1"), Clip("radio2"), Clip("radio3") };
            c.radio_source = radio;
            c.multiple = 3;
        });
        // Control gets its audio source only after its fields are set.
        Sound(Named["Control"]);
        Add<Car_detected>(detected, d => { d.ugon = ugon; d.control = control; });
        Add<Move_player>(player, m =>
        {
            m.animator = body;
            m.control = control;
            m.joy1 = knob1.GetComponent<RectTransform>();
            m.joy2 = knob2.GetComponent<RectTransform>();
            m.view = view5;
            m.cam = cam;
            m.crosshair_Image = crosshair.GetComponent<RectTransform>();
            m.speedMove = 3;
        });
        Add<Death_player>(player, d => { d.control = control; d.player = player; });
        Add<Hide_car>(player);
        Add<City_district>(player, d => d.district = new[] { Obj("DistrictNear", null, 20, 0, 0), Obj("DistrictFar", null, 500, 0, 0) });
        Obj("TreesNear", null, 30, 0, 0, tag: "Optimizer");
        Obj("TreesFar", null, 400, 0, 0, tag: "Optimizer");
        Add<Optimizer>(player, o => { o.dist = 10000; o.steps = 2; });

        var aimObj = Obj("aim", null, layer: 2);
        // The 20 by 4 by 40 trigger is centred 20 ahead, so it covers 0 to 40 along local z.
        Add<BoxCollider>(aimObj, b => { b.isTrigger = true; b.size = new Vector3(20, 4, 40); b.center = new Vector3(0, 0, 20); });
        Add<aim>(aimObj, a => a.player = player.GetComponent<Move_player>());
        var arrowObj = Obj("arrow");
        // Two delivery drop points start inactive; the arrow, disabled at start, points at them.
        var drops = new[] { Zone("DropPoint0", null, 60, 60, 6, false), Zone("DropPoint1", null, -60, 60, 6, false) };
        var arrowC = Add<arrow>(arrowObj, a => { a.enabled = false; a.arrowO = Obj("arrowMesh", arrowObj); a.deliverend = drops; });
        Add<prefabmaster>(Obj("prefabmaster"), p => { p.bloodman = blood; p.bloodwoman = bloodWoman; });

        // Bots: a cop and a boss, with their guns, HP bar and ragdoll.
        WeaponController Guns(GameObject b, string name)
        {
            var barrel = Obj(name + "Arm", b, 0, 0.5f, 0);
            var guns = Enumerable.Range(0, 2).Select(i => Add<Weapon>(Obj(name + "Gun" + i, barrel, 0, 0, 0.5f), w =>
            {
                w.isBot = true; w.isActive = i == 0; w.weaponObject = Obj(name + "GunMesh" + i, w.gameObject);
                w.energy = 10; w.bulletsInMag = 1000; w.bulletsMagSize = 1000; w.shootDelay = 0.3f; w.weaponType = 1;
            })).ToArray();
            return Add<WeaponController>(b, w => { w.isBot = true; w.weapons = guns; w.arm = barrel.transform; });
        }
        // The animator is the first one among the bot's children if there is one, otherwise a new
        // Body child is made for it.
        void Arm(GameObject b, string name, bool boss, bool enabled)
        {
            Add<BotController>(b, c =>
            {
                c.enabled = enabled;
                c.weapons = Guns(b, name);
                c.weaponsMesh = c.weapons.weapons.Select(g => g.weaponObject).ToArray();
                c.animator = b.GetComponentInChildren<Animator>() ?? Add<Animator>(Obj(name + "Body", b));
                c.BotRagDoll = ragdoll;
                c.sndDeath = deathSound;
                c.IsBos = boss;
            });
        }
        // A bot has a trigger box, a NavMeshAgent, a bot Player, an HP bar 2.2 above it and armed
        // BotController, and is registered as a resource under its name.
        GameObject Bot(string name, bool boss)
        {
            var b = Obj(name, null, tag: "bot");
            Box(b, 1, 2, 1, true);
            Add<NavMeshAgent>(b);
            Add<Player>(b, p => { p.isBot = true; p.isBos = boss; });
            var hp = Obj("HPBar", b, 0, 2.2f, 0);
            Add<MeshRenderer>(hp);
            Add<BotHPBar>(hp, h => { h.redBar = Obj("red", hp).transform; h.whiteBar = Obj("white", hp).transform; });
            Arm(b, name, boss, true);
            return Prefab(name, b);
        }
        var cop = Bot("CopBot", false);
        var boss = Bot("Boss", true);

        // Pedestrians: a man who turns into a bot when the player is wanted, and a woman.
        GameObject Walker(string name, bool woman)
        {
            var m = Obj(name, null, tag: "bot");
            Box(m, 1, 2, 1, true);
            Add<NavMeshAgent>(m);
            Add<Player>(m, p => p.isBot = true);
            Add<SkinnedMeshRenderer>(Obj(name + "Mesh", m));
            Add<Ai_Man>(m, a => a.animator = Add<Animator>(Obj(name + "Body", m)));
            Add<Death_man>(m, d => d.woman = woman);
            return m;
        }
        var man = Walker("Man", false);
        // Only the man gets a BotController, and it starts disabled.
        Arm(man, "Man", false, false);
        Prefab("Man", man);
        var woman = Prefab("Woman", Walker("Woman", true));
        // WomanBody is the body child made by Walker("Woman").
        Add<RunForPeoples>(Named["WomanBody"]);
        // Four ManPoints at (±10, ±10).
        foreach (var (x, z) in new[] { (10, 10), (-10, 10), (10, -10), (-10, -10) })
        {
            var p = Obj("ManPoint", null, x, 0, z, tag: "ManPoint");
            Add<MeshRenderer>(p);
            Add<Point>(p);
        }
        // The pedestrian spawner keeps up to 4 of the man and woman prefabs within radius 30, with
        // 5 between additions.
        var resManC = Add<Res_Man>(resMan, r => { r.man = new int[10]; r.botMax = 4; r.radius = 30; r.bot = new[] { man, woman }; r.MakeBotArroundPlayer = true; r.botAddDelay = 5; });

        // Traffic: waypoints, spawners, car prefabs, the parked cars.
        var wps = new[] { (20, 20), (20, 80), (-40, 80), (-40, 20) }.Select((p, i) => Obj("WP" + i, null, p.Item1, 0, p.Item2, tag: "WP")).ToArray();
        for (int i = 0; i < wps.Length; i++) Add<WP>(wps[i]).next_wps.Add(wps[(i + 1) % wps.Length]);
        // The car spawner allows 3 cars within radius 60, with 10 between additions.
        var resCarC = Add<Res_Car>(resCar, r => { r.man = new int[10]; r.botMax = 3; r.MakeBotArroundPlayer = true; r.botAddDelay = 10; r.count2resp = 1; r.radius = 60; });
        var spawner = Add<spawnbotonwp>(Obj("spawnbotonwp"), s => s.k = 40);
        Add<breakzone>(Zone("Crossing", null, 20, 50, 8));

        // Drivable cars start kinematic with the driving controller off, and get five views plus
        // body and cabin objects.
        GameObject DrivableCar(GameObject g)
        {
            g.tag = "car";
            Box(g, 2, 1.5f, 4);
            Add<Rigidbody>(g, r => r.isKinematic = true);
            Add<RCCCarControllerV2>(g, c => c.enabled = false);
            Add<Cameras>(g, c => { c.View = Enumerable.Range(0, 5).Select(i => Obj("CarView" + i, g, 0, 2, -5)).ToArray(); c.car_body = Obj("car_body", g); c.car_salon = Obj("car_salon", g); });
            Add<Damage_car>(g, d => { d.hit = Clip("hit"); d.damage_audio = Sound(g); });
            return g;
        }
        var playerCar = Prefab("PlayerCar", DrivableCar(Obj("PlayerCar")));

        // Traffic cars all start heading for WP0. A civilian car spawns the drivable PlayerCar
        // prefab, while a cop car spawns none.
        GameObject Traffic(GameObject g, bool copCar)
        {
            g.tag = "tagcar";
            Box(g, 2, 1.5f, 4);
            Add<Rigidbody>(g, r => r.isKinematic = true);
            Add<Player>(g, p => { p.isBot = true; p.isCar = true; });
            Add<Car>(g, c =>
            {
                c.agent = Add<NavMeshAgent>(g);
                c.res_Car = resCarC;
                c.spawnbot = spawner;
                c.current_wp = wps[0].transform;
                c.carspawnprefab = copCar ? null : playerCar;
                c.cop = copCar;
                c.prefab = cop;
                c.migalka_sound = Sound(g, "siren");
                c.migalka_red = Obj("red", g);
                c.migalka_blue = Obj("blue", g);
            });
            return g;
        }
        var trafficCar = Prefab("Car/Car1", Traffic(Obj("TrafficCar"), false));
        var copCar = Prefab("CopCar", Traffic(Obj("CopCar"), true));
        // The spawner was made before the traffic car existed, so its list is filled in here.
        spawner.cars = new[] { trafficCar };
        Add<GenerateCops>(Obj("GenerateCops"), g => { g.cars = new[] { copCar }; g.k = 10; });
        // A parked civilian car at (4, 0.75, 0), which the first mission uses as its car.
        var parked = Traffic(Obj("ParkedCar", null, 4, 0.75f, 0), false);

        // Transform-driven cars on a loop of route points, a cop among them; a traffic node at the
        // crossing that finds the node ahead and follows the light.
        var route = new[] { (40, -15), (60, -15), (60, 15), (40, 15) }.Select(p => Zone("point_car", null, p.Item1, p.Item2, 4)).ToArray();
        for (int i = 0; i < route.Length; i++) Add<Point_car>(route[i]).next = new[] { route[(i + 1) % route.Length] };
        foreach (var (name, at, isCop) in new[] { ("AiCar", 0, false), ("AiCopCar", 2, true) })
        {
            // AiCar starts at route point 0 and heads for 1; AiCopCar starts at 2 and heads for 3.
            // Starting from index 3 would overflow route.
            var g = Obj(name, null, route[at].transform.position.x, 0.5f, route[at].transform.position.z);
            Box(g, 2, 1.5f, 4);
            Add<Ai_Car>(g, a =>
            {
                a.res_Car = resCarC;
                a.car = Obj(name + "Body", g);
                a.target = a.target2 = route[at + 1].transform.position;
                a.cop = isCop;
                a.migalka_sound = Sound(g, "siren");
                // Only the cop car gets red and blue light objects.
                if (isCop) { a.migalka_red = Add<Light>(Obj(name + "Red", g)).gameObject; a.migalka_blue = Add<Light>(Obj(name + "Blue", g)).gameObject; }
            });
        }
        var light = Add<TrafficLight>(Obj("TrafficLight", null, 28, 0, 44));
        // NodeAhead lies 8 units past Node along z and has a collider; Node itself has a renderer
        // and no collider.
        Box(Obj("NodeAhead", null, 26, 0.5f, 52, tag: "Node"));
        Add<MeshRenderer>(Obj("Node", null, 26, 0.5f, 44, tag: "Node"));
        // possibleNodes is a four-slot array left empty, and the node is tied to the traffic light
        // above.
        Add<Waypoint>(Named["Node"], w => { w.possibleNodes = new GameObject[4]; w.trafficNode = true; w.trafficLight = light.gameObject; });
        // A second drivable car placed in the level, not registered as a resource.
        DrivableCar(Obj("Car_player", null, -20, 0.75f, 10));

        // Pickups, barrels, a turret, water, spawners.
        foreach (var (x, z) in new[] { (0, 8), (3, 12), (-3, 16) })
        {
            var coin = Obj("Coin", null, x, 1, z, layer: 2);
            Box(coin, 1, 1, 1, true);
            Add<Coin>(coin, c => c.addMoney = 50);
        }
        var pack = Obj("HealthPack", null, -8, 1, 0, layer: 2);
        Box(pack, 1, 1, 1, true);
        // A health pack restoring 300.
        Add<HealthPack>(pack, h => h.addH = 300);
        var barrelObj = Obj("Barrel", null, 8, 0.5f, 8, tag: "barrel");
        Box(barrelObj);
        Add<Player>(barrelObj, p => p.isBot = true);
        // The barrel explodes with radius 10 and energy 5, using the same explosion and sound as
        // the grenade.
        Add<Wbarrel>(barrelObj, b => { b.postEffect = explosion; b.explSnd = deathSound; b.fxfire = Obj("BarrelFire", barrelObj, active: false); b.radius = 10; b.energy = 5; });
        var turretBase = Obj("TurretBase", null, 40, 0.5f, -40);
        Add<Rigidbody>(turretBase, r => r.isKinematic = true);
        // The turret's trigger covers 30 by 30 on layer 2, and its fire point is turned 180
        // degrees about y, so it faces -z.
        var turret = Obj("Turret", turretBase, layer: 2);
        Box(turret, 30, 4, 30, true);
        var firepoint = Obj("firepoint", turret, 0, 1, 0);
        firepoint.transform.localRotation = Quaternion.Euler(0, 180, 0);
        Add<fireturrel>(turret, f => { f.bulletPrefab = grenade; f.firepoint = firepoint.transform; f.isActive = true; f.weaponGranade_force = 600; });
        Zone("Water", null, 200, 200, 20);
        // Cops respawn here every 20, while the boss spawner has no delay set.
        Add<BotAdder>(Obj("BotAdder", null, 50, 0.5f, 50), b => { b.radius = 5; b.botTimeDelay = 20; b.bot = cop; b.makeNewBots = true; });
        Add<botIsBosHitler>(Obj("BossSpawner", null, -50, 0.5f, 50), b => { b.radius = 5; b.bot = boss; b.makeNewBots = true; });

        // Missions, the tutorial with Sergei, the weapon shop.
        var missions = Obj("Missions");
        Add<missioncontroller>(missions);
        var missText = Label("MissText", gui, enabled: false);
        // The finish and Sergei zones start inactive.
        var finishObj = Zone("FinishPoint", null, -30, 60, 6, false);
        Add<finish>(finishObj, f => f.miss = missText);
        var sergei = Zone("Sergei", null, 0, 25, 3, false);
        Add<NPC_Sergei>(sergei);
        Add<Mission_1>(Obj("Mission_1", missions), m =>
        {
            m.missiontext = missionText;
            m.tutor = Ui("TutorMessage", gui, false);
            m.NPC_Sergei = sergei;
            m.Car_obj = parked;
            m.Shop_Obj = Obj("ShopBuilding", null, 30, 0, 0);
            m.End_point = finishObj;
            m.arrow = arrowC;
        });
        Add<MissionDeliver>(Zone("MissionDeliver", missions, 30, -30, 4), m => m.miss = missText);
        // Two inactive fight points at x -60 and 60, each expecting the cop bot.
        var fights = Enumerable.Range(0, 2).Select(i =>
        {
            var f = Zone("FightPoint" + i, null, -60 + 120 * i, -60, 6, false);
            Add<MeshRenderer>(f);
            Add<MissionFightend>(f, e => { e.miss = missText; e.bot = new[] { cop }; });
            return f;
        }).ToArray();
        Add<MissionFight>(Zone("MissionFight", missions, -30, -30, 4), m => { m.miss = missText; m.fightpoints = fights; });
        Add<MissionSurvive>(Zone("MissionSurvive", missions, 0, -40, 4), m => m.miss = missText);

        var shopC = Add<Shop>(Obj("Shop"), s =>
        {
            s.money = Label("ShopMoney", shop);
            s.ammo = Enumerable.Range(1, 7).Select(i => Label("ShopAmmo" + i, shop)).ToArray();
            // Seven prices, one per ammo label and weapon.
            s.price = new[] { 100, 200, 300, 300, 200, 400, 500 };
        });
        Add<GameController>(Obj("GameController"), g =>
        {
            g.player = player.transform;
            g.playerController = pc;
            g.playerWeapons = wpc;
            g.botMax = 2;
            g.botAddDelay = 15;
            g.radius = 30;
            g.bot = new[] { cop, boss };
            g.tutor = tutor;
            g.GAME = game;
            g.SHOP = shop;
            g.joy1 = joy1;
            g.joy2 = joy2;
            g.miss = miss2.gameObject;
            g.miss1 = Label("miss1", gui);
            g.miss2 = miss2;
            g.missdet = Label("missdet", gui);
            g.Nextwave = Ui("Nextwave", gui, false);
            g.nextwavetext = Label("nextwavetext", g.Nextwave);
            g.Boss = boss;
            g.waveNumber = 1;
            g.waveMAX = 3;
            g.botInWave = 5;
            g.cupoftime = 5;
            g.botmulti = 2;
            // Six tutorial panels and six targets 5 apart along x at z 10, so target 3 is at (15,
            // 0, 10).
            g.tutorl = Enumerable.Range(0, 6).Select(i => Ui("tutor" + i, tutor, false)).ToArray();
            g.tutortarget = Enumerable.Range(0, 6).Select(i => Obj("tutortarget" + i, null, 5 * i, 0, 10)).ToArray();
        });
    }

    // ---- tools: a track of linked points, image effects, a touch camera, a billboard ----
    static void Tools()
    {
        Named.Clear();
        // Four points on a 10-unit square: 0 at (0, 0), 1 at (10, 0), 2 at (10, 10), 3 at (0, 10).
        var p = Enumerable.Range(0, 4).Select(i => Add<UAZWP>(Obj("TrackPoint" + i, null, i == 1 || i == 2 ? 10 : 0, 0, i < 2 ? 0 : 10))).ToArray();
        // Each point lists its next, previous and opposite corner, so point 0 has 1, 3 and 2.
        for (int i = 0; i < 4; i++) p[i].near = new[] { p[(i + 1) % 4], p[(i + 3) % 4], p[(i + 2) % 4] };
        Add<UAZTrack>(Obj("Track"));

        var gray = Obj("GrayscaleCamera");
        Add<Camera>(gray);
        // Both ramps are 256 by 1 textures.
        Add<GrayscaleEffect>(gray, g => { g.textureRamp = new Texture2D(256, 1) { name = "GrayRamp" }; g.rampOffset = 0.1f; });
        var ramp = Obj("RampCamera");
        Add<Camera>(ramp);
        Add<ColorCorrectionEffect>(ramp, c => c.textureRamp = new Texture2D(256, 1) { name = "ColorRamp" });

        Add<Camera>(Obj("TouchCamera", null, 0, 10, 0), c => { c.orthographic = true; c.orthographicSize = 5; });
        Add<TouchCamera>(Named["TouchCamera"]);

        // The billboard goes to the project's Assets/Billboards folder.
        System.IO.Directory.CreateDirectory(Application.dataPath + "/Billboards");
        Add<Camera>(Obj("Camera", null, 0, 0, -10));
        var tree = Obj("Tree");
        Add<MeshRenderer>(tree);
        // The billboard renders the tree to a 64 by 32 image.
        Add<MakeBillboard>(Obj("Billboard"), b => { b.objectToRender = tree; b.imageWidth = 64; b.imageHeight = 32; });
    }
}
