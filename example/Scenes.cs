/*
 * Register names two layers, registers the Title, Tutorial and Main builders with SceneManager,
 * and builds the prefabs once. SceneManager later calls the matching builder when a scene loads.
 * Every builder starts with Common for the camera, canvas, dialog, ring and ground, and Tutorial
 * and Main then add Play for the session, managers and HUDs. The prefabs refer to each other, so
 * their build order matters. Dialog is overwritten by each Common call, so it always holds the
 * dialog of the scene built last, which Screen reads.
 */
using Bralerix;
using Prototype;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the prefabs and the scenes Title, Tutorial and Main from the game's components, with
/// their public fields set as the engine's scene files would hold them. Missing art is a blank
/// placeholder: an empty object with a Renderer.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer numbers named in Register; Common puts the ground on WORLD.
    /// </summary>
    public const int WORLD = 8;
    public const int DEBRIS = 9;

    // The prefabs live under an inactive holder kept across loads, so they never awake.
    public static GameObject Holder;
    public static GameObject ProjectilePrefab;
    public static GameObject GunPrefab;
    public static GameObject SeedsPrefab;
    public static GameObject FlowerPrefab;
    public static GameObject CratePrefab;
    public static GameObject ShooterPrefab;
    public static GameObject HeroPrefab;

    // The loaded scene's dialog, for the screen.
    public static PopupDialog Dialog;

    /// <summary>
    /// Each call registers the three builders again, but the prefabs are built only when Holder is
    /// missing, so this must run before the first LoadScene.
    /// </summary>
    public static void Register()
    {
        LayerMask.SetLayerName(WORLD, "World");
        LayerMask.SetLayerName(DEBRIS, "Debris");
        SceneManager.RegisterScene("Title", BuildTitle);
        SceneManager.RegisterScene("Tutorial", BuildTutorial);
        SceneManager.RegisterScene("Main", BuildMain);

        // EngineLoop.Reset destroys the holder too; then the prefabs are built again.
        if (Holder)
        {
            return;
        }
        // The prefabs are children of this holder, so they stay inactive and out of every scene's
        // root list.
        Holder = new GameObject("Prefabs");
        Holder.SetActive(false);
        Object.DontDestroyOnLoad(Holder);
        Transform holder = Holder.transform;

        // Projectile comes first because the gun needs it: a placeholder renderer, a rigidbody
        // without gravity, a solid 0.3 box and the ProjectileShooter.
        ProjectilePrefab = Obj("Projectile", holder);
        ProjectilePrefab.AddComponent<Renderer>();
        ProjectilePrefab.AddComponent<Rigidbody>().useGravity = false;
        Box(ProjectilePrefab, Vector3.zero, Vector3.one * 0.3f, false);
        ProjectilePrefab.AddComponent<ProjectileShooter>();

        var gun = Obj("Gun", holder).AddComponent<EnemyGun>();
        Art("Barrel", gun.transform);
        gun._projectilePrefab = ProjectilePrefab;
        // The muzzle sits 0.8 ahead of the gun along its local z, where shots start.
        gun._spawnLocation = Obj("Muzzle", gun.transform, 0f, 0f, 0.8f).transform;
        // The arm hangs down; the shoulder turns it forward and the gun along it.
        gun._shoulderRotation = -90f;
        gun._rotation = new Vector3(90f, 0f, 0f);
        gun._offset = new Vector3(0f, 0f, 0.1f);
        GunPrefab = gun.gameObject;

        // The order is fixed by the fields: BuildCrate reads SeedsPrefab, BuildHero reads
        // FlowerPrefab and BuildShooter reads GunPrefab, so each must come after the prefab it
        // reads.
        SeedsPrefab = BuildSeeds(holder, Vector3.zero);
        FlowerPrefab = BuildFlower(holder);
        CratePrefab = BuildCrate(holder, Vector3.zero);
        ShooterPrefab = BuildShooter(holder);
        HeroPrefab = BuildHero(holder);
    }

    // HELPERS

    private static GameObject Obj(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
    {
        // The parent is set with worldPositionStays false, so x, y and z are local to the parent.
        // With a null parent the object stays a scene root, which is what Screen lists.
        var gameObject = new GameObject(name);
        if (parent)
        {
            gameObject.transform.SetParent(parent, false);
        }
        gameObject.transform.localPosition = new Vector3(x, y, z);
        return gameObject;
    }

    /// <summary>
    /// The placeholder for missing art: Obj plus a uniform scale and an empty Renderer.
    /// </summary>
    private static GameObject Art(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f, float scale = 1f)
    {
        var gameObject = Obj(name, parent, x, y, z);
        gameObject.transform.localScale = Vector3.one * scale;
        gameObject.AddComponent<Renderer>();
        return gameObject;
    }

    /// <summary>
    /// Returns the Renderer itself for fields typed as Renderer; only the height can be set.
    /// </summary>
    private static Renderer Rend(string name, Transform parent, float y = 0f)
    {
        return Art(name, parent, 0f, y).GetComponent<Renderer>();
    }

    /// <summary>
    /// Each call adds another BoxCollider, so one object can carry both a solid box and a trigger
    /// box, as the seed packet does.
    /// </summary>
    private static BoxCollider Box(GameObject gameObject, Vector3 center, Vector3 size, bool trigger)
    {
        var box = gameObject.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    private static Text Label(Transform parent, string name, string text)
    {
        var label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Returns the GameObject, since the HUD fields that hold icons are GameObjects.
    /// </summary>
    private static GameObject Icon(Transform parent, string name)
    {
        Image image = Obj(name, parent).AddComponent<Image>();
        return image.gameObject;
    }

    /// <summary>
    /// The label child is always named "Label", and Screen.Click matches either the button's object
    /// name or this text. A null onClick adds no listener, as with the dialog's option buttons.
    /// </summary>
    private static Button Btn(Transform parent, string name, string label, UnityAction onClick)
    {
        var button = Obj(name, parent).AddComponent<Button>();
        Label(button.transform, "Label", label);
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    // Broken models: a few small pieces that become debris.
    private static GameObject Pieces(Transform parent)
    {
        var cracked = Obj("Cracked", parent);
        for (int i = 0; i < 4; ++i)
        {
            // The four pieces sit at the corners of a 0.5 square: i 0 and 1 take z -0.25 and i 2
            // and 3 take z 0.25, while even i takes x -0.25. For example, i 3 lands at (0.25, 0,
            // 0.25), and each piece is scaled to 0.4.
            Art("Piece", cracked.transform, i % 2 == 0 ? -0.25f : 0.25f, 0f, i < 2 ? -0.25f : 0.25f, 0.4f);
        }
        return cracked;
    }

    // PREFABS

    private static GameObject BuildSeeds(Transform parent, Vector3 position)
    {
        // The position is used only for the tutorial's loose packet; the prefab sits at zero.
        var seeds = Obj("SeedPacket", parent, position.x, position.y, position.z);
        seeds.AddComponent<Rigidbody>();
        Box(seeds, Vector3.zero, Vector3.one * 0.3f, false);
        // The 0.3 box is the packet's solid body, and the 0.8 trigger around it gives a wider
        // reach for pickup.
        Box(seeds, Vector3.zero, Vector3.one * 0.8f, true);
        seeds.AddComponent<PickupSeeds>()._pivot = Art("Pivot", seeds.transform).transform;
        return seeds;
    }

    private static GameObject BuildCrate(Transform parent, Vector3 position)
    {
        var crate = Obj("Crate", parent, position.x, position.y, position.z).AddComponent<Crate>();
        Box(crate.gameObject, Vector3.zero, Vector3.one, false);
        // _normal is the intact model and _cracked holds the four pieces; _crackedInternal is an
        // empty child of the cracked group.
        crate._normal = Art("Normal", crate.transform);
        crate._cracked = Pieces(crate.transform);
        crate._crackedInternal = Obj("Internal", crate._cracked.transform);
        crate._seedsPrefab = SeedsPrefab;
        // Each crate gets its own new PhysicMaterial for its debris.
        crate._debrisMaterial = new PhysicMaterial();
        return crate.gameObject;
    }

    private static GameObject BuildFlower(Transform parent)
    {
        var flower = Obj("Flower", parent).AddComponent<Flower>();
        Transform t = flower.transform;
        // Narrow enough that the hero, half a unit away after planting, does not touch it.
        Box(flower.gameObject, new Vector3(0f, 0.5f, 0f), new Vector3(0.5f, 1f, 0.5f), true);
        flower._base = Art("Base", t, 0f, 0f, 0f, 0.3f);
        flower._stems = new[] { Art("Stem", t, 0f, 0.25f, 0f, 0.2f), Art("Stem", t, 0f, 0.6f, 0f, 0.2f) };
        flower._leafContainer = Obj("Leaves", t, 0f, 0.4f, 0f);
        for (int i = 0; i < 4; ++i)
        {
            // Leaves rise 0.1 per index from the container and sit at the corners of a 0.4 square,
            // in the same corner pattern as Pieces.
            Art("Leaf", flower._leafContainer.transform, i % 2 == 0 ? -0.2f : 0.2f, i * 0.1f, i < 2 ? -0.2f : 0.2f, 0.2f);
        }
        flower._bulbObject = Art("Bulb", t, 0f, 0.9f, 0f, 0.3f);
        // The sparkle sits at the bulb's height of 0.9.
        flower._particleSystem = Obj("Sparkle", t, 0f, 0.9f, 0f).AddComponent<ParticleSystem>();
        return flower.gameObject;
    }

    private static GameObject BuildShooter(Transform parent)
    {
        var shooter = Obj("Shooter", parent);
        // FMachine gathers FState components from this object and its children in its Awake, so
        // any state components for this enemy have to live here or below.
        var enemy = shooter.AddComponent<EnemyShooter>();
        var mesh = shooter.AddComponent<EnemyMesh>();
        var health = shooter.AddComponent<EnemyHealth>();
        shooter.AddComponent<EnemyMotion>();
        shooter.AddComponent<FMachine>();
        shooter.AddComponent<Shooter_Move>();
        shooter.AddComponent<Shooter_Shoot>();

        // A trigger box centred one unit up and two tall, so it spans y 0 to 2 above the shooter's
        // feet.
        health._collider = Box(shooter, Vector3.up, new Vector3(1.4f, 2f, 1.4f), true);
        Transform origin = Obj("Origin", shooter.transform, 0f, 0.6f, 0f).transform;
        health._origin = origin;

        enemy.Type = Enemy.EnemyType.Shooter;
        // Six colors, so GetColor accepts indices 0 to 5 only.
        enemy._palette = new ColorPalette
        {
            _colors = new[]
            {
                Color.white, Color.black, new Color(1f, 0f, 0f), new Color(0f, 0f, 1f), new Color(0f, 1f, 0f), new Color(1f, 0.8f, 0.6f)
            }
        };
        enemy._weaponPrefab = GunPrefab;
        // The shoulders sit 0.7 above the origin, which is 1.3 above the feet, and each hand hangs
        // 0.5 below its shoulder.
        enemy._shoulderL = Obj("ShoulderL", origin, -0.4f, 0.7f, 0f).transform;
        enemy._shoulderR = Obj("ShoulderR", origin, 0.4f, 0.7f, 0f).transform;
        enemy._handL = Obj("HandL", enemy._shoulderL, 0f, -0.5f, 0f).transform;
        enemy._handR = Obj("HandR", enemy._shoulderR, 0f, -0.5f, 0f).transform;

        mesh._normalArmor = Rend("Armor", origin, 0.5f);
        mesh._crackedArmor = Pieces(origin);
        // The cracked armor and the under-armor start hidden, leaving only the normal armor
        // visible.
        mesh._crackedArmor.SetActive(false);
        mesh._crackedUnderArmor = Rend("UnderArmor", origin, 0.5f);
        mesh._crackedUnderArmor.gameObject.SetActive(false);
        mesh._outerLayer = new[] { Art("Helmet", origin, 0f, 1.1f) };
        mesh._primary = new[] { Rend("Torso", origin, 0.5f) };
        mesh._secondary = new[] { Rend("Belt", origin, 0.1f) };
        mesh._glasses = Rend("Glasses", origin, 1.1f);
        mesh._bodyParts = new[] { Rend("Head", origin, 1f), Rend("Legs", origin, -0.3f) };
        // This holds the same Renderer as _normalArmor.
        mesh._armoredOnlyRenderers = new[] { mesh._normalArmor };
        mesh._outerPants = Art("Pants", origin, 0f, -0.2f);
        return shooter;
    }

    private static GameObject BuildHero(Transform parent)
    {
        var heroObject = Obj("Hero", parent);
        Transform t = heroObject.transform;
        // Motion and Animation are set on the hero straight away, since they are fields rather
        // than looked up.
        var hero = heroObject.AddComponent<Hero>();
        hero.Motion = heroObject.AddComponent<HeroMotion>();
        hero.Animation = heroObject.AddComponent<HeroAnimation>();
        heroObject.AddComponent<FMachine>();
        heroObject.AddComponent<Hero_Hover>();
        heroObject.AddComponent<Hero_Sprint>();
        var jab = heroObject.AddComponent<Hero_Jab>();
        var cross = heroObject.AddComponent<Hero_Cross>();
        var kick = heroObject.AddComponent<Hero_KickFront>();
        heroObject.AddComponent<Hero_DashForward>();
        heroObject.AddComponent<Hero_DashBack>();
        heroObject.AddComponent<Hero_Hurt>();
        heroObject.AddComponent<Hero_Die>();
        heroObject.AddComponent<Hero_Plant>()._plantPrefab = FlowerPrefab;
        heroObject.AddComponent<Hero_Harvest>();

        Transform model = Art("Model", t).transform;
        hero.Animation._animator = model.gameObject.AddComponent<Animator>();
        Transform back = Obj("Back", model, 0f, 1.2f, -0.2f).transform;
        // The strike colliders are children of the hero root, not of the bones; each one reaches
        // its bone only through _targetBone. The hands and foot sit 0.9 ahead of the model.
        jab._heroCollider = Strike("JabCollider", t, Obj("HandL", model, -0.3f, 1f, 0.9f).transform);
        cross._heroCollider = Strike("CrossCollider", t, Obj("HandR", model, 0.3f, 1f, 0.9f).transform);
        kick._heroCollider = Strike("KickCollider", t, Obj("FootR", model, 0.2f, 0.5f, 0.9f).transform);

        var body = Obj("HealthCollider", t);
        // The solid body box is 0.4 wide and 1.5 tall from the feet up. The pickup trigger is a
        // 1.2 cube centred 0.5 up, and the awareness trigger is 6 by 2 by 6.
        Box(body, new Vector3(0f, 0.75f, 0f), new Vector3(0.4f, 1.5f, 0.4f), false);
        body.AddComponent<HeroHealthCollider>();
        var pickup = Obj("PickupCollider", t);
        Box(pickup, new Vector3(0f, 0.5f, 0f), Vector3.one * 1.2f, true);
        pickup.AddComponent<HeroPickupCollider>();
        var awareness = Obj("Awareness", t);
        Box(awareness, Vector3.up, new Vector3(6f, 2f, 6f), true);
        hero.AwarenessTrigger = awareness.AddComponent<AwarenessTrigger>();

        for (int i = 0; i < 2; ++i)
        {
            // Both wings are children of the hero root but take Back as _parent; the second one is
            // flagged as inverse so it mirrors the first.
            var wing = Art(i == 0 ? "WingL" : "WingR", t).AddComponent<Wing>();
            wing._parent = back;
            wing._angleRange = new FloatRange(-30f, 30f);
            wing._inverse = i == 1;
        }
        return heroObject;
    }

    private static HeroCollider Strike(string name, Transform hero, Transform bone)
    {
        var strike = Obj(name, hero);
        // The bones don't animate here, so the box stands for the extended limb: it reaches 1.4
        // ahead, past a target's face where the lunge stops (1 from the target point).
        Box(strike, Vector3.zero, Vector3.one, true);
        var heroCollider = strike.AddComponent<HeroCollider>();
        heroCollider._targetBone = bone;
        return heroCollider;
    }

    // SCENES

    /// <summary>
    /// The pieces every scene has: camera, App, canvas with fader and dialog, selection ring and
    /// ground. Returns the canvas, which holds the scene's UI.
    /// </summary>
    private static Transform Common(bool heroPlays)
    {
        // The camera starts at (0, 1.5, -6). Only scenes where the hero plays get the
        // CameraController, while every scene gets CameraShake, whose Awake takes over its static
        // instance.
        var camera = Obj("Main Camera", null, 0f, 1.5f, -6f);
        camera.AddComponent<Camera>();
        if (heroPlays)
        {
            camera.AddComponent<CameraController>();
        }
        camera.AddComponent<CameraShake>();
        Obj("App", null).AddComponent<App>();

        var canvas = Obj("Canvas", null);
        canvas.AddComponent<Canvas>();
        Transform ui = canvas.transform;
        var fader = Obj("Fader", ui);
        Image image = fader.AddComponent<Image>();
        // The fader starts clear. Screen skips this image in its icon list and prints its color on
        // a line of its own.
        image.color = Color.clear;
        fader.AddComponent<CanvasFader>()._image = image;

        // This static is replaced on every scene build, so Screen always reads the current scene's
        // dialog.
        Dialog = Obj("Dialog", ui).AddComponent<PopupDialog>();
        var panel = Obj("Panel", Dialog.transform);
        Dialog._panel = panel;
        Dialog._title = Label(panel.transform, "Title", "");
        Dialog._message = Label(panel.transform, "Message", "");
        Dialog._option1 = Btn(panel.transform, "Option1", "", null);
        Dialog._option1Label = Dialog._option1.GetComponentInChildren<Text>();
        Dialog._option2 = Btn(panel.transform, "Option2", "", null);
        Dialog._option2Label = Dialog._option2.GetComponentInChildren<Text>();
        // The panel stays hidden until the dialog opens, and Screen prints the dialog only while
        // it is active.
        panel.SetActive(false);

        var ring = Obj("SelectionRing", null);
        ring.AddComponent<SelectionRing>();
        Art("Ring", ring.transform, 0f, 0.05f);

        var ground = Obj("Ground", null);
        ground.layer = WORLD;
        // The box is centred at -0.5 and one unit tall, so its top is at y 0. It covers x and z
        // from -30 to 30.
        Box(ground, new Vector3(0f, -0.5f, 0f), new Vector3(60f, 1f, 60f), false);
        return ui;
    }

    private static void BuildTitle()
    {
        Transform ui = Common(false);
        // The Ready group holds the prompt and the Begin button, whose click goes to
        // title.ClickBegin.
        var title = Obj("TitleScreen", null).AddComponent<TitleScreen>();
        title._heroAnimator = Art("HeroModel", null).AddComponent<Animator>();
        title._title = Label(ui, "Title", "Glass Flowers").gameObject;
        title._uselessBits = Obj("Ready", ui);
        Label(title._uselessBits.transform, "Prompt", "Press (X) to begin");
        Btn(title._uselessBits.transform, "Begin", "Begin", title.ClickBegin);
    }

    private static void BuildTutorial()
    {
        Transform ui = Common(true);
        var tutorial = Obj("Tutorial", null).AddComponent<Tutorial>();
        tutorial._skipButton = Btn(ui, "Skip", "Skip", tutorial.ClickSkip).gameObject;
        // These are built directly as scene roots at (0, 0.5, 2.5) and (3, 0.5, 0) rather than
        // taken from the prefabs; the seed prefab is passed separately.
        tutorial._seeds = BuildSeeds(null, new Vector3(0f, 0.5f, 2.5f));
        tutorial._crate = BuildCrate(null, new Vector3(3f, 0.5f, 0f));
        tutorial._seedPrefab = SeedsPrefab;
        Play(ui);

        var dummy = Obj("PracticeDummy", null, -3f, 0.5f, 0f);
        Box(dummy, Vector3.zero, Vector3.one, false);
        var practice = dummy.AddComponent<PracticeDummy>();
        practice._normal = Art("Normal", dummy.transform);
        practice._cracked = Pieces(dummy.transform);
    }

    private static void BuildMain()
    {
        Transform ui = Common(true);
        Play(ui);

        var lives = Obj("HudLives", ui).AddComponent<HudLives>();
        lives._icons = new[] { Icon(lives.transform, "Life0"), Icon(lives.transform, "Life1"), Icon(lives.transform, "Life2") };

        var level = Obj("HudLevel", ui).AddComponent<HudLevel>();
        level._levelName = Label(level.transform, "LevelName", "");
        level._finalStage = Label(level.transform, "FinalStage", "FINAL STAGE");
        level._instructionsGamepad = Label(level.transform, "StartGamepad", "Press (X) to start");
        level._instructionsKeyboard = Label(level.transform, "StartKeyboard", "Press (Z) to start");

        var levels = Obj("LevelManager", null).AddComponent<LevelManager>();
        levels._cratePrefab = CratePrefab;
        levels._shooterPrefab = ShooterPrefab;
        levels._hudLevel = level;
        // Crate spots (x, z) per level, within radius 8 and clear of the origin.
        float[][] spots =
        {
            new[] { 4f, 3f, -4f, -3f },
            new[] { 5f, 0f, -3f, 5f, 0f, -6f },
            new[] { 6f, 4f, -6f, 4f, 5f, -5f, -4f, -6f }
        };
        // One container per row of spots, named Level1 to Level3 under the manager.
        levels._levelContainers = new GameObject[spots.Length];
        for (int i = 0; i < spots.Length; ++i)
        {
            var container = Obj("Level" + (i + 1), levels.transform);
            // The loop steps by two, taking x from j and z from j+1. For example, the second row
            // gives crate spots (5, 0), (-3, 5) and (0, -6), all at height 0.5.
            for (int j = 0; j < spots[i].Length; j += 2)
            {
                Obj("CrateSpot", container.transform, spots[i][j], 0.5f, spots[i][j + 1]).AddComponent<SpawnLocationCrate>();
            }
            levels._levelContainers[i] = container;
        }

        // EnemyManager gets the same shooter prefab as LevelManager.
        Obj("EnemyManager", null).AddComponent<EnemyManager>()._shooterPrefab = ShooterPrefab;
    }

    /// <summary>
    /// What Tutorial and Main share where the hero plays: Session, the managers and the HUDs.
    /// </summary>
    private static void Play(Transform ui)
    {
        // The session keeps the hero and seed prefabs, and later gets the game-over HUD.
        var session = Obj("Session", null).AddComponent<Session>();
        session._heroPrefab = HeroPrefab;
        session._seedPrefab = SeedsPrefab;
        Obj("FlowerManager", null).AddComponent<FlowerManager>();
        Obj("SeedManager", null).AddComponent<SeedManager>();

        var health = Obj("HudHealth", ui).AddComponent<HudHealth>();
        // Three hearts, each a container holding an empty and a full icon; the three arrays share
        // the same index.
        health._containers = new GameObject[3];
        health._empty = new GameObject[3];
        health._full = new GameObject[3];
        for (int i = 0; i < 3; ++i)
        {
            health._containers[i] = Obj("Heart" + i, health.transform);
            health._empty[i] = Icon(health._containers[i].transform, "HeartEmpty" + i);
            health._full[i] = Icon(health._containers[i].transform, "HeartFull" + i);
        }

        var seeds = Obj("HudSeeds", ui).AddComponent<HudSeeds>();
        Icon(seeds.transform, "SeedIcon");
        seeds._seedCount = Label(seeds.transform, "SeedCount", "");
        seeds._instructionsGamepad = Label(seeds.transform, "PlantGamepad", "Gamepad: (A) Plant").gameObject;
        seeds._instructionsKeyboard = Label(seeds.transform, "PlantKeyboard", "Keyboard: (X) Plant").gameObject;
        seeds._help = Label(seeds.transform, "SeedsHelp", "Break crates for seeds").gameObject;

        var score = Obj("HudScore", ui).AddComponent<HudScore>();
        score._score = Label(score.transform, "Score", "0");
        score._instructionsGamepad = Label(score.transform, "HarvestGamepad", "Gamepad: (A) Harvest").gameObject;
        score._instructionsKeyboard = Label(score.transform, "HarvestKeyboard", "Keyboard: (X) Harvest").gameObject;
        score._help = Label(score.transform, "ScoreHelp", "Plant seeds, harvest flowers").gameObject;
        // Built with a RectTransform from the start, because score._scoreAlertTransform below
        // casts the transform to RectTransform.
        var alert = new GameObject("ScoreAlert", typeof(RectTransform));
        alert.transform.SetParent(score.transform, false);
        alert.AddComponent<Text>();
        alert.AddComponent<RainbowText>();
        score._scoreAlertTransform = (RectTransform)alert.transform;

        var gameOver = Obj("HudGameOver", ui).AddComponent<HudGameOver>();
        Label(gameOver.transform, "Heading", "GAME OVER");
        gameOver._score = Label(gameOver.transform, "GameOverScore", "Score {0}\nLives {1} x {2}");
        gameOver._finalScore = Label(gameOver.transform, "FinalScore", "Final Score {0}");
        Btn(gameOver.transform, "OK", "OK", gameOver.ClickOk);
        session._hudGameOver = gameOver;
    }
}
