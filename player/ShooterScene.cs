using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The tank shooter's scene content ("Mini Game Episode 5"), as the editor would hold it: the game
// state manager (GSM) with the state machine and its seven states, the timer, the particle and
// audio players and the touch input; the tank that drives between two waypoints with its three weak
// spots (colliders on the layer that a touch's ray tests), the turret (Agent) with its four guns,
// its weapon and projectile pool; and the HUD under the NGUI root. The numbers the game reads are in
// src/Resources/ShooterGameConstants.json. Art is blank.
//
// The scene, seen from the turret at the origin (the main camera's place): the tank stands 20 units
// ahead, its weak spots side by side, low enough that the projectile's lob formula
// (Projectile.Blast) lands on the spot that was touched.
public static class ShooterScene
{
    // The layer of the weak spots; ShooterGameProperState's touchTargetLayer holds only this one.
    public const int TargetLayer = 8;

    private static readonly string[] WeakSpotNames = { "WeakSpot1 - Knob", "WeakSpot2 - Fist", "WeakSpot3 - Tracks" };
    private static readonly WeakSpot.PartType[] WeakSpotTypes = { WeakSpot.PartType.Knob, WeakSpot.PartType.Fist, WeakSpot.PartType.Tracks };

    // Fills the game's root (inactive, carrying ShooterGameplayManager) and puts the HUD under uiRoot.
    public static void SetUp(GameObject game, GameObject uiRoot)
    {
        ShooterGameplayManager manager = game.GetComponent<ShooterGameplayManager>();

        // GSM wakes first: the other parts reach it in their Awake.
        GameObject gsmObject = Part(game, "GSM", typeof(GSM));
        GameObject fsmObject = Part(gsmObject, "StateMachine", typeof(ShooterGameFSM));
        ShooterGameFSM fsm = fsmObject.GetComponent<ShooterGameFSM>();
        fsm.stateObjects = new[]
        {
            State(fsmObject, ShooterGameFSM.GameStates.Initialize, typeof(ShooterInitState)),
            State(fsmObject, ShooterGameFSM.GameStates.Start, typeof(ShooterStartState)),
            State(fsmObject, ShooterGameFSM.GameStates.GameProper, typeof(ShooterGameProperState)),
            State(fsmObject, ShooterGameFSM.GameStates.Pause, typeof(ShooterPauseState)),
            State(fsmObject, ShooterGameFSM.GameStates.End, typeof(ShooterEndState)),
            State(fsmObject, ShooterGameFSM.GameStates.Unpause, typeof(ShooterUnpauseState)),
            State(fsmObject, ShooterGameFSM.GameStates.CountDown, typeof(ShooterCountDownState)),
        };
        Set(fsmObject.GetComponent<ShooterGameProperState>(), "touchTargetLayer", (LayerMask)(1 << TargetLayer));

        GameObject particles = Part(gsmObject, "Particles", typeof(ParticleFXManager));
        Set(particles.GetComponent<ParticleFXManager>(), "prefabList",
            Entries(typeof(ParticleFXManager), "ParticleObject", Effect("Explosion1"), Effect("ProjectileHit1")));
        Part(gsmObject, "InputManager", typeof(InputManager));

        GSM gsm = gsmObject.GetComponent<GSM>();
        Set(gsm, "shooterFSM", fsm);
        Set(gsm, "gameplayManager", manager);
        Set(gsm, "timer", Part(gsmObject, "Timer", typeof(MonoCountdownTimer)).GetComponent<MonoCountdownTimer>());
        Set(gsm, "particleManager", particles.GetComponent<ParticleFXManager>());
        Set(gsm, "bgmPlayer", Part(gsmObject, "BGM", typeof(AudioPlayer)).GetComponent<AudioPlayer>());
        Set(gsm, "sfxPlayer", Part(gsmObject, "SFX", typeof(AudioPlayer)).GetComponent<AudioPlayer>());
        Set(gsm, "ui", Hud(uiRoot, manager));

        GameObject tank = Tank(game);
        GameObject agent = Turret(game);

        Set(manager, "stateMachine", fsm);
        manager.gameAnimators = new[] { tank.GetComponent<Animator>(), agent.GetComponent<Animator>() };
        manager.EnemyGameObject = tank;
        manager.SpyclopsShotController = Part(game, "SpyclopsShotController", typeof(SpyclopsShotController)).GetComponent<SpyclopsShotController>();
    }

    // The developer harness that the debug build's scene holds too: the frame rate, the developer
    // text (both drawn with IMGUI), the version object that DebugManager finds by name, and the keys
    // and touches of DebugKeyboardInputHandler. The scene has its own star rating, so none is made.
    public static void SetUpDebug(GameObject game)
    {
        Part(game, "DebugVersion");
        GameObject debug = Part(game, "DebugManager", typeof(DebugManager), typeof(DebugKeyboardInputHandler));
        debug.GetComponent<DebugManager>().createStarRatingsObject = false;
        Part(debug, "FrameRateView", typeof(FrameRateView));
        GameObject text = Part(debug, "DebugInstructionText", typeof(SimpleOnGUIText), typeof(DebugInstructionText));
        SimpleOnGUIText onGUIText = text.GetComponent<SimpleOnGUIText>();
        Set(onGUIText, "textSize", 20);
        Set(onGUIText, "textColor", Color.white);
        Set(onGUIText, "baseScreenWidth", 1024f);
        Set(onGUIText, "baseScreenHeight", 768f);
        Set(onGUIText, "rectPosition", new Rect(10f, 10f, 1000f, 30f));
        Set(text.GetComponent<DebugInstructionText>(), "simpleOnGUIText", onGUIText);
    }

    // The tank: a path between two waypoints, the AI's one difficulty level, and the weak spots in
    // the order they must be destroyed.
    private static GameObject Tank(GameObject game)
    {
        GameObject waypoints = Part(game, "Waypoints");
        Transform[] path =
        {
            At(Part(waypoints, "Waypoint1"), new Vector3(-2f, 0f, 20f)).transform,
            At(Part(waypoints, "Waypoint2"), new Vector3(2f, 0f, 20f)).transform,
        };

        // The path puts the tank on the first waypoint.
        GameObject tank = Part(game, "Tank", typeof(Animator), typeof(Vehicle), typeof(SimplePath), typeof(VehicleAI), typeof(DamageManager));
        SimplePath simplePath = tank.GetComponent<SimplePath>();
        Set(simplePath, "path", path);
        Set(simplePath, "constantSpeed", true);

        VehicleAI.DifficultySetting difficulty = new VehicleAI.DifficultySetting();
        difficulty.directionChangeInterval = 4f;
        difficulty.directionChangeChance = 25f;
        difficulty.pummelWallChance = 100f;
        difficulty.moveSpeed = 0.5f;
        difficulty.crazyMoveSpeed = 1f;
        Set(tank.GetComponent<VehicleAI>(), "difficultySettings", new[] { difficulty });

        Vehicle vehicle = tank.GetComponent<Vehicle>();
        Set(vehicle, "damageManager", tank.GetComponent<DamageManager>());
        Set(vehicle, "ai", tank.GetComponent<VehicleAI>());
        Set(vehicle, "animatorRef", tank.GetComponent<Animator>());
        Set(vehicle, "anim", Part(tank, "Driver", typeof(Animator)).GetComponent<Animator>());
        Set(vehicle, "path", simplePath);

        WeakSpot[] spots = new WeakSpot[WeakSpotNames.Length];
        Transform[] destroyedFX = new Transform[WeakSpotNames.Length];
        for (int i = 0; i < spots.Length; i++)
        {
            // Side by side, 4.5 units apart; the box reaches below the height (1.5) under which the
            // lob formula aims alike, and above where the shots come down.
            GameObject spot = At(Part(tank, WeakSpotNames[i], typeof(BoxCollider), typeof(Animator), typeof(WeakSpot)), new Vector3(4.5f * (i - 1), 1.5f, 0f));
            spot.GetComponent<BoxCollider>().size = new Vector3(4.5f, 5f, 2f);
            spot.tag = ShooterStringConstants.TagShooterWeakSpot;
            spot.layer = TargetLayer;
            WeakSpot weakSpot = spot.GetComponent<WeakSpot>();
            Set(weakSpot, "type", WeakSpotTypes[i]);
            Set(weakSpot, "hp", 2);
            Set(weakSpot, "sfxDestroyed", new[] { "Vo_e5p4g" + (6 + i) });
            weakSpot.anim = spot.GetComponent<Animator>();
            weakSpot.ExplosionParticle = Part(spot, "Explosion");
            spots[i] = weakSpot;
            destroyedFX[i] = Part(tank, "DestroyedFX" + (i + 1)).transform;
        }
        Set(tank.GetComponent<DamageManager>(), "weakSpots", spots);
        Set(tank.GetComponent<DamageManager>(), "destroyedFX", destroyedFX);
        return tank;
    }

    // The turret at the origin: four guns (at heights that keep the crossing shots apart), the weapon
    // and the projectile pool.
    private static GameObject Turret(GameObject game)
    {
        GameObject agentObject = Part(game, "Agent", typeof(Animator), typeof(Agent));
        Agent agent = agentObject.GetComponent<Agent>();
        agent.leftGunTop = At(Part(agentObject, "LeftGunTop"), new Vector3(-1f, 1f, 0.5f)).transform;
        agent.LeftGunDown = At(Part(agentObject, "LeftGunDown"), new Vector3(-1f, 0.4f, 0.5f)).transform;
        agent.rightGunTop = At(Part(agentObject, "RightGunTop"), new Vector3(1f, 0.7f, 0.5f)).transform;
        agent.rightGunDown = At(Part(agentObject, "RightGunDown"), new Vector3(1f, 0.1f, 0.5f)).transform;
        agent.MuzzileFire = Part(agentObject, "MuzzleFire");
        agent.MuzzileFire.SetActive(false);
        agent.GunJamParticle = Part(agentObject, "GunJam");
        agent.GunJamParticle.SetActive(false);
        Set(agent, "animatorRef", agentObject.GetComponent<Animator>());

        GameObject weaponObject = Part(agentObject, "Weapon", typeof(Weapon), typeof(WeaponSystem));
        Weapon weapon = weaponObject.GetComponent<Weapon>();
        Set(weapon, "exitPoint", agent.leftGunTop);
        GameObject flash = Part(weaponObject, "MuzzleFlash", typeof(ParticleSystem), typeof(MuzzleFlashEffect));
        Set(flash.GetComponent<MuzzleFlashEffect>(), "reticule", flash.GetComponent<ParticleSystem>());
        Set(weapon, "muzzleFlash", flash.GetComponent<MuzzleFlashEffect>());
        Set(weapon, "audioKey", "SFX_Tank_Shot");
        Set(weaponObject.GetComponent<WeaponSystem>(), "currentWeapon", weapon);
        Set(agent, "weaponSystem", weaponObject.GetComponent<WeaponSystem>());

        GameObject bullet = Host.CreatePrefab(ShooterStringConstants.TempProjectileName);
        bullet.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        Set(bullet.AddComponent<Projectile>(), "key", ShooterStringConstants.TempProjectileKey);
        GameObject projectiles = Part(agentObject, "Projectiles", typeof(ProjectileManager));
        Set(projectiles.GetComponent<ProjectileManager>(), "prefabList", Entries(typeof(ProjectileManager), "ProjectileObject", bullet));
        // Only the prewarm registers the prefab with the pool (ProjectileManager.PreWarm).
        Set(projectiles.GetComponent<ProjectileManager>(), "preWarm", true);
        Set(agent, "projectileManager", projectiles.GetComponent<ProjectileManager>());
        return agentObject;
    }

    // The HUD: the timer's fill, the overheat and hits gauges, the icon of the weak spot to hit (its
    // fade is the tween that swaps the icon), the fade of the whole HUD and the pause button.
    private static AgShooterHud Hud(GameObject uiRoot, ShooterGameplayManager manager)
    {
        GameObject hudObject = Part(uiRoot, "ShooterHud", typeof(UIPanel), typeof(CustomNGUIFade), typeof(AgShooterHud));
        AgShooterHud hud = hudObject.GetComponent<AgShooterHud>();
        Set(hud, "timerFillSprite", Sprite(hudObject, "TimerFill", "timer_fill"));
        Set(hud, "overheatGauge", Gauge(hudObject, "OverheatGauge", "heat_bar", 12));
        Set(hud, "hitsGauge", Gauge(hudObject, "HitsGauge", "hits_bar", 2));
        UISprite icon = Sprite(hudObject, "HitTarget", "_none_");
        TweenAlpha iconFade = icon.gameObject.AddComponent<TweenAlpha>();
        iconFade.from = 1f;
        iconFade.to = 0f;
        iconFade.duration = 0.25f;
        iconFade.enabled = false;
        Set(hud, "hitTargetIcon", icon);
        Set(hud, "targetAlphaTweener", iconFade);
        Set(hud, "customFade", hudObject.GetComponent<CustomNGUIFade>());
        GameDataHelper helper = uiRoot.GetComponent<GameDataHelper>();
        Set(hud, "uiCam", helper != null ? helper.guiCamera : null);

        UISprite pause = Sprite(hudObject, "PauseButton", "pause_button");
        pause.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(hud.Pause));
        Set(hud, "pauseButton", pause.gameObject);
        hud.animationPlay = manager;
        return hud;
    }

    private static AgSegmentedGauge Gauge(GameObject parent, string name, string spriteName, int segments)
    {
        GameObject gaugeObject = Part(parent, name);
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < segments; i++)
        {
            list.Add(Sprite(gaugeObject, "Segment" + (i + 1), spriteName).gameObject);
        }
        AgSegmentedGauge gauge = gaugeObject.AddComponent<AgSegmentedGauge>();
        Set(gauge, "segments", list);
        return gauge;
    }

    private static UISprite Sprite(GameObject parent, string name, string spriteName)
    {
        UISprite sprite = Part(parent, name, typeof(UISprite)).GetComponent<UISprite>();
        sprite.spriteName = spriteName;
        return sprite;
    }

    // A particle prefab that ParticleFXManager knows by its key.
    private static GameObject Effect(string key)
    {
        GameObject prefab = Host.CreatePrefab(key);
        prefab.AddComponent<ParticleSystem>();
        Set(prefab.AddComponent<ParticleEffects>(), "key", key);
        return prefab;
    }

    private static AbstractStateMachine.State State(GameObject fsmObject, ShooterGameFSM.GameStates id, Type script)
    {
        AbstractStateMachine.State state = new AbstractStateMachine.State();
        state.stateID = (int)id;
        state.stateObject = (MonoBehaviour)fsmObject.AddComponent(script);
        return state;
    }

    // The pools' prefab lists: entries of their private [Serializable] class, one copy each.
    private static Array Entries(Type owner, string entryClass, params GameObject[] prefabs)
    {
        Type entryType = owner.GetNestedType(entryClass, BindingFlags.NonPublic);
        Array entries = Array.CreateInstance(entryType, prefabs.Length);
        for (int i = 0; i < prefabs.Length; i++)
        {
            object entry = Activator.CreateInstance(entryType, true);
            entryType.GetField("prefab").SetValue(entry, prefabs[i]);
            entries.SetValue(entry, i);
        }
        return entries;
    }

    // A child object, placed under its parent before its scripts are added, so that they wake with
    // the scene.
    private static GameObject Part(GameObject parent, string name, params Type[] scripts)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        foreach (Type script in scripts)
        {
            go.AddComponent(script);
        }
        return go;
    }

    private static GameObject At(GameObject go, Vector3 localPosition)
    {
        go.transform.localPosition = localPosition;
        return go;
    }

    // A serialized field as the inspector sets it, private ones included.
    private static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                f.SetValue(target, value);
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }
}
