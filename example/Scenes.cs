/*
 * Makes the shared game data, the audio mixer and the prefabs once, then registers two builder
 * callbacks with the scene manager under indices 0 (menu) and 1 (match). When a scene loads, its
 * builder creates that scene's objects and assigns each component's fields directly. The data
 * objects in the public static fields are handed to components in both scenes, so the menu's
 * sensitivity slider and the match's player read the same `PData`. `Setup` must run before any
 * scene loads, because the builders read fields that `MakeAssets` fills. Small helpers create
 * children, UI elements, labels, sliders, triggers, clip sets and blank 1×1 sprites with the same
 * parenting every time.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The host's part of Unity: the assets, made once, and the two scenes built in code and wired as
/// the inspector would (0 the menu, 1 the match). Missing art is a blank placeholder.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One instance each, made by `MakeAssets` and given to every component that takes it.
    /// </summary>
    public static PlayerData PData;
    public static PlayerState PState;
    public static EnemyState EState;
    public static GeneralData GData;
    public static AudioMixer mixer;
    public static ShrineData PShrineData;
    public static ShrineData EShrineData;

    /// <summary>
    /// Prefabs used only while building the match scene. `groupPrefab` and `notchPrefab` go to the
    /// timeline, and `menuPrefab` goes to the HUD controller.
    /// </summary>
    static GameObject javelinPrefab;
    static RadialMenu menuPrefab;
    static GameObject notchPrefab;
    static GameObject groupPrefab;

    // Slots of the enemy's first shrines, placed around the enemy's start.
    static readonly int[] enemySites = { 20, 21, 22, 23, 24, 25 };
    /// <summary>
    /// The enemy's spawn point. Enemy rubble sites are placed on a ring of radius 4 around it.
    /// </summary>
    public static readonly Vector3 enemyStart = new Vector3(0, 1, 40);

    /// <summary>
    /// Makes the assets and registers the scene builders; the host then loads scene 0.
    /// </summary>
    public static void Setup()
    {
        // Assets come first. A builder that ran before this would copy null references into its
        // components.
        MakeAssets();
        // Only the callbacks are registered here. A scene's objects are made when the scene with
        // that index is loaded.
        UnityEngine.SceneManagement.SceneManager.RegisterScene(0, BuildMenu);
        UnityEngine.SceneManagement.SceneManager.RegisterScene(1, BuildMatch);
    }

    static void MakeAssets()
    {
        PData = ScriptableObject.CreateInstance<PlayerData>();
        PData.headBobSpeed = 1f; PData.headBobX = 0.05f; PData.headBobY = 0.05f;
        PData.spearBobSpeed = 1f; PData.spearBobX = 0.02f; PData.spearBobY = 0.02f;
        PData.HP = 100; PData.maxHealth = 100; PData.healthRegen = 0.5f;
        PData.stamina = 100; PData.maxStamina = 100; PData.staminaRegen = 10; PData.staminaResetWaitTime = 1;
        // `movementSpeedSquared` is `movementSpeed` squared (5 → 25), so the two must change
        // together.
        PData.maximumStandingSlope = 45; PData.movementSpeed = 5; PData.movementSpeedSquared = 25;
        PData.movementAcceleration = 50; PData.movementAirModifier = 0.2f; PData.movementDeacceleration = 0.1f;
        PData.jumpVelocity = 5;
        PData.javelinReloadTime = 2; PData.runVelocity = 1.6f; PData.javelinCount = 1;
        PData.throwForceGain = 150; PData.maxThrowForce = 1150; PData.minThrowForce = 1000;
        PData.thrustForceGain = 45; PData.maxThrustForce = 50; PData.minThrustForce = 5;
        PData.spearAttackRate = 0.5f; PData.maxSpearSpread = 10; PData.minSpearSpread = 0; PData.spearAccuracyGain = 10;
        PData.interactDistance = 3;
        // The min and max sensitivity also set the range of the settings slider in `BuildMenu`.
        PData.maxSensitivity = 10; PData.minSensitivity = 0.5f; PData.mouseSensitivity = 2;
        PData.stepsSpeed = 2; PData.sprintStaminaPerSecond = 20;

        PState = ScriptableObject.CreateInstance<PlayerState>();
        // The player state gets the same data object that the player's components receive.
        PState.PData = PData;
        EState = ScriptableObject.CreateInstance<EnemyState>();
        EState.maxHP = 100;
        GData = ScriptableObject.CreateInstance<GeneralData>();
        GData.timeLimitMinutes = 10;
        GData.timeStartHours = 6; GData.timeEndHours = 18;
        GData.timeFlowSpeed = 1;
        GData.shrineEventMinimumSeparationSeconds = 10;
        GData.resourceEventMinimumSeparationSeconds = 5;
        GData.combatEventMinimumSeparationSeconds = 3;

        // The mixer is created with these four parameter names.
        mixer = new AudioMixer("MasterVol", "MusicVol", "EffectsVol", "BackgroundVol");

        javelinPrefab = GameObject.CreatePrefab("Javelin");
        // The same method later builds the javelin the player holds, so the prefab and the held
        // javelin have the same colliders.
        MakeJavelin(javelinPrefab);
        MakeShrineData();
        MakeTimelinePrefabs();
    }

    static void MakeJavelin(GameObject go)
    {
        go.tag = "Weapon";
        go.AddComponent<Rigidbody>();
        // Small trigger at the tip, 0.9 forward along local z.
        SphereCollider tip = go.AddComponent<SphereCollider>();
        tip.isTrigger = true;
        tip.radius = 0.1f;
        tip.center = new Vector3(0, 0, 0.9f);
        // Larger melee trigger. It starts disabled and is handed to JavelinScript, the only place
        // that keeps a reference to it.
        SphereCollider melee = go.AddComponent<SphereCollider>();
        melee.isTrigger = true;
        melee.radius = 1.2f;
        melee.center = new Vector3(0, 0, 1f);
        melee.enabled = false;
        go.AddComponent<JavelinScript>().sphereCollider = melee;
    }

    static void MakeShrineData()
    {
        // Item order is InventoryManager.ShrineType: crystal, statue, flower, skull, mushroom.
        string[] names = { "Crystal", "Statue", "Flower", "Skull", "Mushroom" };
        // Parallel to `names`. The index `i` is also passed to ShrineItem as the ShrineType value,
        // so both arrays must keep the enum's order.
        Type[] types = { typeof(CrystalShrine), typeof(StatueShrine), typeof(FlowerShrine), typeof(SkullShrine), typeof(MushroomShrine) };
        // One effect prefab is shared by every shrine item of both sides.
        GameObject effect = GameObject.CreatePrefab("Effect");
        PShrineData = ScriptableObject.CreateInstance<ShrineData>();
        EShrineData = ScriptableObject.CreateInstance<ShrineData>();
        // Separate cloth materials for the two sides, told apart by name.
        PShrineData.clothMaterial = new Material();
        PShrineData.clothMaterial.name = "PlayerCloth";
        EShrineData.clothMaterial = new Material();
        EShrineData.clothMaterial.name = "EnemyCloth";
        PShrineData.items = new ShrineData.ShrineItem[5];
        EShrineData.items = new ShrineData.ShrineItem[5];
        for (int i = 0; i < 5; i++)
        {
            GameObject go = GameObject.CreatePrefab(names[i] + "Shrine");
            go.tag = "Shrine";
            go.AddComponent<SphereCollider>().radius = 1f;
            // AddComponent by Type returns a Component, and the cast requires every listed type to
            // derive from Shrine.
            Shrine shrine = (Shrine)go.AddComponent(types[i]);
            shrine.breakingDamage = 20;
            Child(go.transform, "Cloth").AddComponent<Renderer>();
            // Only the mushroom shrine gets a child trigger area, 5 m in radius, that knows both
            // states and its shrine.
            if (shrine is MushroomShrine)
            {
                GameObject area = Child(go.transform, "Area");
                area.tag = "Trigger";
                SphereCollider trigger = area.AddComponent<SphereCollider>();
                trigger.isTrigger = true;
                trigger.radius = 5f;
                GeneralAreaEffectScript script = area.AddComponent<GeneralAreaEffectScript>();
                script.PState = PState;
                script.EState = EState;
                script.shrine = (MushroomShrine)shrine;
            }
            // Both sides use the same shrine prefab. Each call makes a separate item with its own
            // sprites and price object.
            PShrineData.items[i] = ShrineItem(names[i], shrine, effect, i);
            EShrineData.items[i] = ShrineItem(names[i], shrine, effect, i);
        }
    }

    static ShrineData.ShrineItem ShrineItem(string name, Shrine shrine, GameObject effect, int type)
    {
        ShrineData.ShrineItem item = new ShrineData.ShrineItem();
        // The id is the lowercase name: "Crystal" → "crystal".
        item.id = name.ToLower();
        item.shrine = shrine;
        item.effect = effect;
        item.defaultSprite = Blank(name);
        item.selectedSprite = Blank(name + "Selected");
        // Each shrine costs one of its own kind, crystal and skull one stick or rope more.
        item.price = new MenuItem.Price();
        // Casting the loop index to the enum relies on the two orders matching. An index with no
        // case would leave the price all zero.
        switch ((InventoryManager.ShrineType)type)
        {
            case InventoryManager.ShrineType.CRYSTAL: item.price.crystal = 1; item.price.stick = 1; break;
            // `staute` is the Price field for statues, named as the type declares it.
            case InventoryManager.ShrineType.STATUE: item.price.staute = 1; break;
            case InventoryManager.ShrineType.FLOWER: item.price.flower = 1; break;
            case InventoryManager.ShrineType.SKULL: item.price.skull = 1; item.price.rope = 1; break;
            case InventoryManager.ShrineType.MUSHROOM: item.price.mushroom = 1; break;
        }
        return item;
    }

    static void MakeTimelinePrefabs()
    {
        // Notches and groups are UI prefabs. A group also has its own Image child, and only a
        // group shows its time text.
        notchPrefab = GameObject.CreatePrefab("Notch", typeof(RectTransform));
        notchPrefab.AddComponent<Image>();
        NotchTexts(notchPrefab, false);
        groupPrefab = GameObject.CreatePrefab("Group", typeof(RectTransform));
        UI(groupPrefab.transform, "Image").AddComponent<Image>();
        NotchTexts(groupPrefab, true);

        GameObject button = GameObject.CreatePrefab("RadialButton", typeof(RectTransform));
        RadialButton radialButton = button.AddComponent<RadialButton>();
        radialButton.image = button.AddComponent<Image>();
        GameObject menu = GameObject.CreatePrefab("RadialMenu", typeof(RectTransform));
        menuPrefab = menu.AddComponent<RadialMenu>();
        // The menu prefab creates its buttons from this radial button prefab.
        menuPrefab.buttonPrefab = radialButton;
        menuPrefab.buttonOffset = 100;
        menuPrefab.background = menu.AddComponent<Image>();
        // The centre of the radial menu is an item with id "cancel".
        menuPrefab.centerItem = new MenuItem();
        menuPrefab.centerItem.id = "cancel";
        menuPrefab.centerItem.defaultSprite = Blank("Cancel");
        menuPrefab.centerItem.selectedSprite = Blank("CancelSelected");
        // These recipe texts repeat the prices set in ShrineItem, so a price change needs its text
        // changed here too.
        menuPrefab.crystalRecipe = Recipe(menu, "CrystalRecipe", "1 crystal, 1 stick");
        menuPrefab.statueRecipe = Recipe(menu, "StatueRecipe", "1 statue");
        menuPrefab.flowerRecipe = Recipe(menu, "FlowerRecipe", "1 flower");
        menuPrefab.skullRecipe = Recipe(menu, "SkullRecipe", "1 skull, 1 rope");
        menuPrefab.mushroomRecipe = Recipe(menu, "MushroomRecipe", "1 mushroom");
    }

    static void NotchTexts(GameObject notch, bool timeShown)
    {
        // Each notch gets four labels. Time is shown only for groups, description starts hidden,
        // and detail and comment start active.
        TimelineNotch script = notch.AddComponent<TimelineNotch>();
        script.timeText = Label(notch.transform, "Time", "");
        script.timeText.gameObject.SetActive(timeShown);
        script.descriptionText = Label(notch.transform, "Description", "");
        script.descriptionText.gameObject.SetActive(false);
        script.detailText = Label(notch.transform, "Detail", "");
        script.commentText = Label(notch.transform, "Comment", "");
    }

    /// <summary>
    /// Recipes start hidden, and the menu keeps their RectTransforms.
    /// </summary>
    static RectTransform Recipe(GameObject menu, string name, string text)
    {
        Text recipe = Label(menu.transform, name, text);
        recipe.gameObject.SetActive(false);
        return recipe.rectTransform;
    }

    // Scene 0: the start menu with its slots and the settings panel.
    static void BuildMenu()
    {
        GameObject canvas = Canvas("Menu");
        StartScene start = canvas.AddComponent<StartScene>();
        // The three save-slot labels start empty.
        start.sav1 = Label(canvas.transform, "Slot1", "");
        start.sav2 = Label(canvas.transform, "Slot2", "");
        start.sav3 = Label(canvas.transform, "Slot3", "");
        canvas.AddComponent<QuitButton>();
        canvas.AddComponent<ImportSettings>().mixer = mixer;

        GameObject panel = UI(canvas.transform, "SettingsPanel");
        // The settings panel is built inactive, and its sliders are added as its children.
        panel.SetActive(false);
        GameSettings settings = panel.AddComponent<GameSettings>();
        settings.mixer = mixer;
        settings.PData = PData;
        // Volume sliders run from -80 to 20. Each listener calls its handler without the value
        // (see the Slider helper), so the handler has to read the slider itself.
        settings.masterSlider = Slider(panel.transform, "MasterVolume", -80, 20, settings.MasterChange);
        settings.musicSlider = Slider(panel.transform, "MusicVolume", -80, 20, settings.MusicChange);
        settings.FXSlider = Slider(panel.transform, "EffectsVolume", -80, 20, settings.FXChange);
        settings.bckSlider = Slider(panel.transform, "BackgroundVolume", -80, 20, settings.BckChange);
        SensitivitySlider sensitivity = panel.AddComponent<SensitivitySlider>();
        sensitivity.PData = PData;
        sensitivity.sensitivityText = Label(panel.transform, "Sensitivity", "");
        sensitivity.sensitivitySlider = Slider(panel.transform, "SensitivitySlider", PData.minSensitivity, PData.maxSensitivity, sensitivity.ChangeSensitivity);
        // The settings panel and the sensitivity component share this one slider.
        settings.sensSlider = sensitivity.sensitivitySlider;
    }

    // Scene 1: the match. ResetData and the player come before LoadGame, whose restore comes last.
    static void BuildMatch()
    {
        ResetData reset = new GameObject("ResetData").AddComponent<ResetData>();
        reset.PState = PState;
        reset.EState = EState;
        new GameObject("PlayerLookManager").AddComponent<PlayerLookManager>();

        // HUD first, as the player's crosshair lives on it.
        GameObject hud = Canvas("HUD");
        // The crosshair image is passed to both the throw component and the start message.
        RawImage crosshair = UI(hud.transform, "Crosshair").AddComponent<RawImage>();

        GameObject player = new GameObject("Player");
        player.tag = "Player";
        // The player starts at the origin, 1 up. The camera child sits 0.6 above that.
        player.transform.position = new Vector3(0, 1, 0);
        player.AddComponent<Rigidbody>();
        player.AddComponent<SphereCollider>().radius = 1f;
        GameObject mCamera = Child(player.transform, "Camera");
        mCamera.transform.localPosition = new Vector3(0, 0.6f, 0);

        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        movement.PData = PData;
        movement.PState = PState;
        // Two step clips of 0.3 s, named "step1" and "step2".
        movement.footstepsGrass = Clips("step", 2, 0.3f);
        movement.stepSource = player.AddComponent<AudioSource>();
        movement.breathSource = player.AddComponent<AudioSource>();
        movement.breathSource.clip = new AudioClip("breath", 2f);
        movement.breathSource.loop = true;
        // Breathing loops from the moment the scene is built.
        movement.breathSource.Play();
        PlayerStaminaManager stamina = player.AddComponent<PlayerStaminaManager>();
        stamina.PData = PData;
        stamina.PState = PState;
        PlayerHealthManager health = player.AddComponent<PlayerHealthManager>();
        health.PState = PState;
        health.grunts = Clips("grunt", 2, 0.5f);
        health.gruntSource = player.AddComponent<AudioSource>();

        PlayerJavelinThrow javelinThrow = player.AddComponent<PlayerJavelinThrow>();
        javelinThrow.PData = PData;
        javelinThrow.PState = PState;
        javelinThrow.playerCamera = mCamera;
        // The spear bob point hangs off the camera. The other aiming points are its children,
        // offset only along local z.
        javelinThrow.spearBobPoint = Point(mCamera.transform, "SpearBobPoint", new Vector3(0.4f, -0.35f, 0.6f));
        javelinThrow.javelinAnimatePoint = Point(javelinThrow.spearBobPoint.transform, "JavelinAnimatePoint", Vector3.zero);
        javelinThrow.spawnPoint = Point(javelinThrow.spearBobPoint.transform, "SpawnPoint", Vector3.zero);
        javelinThrow.javelinMaxPoint = Point(javelinThrow.spearBobPoint.transform, "JavelinMaxPoint", new Vector3(0, 0, -0.4f));
        javelinThrow.thrustMaxPoint = Point(javelinThrow.spearBobPoint.transform, "ThrustMaxPoint", new Vector3(0, 0, 0.8f));
        javelinThrow.prefab = javelinPrefab;
        javelinThrow.crosshair = crosshair;
        // Throwing reuses the health manager's grunt clips and audio source.
        javelinThrow.grunts = health.grunts;
        javelinThrow.gruntSource = health.gruntSource;
        javelinThrow.javelin = Child(javelinThrow.javelinAnimatePoint.transform, "Javelin");
        MakeJavelin(javelinThrow.javelin);
        // The held javelin is kinematic, so physics does not move it.
        javelinThrow.javelin.GetComponent<Rigidbody>().isKinematic = true;

        // The Charge/Thrust controller; the thrust's strike window sends the two events.
        Animator anim = player.AddComponent<Animator>();
        // Thrust's third argument names Idle. Entry into Charge and Thrust depends on the "Charge"
        // and "Thrust" parameters being true, and Charge returns to Idle when "Charge" is false.
        anim.AddState("Idle", 1f);
        anim.AddState("Charge", 0.5f);
        anim.AddState("Thrust", 0.4f, "Idle");
        anim.AddTransition("Idle", "Charge", "Charge", true);
        anim.AddTransition("Charge", "Thrust", "Thrust", true);
        anim.AddTransition("Charge", "Idle", "Charge", false);
        anim.AddEvent("Thrust", 0.3f, "StrikeEvent");
        anim.AddEvent("Thrust", 0.8f, "EndStrikeEvent");

        PlayerLook look = mCamera.AddComponent<PlayerLook>();
        look.PData = PData;
        look.PState = PState;
        // PlayerLook's non-public `playerBody` field is set to the player's transform. If that
        // field is renamed, GetField returns null and this line throws at run time.
        typeof(PlayerLook).GetField("playerBody", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(look, player.transform);
        InventoryManager inventory = mCamera.AddComponent<InventoryManager>();
        inventory.PState = PState;
        inventory.PSData = PShrineData;
        Interact interact = mCamera.AddComponent<Interact>();
        interact.PShrineData = PShrineData;
        interact.PState = PState;
        // Interact gets the same InventoryManager that sits beside it on the camera.
        interact.IManager = inventory;

        GameObject ground = new GameObject("Ground");
        // A sphere large enough to be flat where the match is played.
        ground.transform.position = new Vector3(0, -1000000, 0);
        // The centre is 1,000,000 below with an equal radius, so the top is at y = 0. At 100 m out
        // the surface has dropped only 100²/(2·1,000,000) = 0.005 m.
        ground.AddComponent<SphereCollider>().radius = 1000000f;

        // Oasis borders: four triggers, each so large that it fills all beyond 70 m on its side.
        PlayerLeavesOasis oasis = player.AddComponent<PlayerLeavesOasis>();
        oasis.PState = PState;
        // Each border's centre is 100,070 out with radius 100,000, so its near surface is 70 m
        // from the origin along its axis.
        oasis.borderNorth = Border("BorderNorth", new Vector3(0, 0, 100070));
        oasis.borderSouth = Border("BorderSouth", new Vector3(0, 0, -100070));
        oasis.borderEast = Border("BorderEast", new Vector3(100070, 0, 0));
        oasis.borderWest = Border("BorderWest", new Vector3(-100070, 0, 0));

        // Pickups in a ring at eye height, 45 degrees apart, the first straight ahead; the rubble
        // of slot 0 stands behind the start.
        Type[] pickups = { typeof(StickScript), typeof(RopeScript), typeof(CrystalScript), typeof(MushroomScript), typeof(FlowerScript), typeof(StatueScript), typeof(SkullScript) };
        // No pickup stands at 180°, where rubble slot 0 stands. At radius 2, 90° gives (2, 1.75,
        // 0).
        int[] angles = { 0, 45, 90, 135, 225, 270, 315 };
        for (int i = 0; i < pickups.Length; i++)
        {
            // StickScript → "Stick", so commands can name pickups this way.
            GameObject pickup = new GameObject(pickups[i].Name.Replace("Script", ""));
            pickup.layer = LayerMask.NameToLayer("Interactable");
            pickup.transform.position = new Vector3(2 * Mathf.Sin(angles[i] * Mathf.PI / 180), 1.75f, 2 * Mathf.Cos(angles[i] * Mathf.PI / 180));
            SphereCollider collider = pickup.AddComponent<SphereCollider>();
            collider.isTrigger = true;
            collider.radius = 0.3f;
            ((Item)pickup.AddComponent(pickups[i])).PState = PState;
        }

        GameObject shrines = new GameObject("ShrineManager");
        ShrineManager shrineManager = shrines.AddComponent<ShrineManager>();
        shrineManager.PShrineData = PShrineData;
        shrineManager.EShrineData = EShrineData;
        // The manager gets the same slot list that places the enemy's sites below.
        shrineManager.shrineIndexes = enemySites;
        // There are 26 sites. Slot 0 is behind the player, slots 20–25 circle the enemy, and the
        // rest lie on a 25 m ring around the origin.
        for (int i = 0; i < 26; i++)
        {
            GameObject site = new GameObject("Rubble" + i);
            site.layer = LayerMask.NameToLayer("Interactable");
            // IndexOf gives the site's place in enemySites (0–5), or -1. Site 22 gives 2, so it
            // sits at 120° and 4 m from enemyStart. On the big ring, i = 13 gives 180°, or (0, 1,
            // -25).
            int enemySite = Array.IndexOf(enemySites, i);
            if (i == 0)
                site.transform.position = new Vector3(0, 1, -3);
            else if (enemySite >= 0)
                site.transform.position = enemyStart + Quaternion.Euler(0, 60 * enemySite, 0) * new Vector3(0, 0, 4);
            else
                site.transform.position = Quaternion.Euler(0, 360f * i / 26, 0) * new Vector3(0, 1, 25);
            SphereCollider collider = site.AddComponent<SphereCollider>();
            collider.isTrigger = true;
            collider.radius = 1f;
            // Every site gets Idle, Build and Destroy states.
            Animator siteAnim = site.AddComponent<Animator>();
            siteAnim.AddState("Idle", 1f);
            siteAnim.AddState("Build", 3f);
            siteAnim.AddState("Destroy", 1.5f);
            Rubble rubble = site.AddComponent<Rubble>();
            // `index` equals the number in the site's name and the value that enemySites holds.
            rubble.index = i;
            rubble.EState = EState;
            rubble.PState = PState;
            rubble.GData = GData;
        }
        new GameObject("ShrineCounter").AddComponent<ShrineCounter>();

        GameObject dirLight = new GameObject("Directional Light");
        // Timer and DayNightCycle share the light object. The timer's label on the HUD starts at
        // "0:00".
        Timer timer = dirLight.AddComponent<Timer>();
        timer.GData = GData;
        timer.timerText = Label(hud.transform, "Timer", "0:00");
        DayNightCycle cycle = dirLight.AddComponent<DayNightCycle>();
        cycle.dirLight = dirLight;
        cycle.GData = GData;

        GUIController gui = hud.AddComponent<GUIController>();
        gui.PData = PData;
        gui.PState = PState;
        gui.menuPrefab = menuPrefab;
        // HP and stamina bars are Images. `Show` lists them only while their fill is below 1.
        gui.HPbar = UI(hud.transform, "HP").AddComponent<Image>();
        gui.StaminaBar = UI(hud.transform, "Stamina").AddComponent<Image>();
        gui.stickCount = Label(hud.transform, "Sticks", "0");
        gui.ropeCount = Label(hud.transform, "Ropes", "0");
        gui.crystalCount = Label(hud.transform, "Crystals", "0");
        gui.mushroomCount = Label(hud.transform, "Mushrooms", "0");
        gui.flowerCount = Label(hud.transform, "Flowers", "0");
        gui.statueCount = Label(hud.transform, "Statues", "0");
        gui.skullCount = Label(hud.transform, "Skulls", "0");
        // Shrine counts for each kind on both sides. Like the resource counts, they all start at
        // "0".
        gui.PCrystal = Label(hud.transform, "PlayerCrystalShrines", "0");
        gui.PStatue = Label(hud.transform, "PlayerStatueShrines", "0");
        gui.PFlower = Label(hud.transform, "PlayerFlowerShrines", "0");
        gui.PSkull = Label(hud.transform, "PlayerSkullShrines", "0");
        gui.PMushroom = Label(hud.transform, "PlayerMushroomShrines", "0");
        gui.ECrystal = Label(hud.transform, "EnemyCrystalShrines", "0");
        gui.EStatue = Label(hud.transform, "EnemyStatueShrines", "0");
        gui.EFlower = Label(hud.transform, "EnemyFlowerShrines", "0");
        gui.ESkull = Label(hud.transform, "EnemySkullShrines", "0");
        gui.EMushroom = Label(hud.transform, "EnemyMushroomShrines", "0");

        StartMessage message = hud.AddComponent<StartMessage>();
        message.timer = timer;
        message.startMessage = Label(hud.transform, "StartMessage", "Gather, build shrines, beat the enemy. Press F to start").rectTransform;
        message.crosshair = crosshair.rectTransform;

        GameObject enemy = new GameObject("Enemy");
        enemy.tag = "Enemy";
        enemy.transform.position = enemyStart;
        enemy.AddComponent<SphereCollider>().radius = 1f;
        EnemyHealthManager enemyHealth = enemy.AddComponent<EnemyHealthManager>();
        enemyHealth.EState = EState;
        // The enemy marker component reaches health through this manager.
        enemy.AddComponent<EnemyComponent>().EHManager = enemyHealth;
        AI ai = enemy.AddComponent<AI>();
        ai.EState = EState;
        ai.PState = PState;
        ai.player = player.transform;
        ai.PHManager = health;
        ai.speed = 3;
        ai.attackRange = 2.5f;
        ai.attackDamage = 10;
        ai.attackRate = 1.5f;

        GameObject music = new GameObject("Music");
        MusicManager musicManager = music.AddComponent<MusicManager>();
        musicManager.musicSource = music.AddComponent<AudioSource>();
        // Two 90 s clips for each music mood, named e.g. "calm1" and "calm2".
        musicManager.calmMusic = Clips("calm", 2, 90);
        musicManager.alertedMusic = Clips("alerted", 2, 90);
        musicManager.enragedMusic = Clips("enraged", 2, 90);
        musicManager.furiousMusic = Clips("furious", 2, 90);
        musicManager.enemyAI = ai;
        musicManager.musicGain = 0.5f;
        AudioSource background = music.AddComponent<AudioSource>();
        background.clip = new AudioClip("wind", 30);
        background.loop = true;
        background.Play();

        GameObject pauseCanvas = Canvas("PauseMenu");
        // Pause, game over and win canvases are built inactive.
        pauseCanvas.SetActive(false);
        GameObject endCanvas = Canvas("GameOver");
        Label(endCanvas.transform, "GameOverText", "Game over");
        endCanvas.SetActive(false);
        GameObject winCanvas = Canvas("Win");
        Label(winCanvas.transform, "WinText", "You won");
        winCanvas.SetActive(false);
        // The log canvas stays active while its timeline components are added, and is hidden
        // afterwards.
        GameObject logCanvas = Canvas("LogDisplay");

        QuitGame quit = new GameObject("QuitGame").AddComponent<QuitGame>();
        quit.PState = PState;
        quit.mainUI = hud.GetComponent<Canvas>();
        quit.pauseMenu = pauseCanvas.GetComponent<Canvas>();
        quit.endMenu = endCanvas.GetComponent<Canvas>();
        quit.winMenu = winCanvas.GetComponent<Canvas>();
        quit.logDisplay = logCanvas.GetComponent<Canvas>();
        quit.backgroundSource = background;
        quit.musicSource = musicManager.musicSource;
        quit.endClip = new AudioClip("end", 5);
        // Player death, leaving the oasis, the timer and enemy health all hand over to the same
        // QuitGame.
        health.QGame = quit;
        oasis.QGame = quit;
        timer.QGame = quit;
        enemyHealth.QGame = quit;

        PauseMenu pause = new GameObject("Pause").AddComponent<PauseMenu>();
        // Pause and QuitGame share the HUD and pause canvases.
        pause.mainUI = quit.mainUI;
        pause.pauseUI = quit.pauseMenu;
        pause.mainPanel = UI(pauseCanvas.transform, "MainPanel").GetComponent<RectTransform>();
        pause.savePanel = UI(pauseCanvas.transform, "SavePanel").GetComponent<RectTransform>();
        pause.sav1 = Label(pause.savePanel, "Slot1", "");
        pause.sav2 = Label(pause.savePanel, "Slot2", "");
        pause.sav3 = Label(pause.savePanel, "Slot3", "");
        pause.settPanel = UI(pauseCanvas.transform, "SettingsPanel").GetComponent<RectTransform>();
        pause.controlPanel = UI(pauseCanvas.transform, "ControlPanel").GetComponent<RectTransform>();
        pause.shrinePanel = UI(pauseCanvas.transform, "ShrinePanel").GetComponent<RectTransform>();
        // Only the main panel shows, as a resume leaves them.
        pause.savePanel.gameObject.SetActive(false);
        pause.settPanel.gameObject.SetActive(false);
        pause.controlPanel.gameObject.SetActive(false);
        pause.shrinePanel.gameObject.SetActive(false);
        pause.PState = PState;
        pause.EState = EState;
        pause.player = player;
        pause.mCamera = mCamera;
        pause.dirLight = dirLight;
        pause.enemy = enemy;

        TimelineManager timeline = logCanvas.AddComponent<TimelineManager>();
        timeline.notchPrefab = notchPrefab;
        timeline.groupPrefab = groupPrefab;
        timeline.detailText = Label(logCanvas.transform, "Detail", "");
        timeline.commentText = Label(logCanvas.transform, "Comment", "");
        // Both notch lists start as empty arrays, not null.
        timeline.notches = new GameObject[0];
        timeline.detailedNotches = new GameObject[0];
        EvaluatorPanelManager evaluator = logCanvas.AddComponent<EvaluatorPanelManager>();
        evaluator.timeline = timeline;
        evaluator.GData = GData;
        evaluator.snapshot = UI(logCanvas.transform, "Snapshot").AddComponent<Image>();
        quit.evalManager = evaluator;
        logCanvas.SetActive(false);

        // The logger is the one instance referenced by QuitGame and PauseMenu alike.
        Logger logger = new GameObject("Logger").AddComponent<Logger>();
        logger.PState = PState;
        logger.SManager = shrineManager;
        logger.PHManager = health;
        logger.EHManager = enemyHealth;
        logger.QGame = quit;
        logger.timer = timer;
        quit.logger = logger;
        pause.logger = logger;

        // The match gets its own ImportSettings with the same mixer as the menu.
        new GameObject("ImportSettings").AddComponent<ImportSettings>().mixer = mixer;

        LoadGame load = new GameObject("LoadGame").AddComponent<LoadGame>();
        load.PState = PState;
        load.EState = EState;
        // LoadGame gets the same player, camera, light and enemy objects as PauseMenu.
        load.player = player;
        load.mCamera = mCamera;
        load.dirLight = dirLight;
        load.enemy = enemy;
        load.logger = logger;
    }

    static GameObject Child(Transform parent, string name, params Type[] types)
    {
        // Extra component types, such as RectTransform for UI, are added when the object is
        // created.
        GameObject go = new GameObject(name, types);
        // worldPositionStays is false, so positions set afterwards are local to the parent.
        go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject Point(Transform parent, string name, Vector3 local)
    {
        GameObject go = Child(parent, name);
        go.transform.localPosition = local;
        return go;
    }

    static GameObject UI(Transform parent, string name)
    {
        return Child(parent, name, typeof(RectTransform));
    }

    static GameObject Canvas(string name)
    {
        // Canvases are root objects with no parent.
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.AddComponent<Canvas>();
        return go;
    }

    static Text Label(Transform parent, string name, string text)
    {
        Text label = UI(parent, name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Slider Slider(Transform parent, string name, float min, float max, Action changed)
    {
        Slider slider = UI(parent, name).AddComponent<Slider>();
        slider.minValue = min;
        slider.maxValue = max;
        // The listener drops the new value and calls `changed`. No starting value is set, so it is
        // whatever Slider starts with.
        slider.onValueChanged.AddListener(value => changed());
        return slider;
    }

    static Collider Border(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        // Borders are tagged "Trigger" like the mushroom area, and are triggers rather than solid
        // colliders.
        go.tag = "Trigger";
        go.transform.position = position;
        SphereCollider border = go.AddComponent<SphereCollider>();
        border.isTrigger = true;
        border.radius = 100000f;
        return border;
    }

    static AudioClip[] Clips(string name, int count, float length)
    {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++)
            clips[i] = new AudioClip(name + (i + 1), length);
        return clips;
    }

    static Sprite Blank(string name)
    {
        // A 1×1 texture, with the rect covering all of it and the pivot at its centre. Only the
        // name tells one blank sprite from another.
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }
}
