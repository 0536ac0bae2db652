// The game's three scenes and two small ones for the scripts they do not hold, built from the real
// components as Unity's scene files would hold them.
using System;
using System.Reflection;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Register adds each scene only once, however many times Load is called.
    /// </summary>
    static bool registered;

    /// <summary>
    /// Both BAG-Game and Test1 are built by Level, which differs only by the tutorial flag.
    /// </summary>
    public static void Register()
    {
        if (registered) return;
        registered = true;
        Engine.AddScene("MainMenu", MainMenu);
        Engine.AddScene("BAG-Game", () => Level(true));
        Engine.AddScene("Test1", () => Level(false));
        Engine.AddScene("Alpha", Alpha);
        Engine.AddScene("Dropdown", Dropdown);
    }

    // Sets a serialized field, private ones too, as the inspector does.
    public static void Set(object target, string field, object value)
    {
        // The walk goes up the base types because GetField with NonPublic does not return private
        // fields declared on a base class.
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null) continue;
            info.SetValue(target, value);
            return;
        }
        // A name that no type in the chain declares throws here, while the scene is built. Names
        // are case-sensitive: Login's "LoginName" differs from Logout's "loginNameField".
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>
    /// A null parent puts the object at the scene root, where its local position is also its world
    /// position.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Passing active false builds a hidden screen that a button or script shows later.
    /// </summary>
    static GameObject Ui(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        var label = Ui(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Listeners run in the order given. The StartButton, for example, calls UpdateStatsClick
    /// before it shows the level select.
    /// </summary>
    static Button Click(string name, Transform parent, params UnityAction[] calls)
    {
        var button = Ui(name, parent).AddComponent<Button>();
        foreach (var call in calls) button.onClick.AddListener(call);
        return button;
    }

    /// <summary>
    /// Size is applied only to a BoxCollider. Capsules are passed Vector3.zero and keep their own
    /// size unless a caller sets the radius afterwards.
    /// </summary>
    static T Shape<T>(GameObject go, Vector3 size, bool trigger = false) where T : Collider
    {
        var collider = go.AddComponent<T>();
        if (collider is BoxCollider box) box.size = size;
        collider.isTrigger = trigger;
        return collider;
    }

    static void MainMenu()
    {
        // RestAPI sits on its own root object, apart from the canvas that carries all the menu
        // scripts.
        new GameObject("RestAPI").AddComponent<RestAPI>();
        var canvas = Ui("Canvas", null).transform;
        var login = canvas.gameObject.AddComponent<Login>();
        var regis = canvas.gameObject.AddComponent<Regis>();
        var logout = canvas.gameObject.AddComponent<Logout>();
        var scores = canvas.gameObject.AddComponent<ScoreManager>();
        var difficulty = canvas.gameObject.AddComponent<Difficulty>();
        var levels = canvas.gameObject.AddComponent<LevelManager>();
        var updateScore = canvas.gameObject.AddComponent<UpdateScore>();
        var updateStats = canvas.gameObject.AddComponent<UpdateStats>();
        var quit = canvas.gameObject.AddComponent<Quit>();

        var loginPanel = Ui("LoginPanel", canvas);
        var loginName = Ui("LoginName", loginPanel.transform).AddComponent<TMP_InputField>();
        var loginPass = Ui("LoginPass", loginPanel.transform).AddComponent<TMP_InputField>();
        Click("LoginButton", loginPanel.transform, login.LoginClick);
        var regisName = Ui("RegisName", loginPanel.transform).AddComponent<TMP_InputField>();
        var regisPass = Ui("RegisPass", loginPanel.transform).AddComponent<TMP_InputField>();
        Click("RegisterButton", loginPanel.transform, regis.RegisClick);

        var titlePanel = Ui("TitlePanel", canvas);
        var levelSelect = Ui("LevelSelect", canvas, false);
        var title = titlePanel.transform;
        Click("LogoutButton", title, logout.LogoutClick);
        Click("StartButton", title, updateStats.UpdateStatsClick, () => levelSelect.SetActive(true));
        Click("ScoresButton", title, scores.LoadScore);
        Click("UpdateScoreButton", title, updateScore.UpdateScoreClick);
        Click("QuitButton", title, quit.QuitGame);
        Set(scores, "highScore1Text", Text("HighScore1Text", title));
        Set(scores, "highScore2Text", Text("HighScore2Text", title));
        Set(scores, "highScore3Text", Text("HighScore3Text", title));
        var board = Ui("LeaderBoard", title).AddComponent<LeaderBoard>();
        Set(board, "container", Ui("Entries", board.transform).transform);
        // The score row is built at the scene root with four text children named after its
        // columns. It is then handed to Engine.Prefab, and the transform Prefab returns becomes
        // the leaderboard's scoreEntry.
        var entry = Ui("ScoreEntry", null);
        entry.tag = "ScoreEntry";
        foreach (var column in new[] { "Placement", "Name", "Score1", "Score2" }) Text(column, entry.transform);
        Set(board, "scoreEntry", Engine.Prefab(entry).transform);

        // The map index is set before the load starts. Index 1 goes with BAG-Game and 2 with
        // Test1, matching Maps.Tutorial and Maps.Level1.
        Click("TutorialButton", levelSelect.transform, () => scores.SetMapIndex(1), () => levels.LoadLevel("BAG-Game"));
        Click("Level1Button", levelSelect.transform, () => scores.SetMapIndex(2), () => levels.LoadLevel("Test1"));
        Click("DifficultyButton", levelSelect.transform, difficulty.SetDifficulty);
        Set(difficulty, "difficultyText", Text("DifficultyText", levelSelect.transform));

        Settings(Ui("OptionsPanel", canvas));
        var popUpPanel = Ui("PopUpPanel", canvas, false);
        var popUpText = Text("PopUpText", popUpPanel.transform);
        var loader = Ui("LoaderCanvas", canvas, false);
        Set(levels, "loaderCanvas", loader);
        Set(levels, "levelSelect", levelSelect);
        Set(levels, "loadBar", Ui("LoadBar", loader.transform).AddComponent<Slider>());

        // The names match Login's fields exactly, capitals included. Login and Regis share one
        // pop-up text, one pop-up panel and the title panel.
        foreach (var (field, value) in new (string, object)[] { ("LoginName", loginName), ("LoginPass", loginPass),
            ("PopUpText", popUpText), ("PopUpPanel", popUpPanel), ("LoginPanel", loginPanel), ("TitlePanel", titlePanel) })
        {
            Set(login, field, value);
        }
        // Login_RegisPanel exists only to be handed to Regis, as a child of the login panel.
        foreach (var (field, value) in new (string, object)[] { ("RegisName", regisName), ("RegisPass", regisPass),
            ("PopUpText", popUpText), ("PopUpPanel", popUpPanel), ("Login_RegisPanel", Ui("Login_RegisPanel", loginPanel.transform)),
            ("TitlePanel", titlePanel) })
        {
            Set(regis, field, value);
        }
        Set(logout, "LoginPanel", loginPanel);
        Set(logout, "TitlePanel", titlePanel);
        // Logout gets the same input fields that Login reads.
        Set(logout, "loginNameField", loginName);
        Set(logout, "loginPassField", loginPass);
    }

    // The look sensitivity controls, in the main menu's options and the pause menu's.
    static void Settings(GameObject panel)
    {
        var settings = panel.AddComponent<SettingsManagger>();
        var slider = Ui("SensSlider", panel.transform).AddComponent<Slider>();
        var input = Ui("SensInput", panel.transform).AddComponent<TMP_InputField>();
        // The listeners drop the event's argument. The settings methods take none, so any control
        // state they use must come from the fields set below.
        slider.onValueChanged.AddListener(value => settings.ChangeInputValue());
        input.onValueChanged.AddListener(text => settings.ReadStringInputSens());
        input.onEndEdit.AddListener(text => settings.ChangeSliderValue());
        Click("ApplyButton", panel.transform, settings.ApplyOptionChanges);
        Click("SaveButton", panel.transform, settings.SaveSettings);
        var popUp = Ui("PopUpWindow", panel.transform);
        Set(settings, "sensSlider", slider);
        Set(settings, "sensInput", input);
        Set(settings, "popUpWindow", popUp);
        Set(settings, "popUpWindowText", Text("PopUpWindowText", popUp.transform));
    }

    static void Level(bool tutorial)
    {
        // The controls are created and enabled here, and their actions feed the
        // InputActionReferences given to PickUp and UiHandler below.
        new GameObject("InputManager").AddComponent<InputMgr>();
        var controls = new PlayerControls();
        controls.Enable();

        // Layers follow one scheme: the floor is 8 (the isGround and groundLayer masks, 1 << 8),
        // the wall is 7 (the obstacle masks, 1 << 7), boxes are 11 and the player collider is 3
        // (the enemies' target mask).
        var floor = Make("Floor", null, 0, -0.5f, 0);
        floor.layer = 8;
        Shape<BoxCollider>(floor, new Vector3(40, 1, 40));
        // The wall's box is 3 high at y 1.5, so it spans from the floor top at 0 up to 3, at z 8.
        var wall = Make("Wall", null, 0, 1.5f, 8);
        wall.layer = 7;
        Shape<BoxCollider>(wall, new Vector3(6, 3, 0.5f));
        for (int i = 0; i < 4; i++)
        {
            // The tables sit at x = -6 + 4i, which gives -6, -2, 2 and 6, in a row at z 4.
            var table = Make($"Table {i + 1}", null, -6 + 4 * i, 0.5f, 4);
            table.tag = "Table";
            table.AddComponent<Renderer>();
            Shape<BoxCollider>(table, new Vector3(1.5f, 1, 1.5f));
        }
        for (int i = 0; i < 4; i++)
        {
            // The sections sit at x = -9 + 6i, which gives -9, -3, 3 and 9, at z -6. They are
            // triggers with ObjectiveCollison, so they detect a box without blocking it.
            var section = Make($"Section {i + 1}", null, -9 + 6 * i, 1, -6);
            section.tag = "Section";
            section.AddComponent<Renderer>();
            Shape<BoxCollider>(section, new Vector3(3, 2, 3), true);
            section.AddComponent<ObjectiveCollison>();
        }
        var extract = Make("ExtractPoint", null, 0, 1, -14);
        extract.tag = "ExtractPoint";
        extract.AddComponent<Renderer>();
        Shape<BoxCollider>(extract, new Vector3(3, 2, 3), true);
        extract.AddComponent<ExtractTrigger>();
        // Two spawn points, tagged SpawnLoc, mark the far corners at (-15, 15) and (15, 15).
        Make("SpawnLoc 1", null, -15, 0, 15).tag = "SpawnLoc";
        Make("SpawnLoc 2", null, 15, 0, 15).tag = "SpawnLoc";
        var crawl = Make("CrawlZone", null, -15, 1, 0);
        Shape<BoxCollider>(crawl, new Vector3(3, 2, 3), true);
        crawl.AddComponent<Crawl>();
        var stand = Make("StandZone", null, -15, 1, -4);
        Shape<BoxCollider>(stand, new Vector3(3, 2, 3), true);
        stand.AddComponent<Stand>();
        var conveyor = Make("Conveyor", null, 15, 0.5f, 0);
        Shape<BoxCollider>(conveyor, new Vector3(2, 1, 8), true);
        var belt = conveyor.AddComponent<ConveyorScript>();
        Set(belt, "speed", 2);
        // ConveyorType is a private nested enum, so it is found by reflection and parsed from the
        // name "Regular".
        Set(belt, "type", Enum.Parse(belt.GetType().GetNestedType("ConveyorType", BindingFlags.NonPublic), "Regular"));
        // Only the tutorial scene gets the TutorialExtract trigger, between the sections and the
        // extract point.
        if (tutorial)
        {
            var setter = Make("TutorialExtract", null, 0, 1, -10);
            Shape<BoxCollider>(setter, new Vector3(3, 2, 3), true);
            setter.AddComponent<TutorialExtractSetter>();
        }

        // The player.
        var player = Make("Player", null, 0, 1, 0);
        player.tag = "Player";
        // The Rigidbody is on the root, but the collider and PlayerLogic sit on the child
        // PlayerCollider, which has the tag and layer 3 that the enemy sensors look for.
        player.AddComponent<Rigidbody>();
        var body = Make("PlayerCollider", player.transform);
        body.tag = "PlayerCollider";
        body.layer = 3;
        Shape<CapsuleCollider>(body, Vector3.zero);
        var logic = body.AddComponent<PlayerLogic>();
        // The floor's top is at y 0. With the root at y 1, GroundCheck at -1 lies on that surface,
        // and groundDis 0.3 is measured from there.
        var groundCheck = Make("GroundCheck", player.transform, 0, -1, 0);
        var orientation = Make("Orientation", player.transform);
        Make("CenterOfMass", player.transform).tag = "CenterOfMass";
        // Root y 1 plus 0.6 puts the eyes at 1.6, the height where the main and virtual cameras
        // start.
        var eyes = Make("PlayerEyeLevel", player.transform, 0, 0.6f, 0);
        eyes.tag = "PlayerEyeLevel";
        var move = player.AddComponent<CharacterCon>();
        var pickUp = player.AddComponent<PickUp>();
        var summon = player.AddComponent<BoxSummon>();
        logic.movement = move;
        // PlayerLogic gets the player root GameObject, not its Rigidbody component.
        logic.playerRb = player;
        Set(belt, "player", player.transform);

        var camera = Make("Main Camera", null, 0, 1.6f, 0);
        camera.tag = "MainCamera";
        var cam = camera.AddComponent<Camera>();
        var pointer = camera.AddComponent<DeliverLocPointer>();
        // BoxHold is a child of the camera, so the held-box point follows the view: 0.4 below it
        // and 1.2 ahead.
        var hold = Make("BoxHold", camera.transform, 0, -0.4f, 1.2f);
        var holdAnimator = hold.AddComponent<Animator>();
        var boxUiCam = Make("BoxUiCam", camera.transform);
        boxUiCam.SetActive(false);
        var vcam = Make("PlayerCam", null, 0, 1.6f, 0).AddComponent<CinemachineVirtualCamera>();
        vcam.Follow = eyes.transform;
        // The POV extension gets the real camera, the orientation and the body, since the virtual
        // camera only follows the eye point.
        var pov = vcam.gameObject.AddComponent<CinemachinePovEx>();
        Set(pov, "cam", cam);
        Set(pov, "orientation", orientation.transform);
        Set(pov, "playerBody", player.transform);

        Set(move, "orientation", orientation.transform);
        Set(move, "walkSpeed", 4f);
        Set(move, "jumpHeight", 5f);
        Set(move, "airMultiplier", 0.4f);
        Set(move, "groundDrag", 5f);
        move.groundCheck = groundCheck.transform;
        Set(move, "groundDis", 0.3f);
        // The cast to LayerMask is needed because the field is set by reflection. 1 << 8 is the
        // floor layer.
        Set(move, "isGround", (LayerMask)(1 << 8));
        Set(move, "boxHoldAnimator", holdAnimator);
        pickUp.boxHold = hold.transform;
        pickUp.playerEyes = eyes.transform;
        pickUp.playerOrientation = orientation.transform;
        pickUp.pickUpRange = 3;
        // 1 << 11 matches the box layer set in Box, and 1 << 7 on the next line matches the wall.
        pickUp.isBox = 1 << 11;
        pickUp.isObsticle = 1 << 7;
        pickUp.boxUiCam = boxUiCam;
        // Each reference wraps an action from the controls enabled above: Interact is E, Drop is Q
        // and Throw is the left mouse button.
        Set(pickUp, "pickUp", InputActionReference.Create(controls.OnGround.Interact));
        Set(pickUp, "drop", InputActionReference.Create(controls.OnGround.Drop));
        Set(pickUp, "itemThrow", InputActionReference.Create(controls.OnGround.Throw));
        Set(pickUp, "boxHoldAnimator", holdAnimator);

        // Boxes and enemies.
        var boxPrefab = Engine.Prefab(Box("box", Vector3.zero));
        // The second box sits on Table 2 at x -2. The table top is at 0.5 + 0.5 = 1, and half the
        // box's 0.6 size lifts its centre to 1.3.
        Box("box", new Vector3(-2, 1.3f, 4));
        summon.player = player.transform;
        summon.box = boxPrefab;
        // Each entry is a prefab returned by Enemy, and the array becomes the spawner's
        // enemyPrefs.
        var enemies = new[] { Enemy("Zombie", "zombie"), Enemy("FastZombie", "fastZombie"), Enemy("CrawlerZombie", "crawlerZombie") };

        // The HUD and the screens.
        var canvas = Ui("Canvas", null).transform;
        var scoreText = Text("ScoreText", canvas, "Score: 0");
        var currencyText = Text("CurrencyText", canvas, "0$");
        var objectiveNum = Text("ObjectiveNumText", canvas, "0/5");
        var objectiveText = Text("ObjectiveText", canvas, "Objective: deliver the box to its section.");
        var deliveryText = Text("DeliveryText", canvas, "Deliver the boxes!").gameObject;
        var timerText = Text("TimerText", canvas);
        // Both objects start hidden and are handed to BoxSpawner below as deliveryText and
        // timerText.
        deliveryText.SetActive(false);
        timerText.gameObject.SetActive(false);
        var healthBar = Ui("HealthBar", canvas).AddComponent<Image>();
        var health = healthBar.gameObject.AddComponent<HealthDisplay>();
        // HealthDisplay is given the player's PlayerLogic as its source of health.
        Set(health, "health", logic);
        Set(health, "hpProgressBar", healthBar);
        Set(health, "healthText", Text("HealthText", canvas));
        Set(pointer, "pointerImage", Pointer("DeliveryPointer", canvas));
        Set(pointer, "pointerText", Text("DeliveryPointerText", canvas, "Deliver here"));
        Set(pointer, "extractImage", Pointer("ExtractPointer", canvas));
        Set(pointer, "extractText", Text("ExtractPointerText", canvas, "Extract"));

        // All level managers share the one GameManager object. Difficulty is added with no fields
        // set.
        var manager = new GameObject("GameManager");
        var game = manager.AddComponent<GameManager>();
        var levels = manager.AddComponent<LevelManager>();
        var scores = manager.AddComponent<ScoreManager>();
        var timer = manager.AddComponent<TimerManager>();
        manager.AddComponent<Difficulty>();
        var boxes = manager.AddComponent<BoxSpawner>();
        var spawner = manager.AddComponent<EnemySpawner>();
        var shop = manager.AddComponent<ShopManager>();
        var ui = manager.AddComponent<UiHandler>();

        var win = Ui("WinScreen", canvas, false);
        var finalScore = Text("FinalScoreText", win.transform);
        var finalEarnings = Text("FinalEarningsText", win.transform);
        // The win and lose screens both offer retry and back-to-menu through the level's
        // LevelManager.
        Click("RetryButton", win.transform, levels.RetryLevel);
        Click("WinMenuButton", win.transform, levels.BackToMenu);
        var lose = Ui("LoseScreen", canvas, false);
        Text("LoseText", lose.transform, "You died!");
        Click("LoseRetryButton", lose.transform, levels.RetryLevel);
        Click("LoseMenuButton", lose.transform, levels.BackToMenu);
        var pause = Ui("PauseMenu", canvas, false);
        var options = Ui("OptionsMenu", canvas, false);
        Click("ResumeButton", pause.transform, ui.CloseMenu);
        // The options menu is opened directly by this listener, while resume goes through
        // UiHandler.
        Click("OptionsButton", pause.transform, () => options.SetActive(true));
        Click("PauseMenuButton", pause.transform, levels.BackToMenu);
        Settings(options);
        var shopPanel = Ui("ShopPanel", canvas, false);
        var shopMoney = Text("ShopMoneyText", shopPanel.transform);
        // The three shop rows raise Speed by 1, Strength by 50 and Health by 25. Each then calls
        // the upgraded component's UpdateStats.
        Upgrade("Speed", UpgradeTypes.Speed, 1, shopPanel.transform, shopMoney, move.UpdateStats);
        Upgrade("Strength", UpgradeTypes.Strength, 50, shopPanel.transform, shopMoney, pickUp.UpdateStats);
        Upgrade("Health", UpgradeTypes.Health, 25, shopPanel.transform, shopMoney, logic.UpdateStats);
        Click("ExitShopButton", shopPanel.transform, shop.ExitShop);
        var loader = Ui("LoaderCanvas", canvas, false);

        game.levelMgr = levels;
        game.winScreen = win;
        game.loseScreen = lose;
        Set(game, "finalScoreText", finalScore);
        Set(game, "finalEarningsText", finalEarnings);
        // Tutorial maps to 1 and Level1 to 2, the same indexes the menu passes to SetMapIndex.
        Set(game, "map", tutorial ? Maps.Tutorial : Maps.Level1);
        Set(levels, "loaderCanvas", loader);
        Set(levels, "loadBar", Ui("LoadBar", loader.transform).AddComponent<Slider>());
        scores.currentScore = scoreText;
        scores.currentCurrency = currencyText;
        scores.currentObjectiveNum = objectiveNum;
        Set(timer, "timeText", timerText);
        Set(boxes, "objectiveText", objectiveText);
        Set(boxes, "boxSpawnInterval", 5f);
        boxes.boxPrefab = boxPrefab;
        Set(boxes, "deliveryText", deliveryText);
        Set(boxes, "timerText", timerText.gameObject);
        // A delivery lasts between 60 and 90, as a minimum and maximum length.
        Set(boxes, "minDeliveryLength", 60f);
        Set(boxes, "maxDeliveryLength", 90f);
        // Cooldown is created with new and filled by Set like the components, then given to
        // BoxSpawner as deliveryCooldown.
        var cooldown = new Cooldown();
        Set(cooldown, "cooldown", 10f);
        Set(boxes, "deliveryCooldown", cooldown);
        Set(spawner, "enemyPrefs", enemies);
        // The spawner uses the same floor mask, 1 << 8, as the player's ground check.
        Set(spawner, "groundLayer", (LayerMask)(1 << 8));
        Set(spawner, "enemySpawnInterval", 5f);
        Set(spawner, "waveDelay", 45f);
        // Each random group has between 2 and 5 enemies, as a minimum and maximum count.
        Set(spawner, "minRndEnemyCount", 2);
        Set(spawner, "maxRndEnemyCount", 5);
        Set(shop, "shopPanel", shopPanel);
        ui.PauseMenu = pause;
        ui.OptionsMenu = options;
        ui.pickUp = pickUp;
        // menuToggle is PauseGame, bound to Escape.
        Set(ui, "menuToggle", InputActionReference.Create(controls.OnGround.PauseGame));
    }

    // The first-person rig with stamina, which the levels do not use.
    static void Alpha()
    {
        var ground = Make("Ground", null, 0, -0.5f, 0);
        ground.layer = 8;
        Shape<BoxCollider>(ground, new Vector3(40, 1, 40));
        var player = Make("Player", null, 0, 1, 0);
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        // Unlike Level, the collider and PlayerLogic sit on the player root itself.
        Shape<CapsuleCollider>(player, Vector3.zero);
        player.AddComponent<StaminaController>();
        var alpha = player.AddComponent<CharacterControllerALPHA>();
        alpha.pLogic = player.AddComponent<PlayerLogic>();
        alpha.groundCheck = Make("GroundCheck", player.transform, 0, -1, 0).transform;
        alpha.groundDistance = 0.3f;
        // 1 << 8 matches the ground's layer 8.
        alpha.isGround = 1 << 8;
        alpha.orientation = Make("Orientation", player.transform).transform;
        alpha.movementSpeed = 4;
        alpha.sprintSpeed = 8;
        alpha.groundDrag = 5;
        alpha.jumpForce = 5;
        alpha.jumpCooldown = 0.25f;
        alpha.airMultyplier = 0.4f;
        var eyes = Make("CameraPos", player.transform, 0, 0.6f, 0);

        var camera = Make("Main Camera", null, 0, 1.6f, 0);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var look = camera.AddComponent<MouseLook>();
        look.playerBody = player.transform;
        look.orientation = alpha.orientation;
        look.boxHold = Make("BoxHold", camera.transform, 0, -0.4f, 1.2f).transform;
        // PlayerLogic is linked to MouseLook here, while in Level it is linked to CharacterCon.
        alpha.pLogic.look = look;
        // CamPos is pointed at CameraPos, 0.6 above the player root.
        camera.AddComponent<CamPos>().cameraPosition = eyes.transform;
        // The options panel is built at the scene root, not under a canvas.
        Settings(Ui("OptionsPanel", null));
    }

    static void Dropdown()
    {
        var canvas = Ui("Canvas", null).transform;
        var sample = canvas.gameObject.AddComponent<DropdownSample>();
        Set(sample, "text", Text("SelectionText", canvas));
        Set(sample, "dropdownWithoutPlaceholder", Ui("Plain", canvas).AddComponent<TMP_Dropdown>());
        var placeholder = Ui("Placeholder", canvas).AddComponent<TMP_Dropdown>();
        // The placeholder dropdown starts at -1, not at the first option's 0.
        placeholder.value = -1;
        Set(sample, "dropdownWithPlaceholder", placeholder);
        Click("ShowButton", canvas, sample.OnButtonClick);
    }

    static Image Pointer(string name, Transform parent)
    {
        // Both pointer images are 64 by 64 in their RectTransform's size.
        var image = Ui(name, parent).AddComponent<Image>();
        ((RectTransform)image.transform).sizeDelta = new Vector2(64, 64);
        return image;
    }

    static GameObject Box(string name, Vector3 position)
    {
        var box = Make(name, null, position.x, position.y, position.z);
        box.tag = "Box";
        // Layer 11 is the one PickUp's isBox mask selects.
        box.layer = 11;
        Shape<BoxCollider>(box, new Vector3(0.6f, 0.6f, 0.6f));
        var body = box.AddComponent<Rigidbody>();
        box.AddComponent<Renderer>();
        // BoxProperties gets the box's own Rigidbody through its boxRb field.
        Set(box.AddComponent<BoxProperties>(), "boxRb", body);
        box.AddComponent<BoxBounce>();
        return box;
    }

    static GameObject Enemy(string name, string model)
    {
        var root = Make(name, null);
        root.tag = "Enemy";
        root.AddComponent<NavMeshAgent>();
        // The root's Rigidbody is kinematic, so physics forces do not move it and the NavMeshAgent
        // steers.
        root.AddComponent<Rigidbody>().isKinematic = true;
        var sensor = root.AddComponent<AiSensor>();
        sensor.visionRadius = 12;
        sensor.visionAngle = 130;
        sensor.attackRadius = 1.8f;
        sensor.attackAngle = 90;
        // The target mask 1 << 3 is the PlayerCollider's layer, and the obstacle mask 1 << 7 is
        // the wall.
        sensor.targetMask = 1 << 3;
        sensor.obsticleMask = 1 << 7;
        var agent = root.AddComponent<AiAgent>();
        agent.initialState = AiStateId.Idle;
        var health = root.AddComponent<AiHealth>();
        health.maxHealth = 40;
        Set(health, "agent", agent);
        var animated = Make(model, root.transform);
        animated.AddComponent<Animator>();
        animated.AddComponent<Renderer>();
        // The hurtable Body is tagged Enemy like the root. It is a capsule of radius 0.75, one
        // unit up inside the model.
        var body = Make("Body", animated.transform, 0, 1, 0);
        body.tag = "Enemy";
        Shape<CapsuleCollider>(body, Vector3.zero).radius = 0.75f;
        var hits = body.AddComponent<HitColDetection>();
        hits.agent = agent;
        hits.health = health;
        // The attack hitbox is a trigger 1.15 ahead of the model. The agent reaches it through
        // collisonHits.
        var hitbox = Make("AttackHitbox", animated.transform, 0, 1, 1.15f);
        Shape<BoxCollider>(hitbox, new Vector3(1, 2, 1.3f), true);
        var attack = hitbox.AddComponent<ColDetection>();
        attack.agent = agent;
        agent.collisonHits = attack;
        // The enemy is built in the scene, and the object Engine.Prefab returns is what goes into
        // the spawner's list.
        return Engine.Prefab(root);
    }

    static void Upgrade(string stat, UpgradeTypes type, float increase, Transform shop, TextMeshProUGUI money, UnityAction apply)
    {
        var entry = Ui(stat + "Upgrade", shop).AddComponent<BuyUpgrade>();
        Set(entry, "upgradeType", type);
        // Every upgrade costs 200, and the displayed cost and level texts are children of the
        // entry.
        Set(entry, "upgradeCost", 200);
        Set(entry, "upgradeStatIncrease", increase);
        Set(entry, "displayShopMoney", money);
        Set(entry, "displayedCost", Text(stat + "CostText", entry.transform));
        Set(entry, "displayCurrentLevel", Text(stat + "LevelText", entry.transform));
        // The button is placed on the shop panel, not on the entry. A click calls
        // PurchaseUpgrade(50) first and then the stat's apply method.
        Set(entry, "upgradeBtn", Click(stat + "Button", shop, () => entry.PurchaseUpgrade(50), apply));
    }
}
