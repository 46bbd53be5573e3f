using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The tank shooter's content (ShooterGameplayManager, episode 5): the game state manager (GSM) with
// the state machine and its seven states, the timer, the particle and audio players and the touch
// input; the tank that drives between two waypoints with its three weak spots (colliders on the layer
// that a touch's ray tests), the turret (Agent) with its four guns, its weapon and projectile pool;
// the HUD under the NGUI root; and, in the debug build, the developer harness. The numbers that the
// game reads are in src/Resources/ShooterGameConstants.json.
//
// Seen from the turret at the origin (the main camera's place), the tank stands 20 units ahead with
// its weak spots side by side, low enough that the projectile's lob (Projectile.Blast) lands on the
// spot that was touched.
public static partial class MiniGameScenes
{
    // The layer of the weak spots, the one that ShooterGameProperState's touchTargetLayer holds.
    private const int ShooterTargetLayer = 8;

    private static readonly string[] WeakSpotNames = { "WeakSpot1 - Knob", "WeakSpot2 - Fist", "WeakSpot3 - Tracks" };
    private static readonly WeakSpot.PartType[] WeakSpotTypes = { WeakSpot.PartType.Knob, WeakSpot.PartType.Fist, WeakSpot.PartType.Tracks };

    static partial void SetUpShooter(MiniGameScene scene)
    {
        ShooterGameplayManager manager = (ShooterGameplayManager)scene.Game;
        GameObject root = manager.gameObject;

        // GSM wakes first: the other parts reach it in their Awake.
        GSM gsm = Plain<GSM>(root, "GSM");
        ShooterGameFSM fsm = Plain<ShooterGameFSM>(gsm.gameObject, "StateMachine");
        fsm.stateObjects = new[]
        {
            ShooterState(fsm, ShooterGameFSM.GameStates.Initialize, typeof(ShooterInitState)),
            ShooterState(fsm, ShooterGameFSM.GameStates.Start, typeof(ShooterStartState)),
            ShooterState(fsm, ShooterGameFSM.GameStates.GameProper, typeof(ShooterGameProperState)),
            ShooterState(fsm, ShooterGameFSM.GameStates.Pause, typeof(ShooterPauseState)),
            ShooterState(fsm, ShooterGameFSM.GameStates.End, typeof(ShooterEndState)),
            ShooterState(fsm, ShooterGameFSM.GameStates.Unpause, typeof(ShooterUnpauseState)),
            ShooterState(fsm, ShooterGameFSM.GameStates.CountDown, typeof(ShooterCountDownState)),
        };
        Set(fsm.GetComponent<ShooterGameProperState>(), "touchTargetLayer", (LayerMask)(1 << ShooterTargetLayer));

        ParticleFXManager particles = Plain<ParticleFXManager>(gsm.gameObject, "Particles");
        Set(particles, "prefabList", ShooterEntries(typeof(ParticleFXManager), "ParticleObject", ShooterEffect("Explosion1"), ShooterEffect("ProjectileHit1")));
        Plain<InputManager>(gsm.gameObject, "InputManager");

        Set(gsm, "shooterFSM", fsm);
        Set(gsm, "gameplayManager", manager);
        Set(gsm, "timer", Plain<MonoCountdownTimer>(gsm.gameObject, "Timer"));
        Set(gsm, "particleManager", particles);
        Set(gsm, "bgmPlayer", Plain<AudioPlayer>(gsm.gameObject, "BGM"));
        Set(gsm, "sfxPlayer", Plain<AudioPlayer>(gsm.gameObject, "SFX"));
        Set(gsm, "ui", ShooterHud(scene.UIRoot, manager));

        GameObject tank = Tank(root);
        Animator turret = Turret(root);

        Set(manager, "stateMachine", fsm);
        manager.gameAnimators = new[] { tank.GetComponent<Animator>(), turret };
        manager.EnemyGameObject = tank;
        manager.SpyclopsShotController = Plain<SpyclopsShotController>(root, "SpyclopsShotController");

        // Play and Replay move the camera to its first place and start the turret's intro.
        Animator cameraMove = scene.UIRoot.GetComponent<GameDataHelper>().mainCamera.gameObject.AddComponent<Animator>();
        scene.Instructions.camara_Move_First_Pos = cameraMove;
        scene.Rating.camara_Move_First_Pos = cameraMove;
        scene.Rating.PlayerAnimator = turret;

        if (Scenes.DebugBuild)
        {
            ShooterHarness(root);
        }
    }

    // The developer harness: the frame rate and the developer text (drawn with IMGUI), the version
    // object that DebugManager finds by name, and DebugKeyboardInputHandler's keys and touches. The
    // scene has its star rating, so none is made.
    private static void ShooterHarness(GameObject root)
    {
        Plain<Transform>(root, "DebugVersion");
        DebugManager debug = Plain<DebugManager>(root, "DebugManager");
        debug.createStarRatingsObject = false;
        debug.gameObject.AddComponent<DebugKeyboardInputHandler>();
        Plain<FrameRateView>(debug.gameObject, "FrameRateView");
        SimpleOnGUIText text = Plain<SimpleOnGUIText>(debug.gameObject, "DebugInstructionText");
        Set(text, "textSize", 20);
        Set(text, "textColor", Color.white);
        Set(text, "baseScreenWidth", 1024f);
        Set(text, "baseScreenHeight", 768f);
        Set(text, "rectPosition", new Rect(10f, 10f, 1000f, 30f));
        Set(text.gameObject.AddComponent<DebugInstructionText>(), "simpleOnGUIText", text);
    }

    // The tank: a path between two waypoints, the AI's one difficulty level, and the weak spots in
    // the order that they must be destroyed.
    private static GameObject Tank(GameObject root)
    {
        GameObject waypoints = Plain<Transform>(root, "Waypoints").gameObject;
        Transform[] path =
        {
            ShooterAt(Plain<Transform>(waypoints, "Waypoint1"), new Vector3(-2f, 0f, 20f)),
            ShooterAt(Plain<Transform>(waypoints, "Waypoint2"), new Vector3(2f, 0f, 20f)),
        };

        // The path puts the tank on the first waypoint.
        GameObject tank = Plain<Animator>(root, "Tank").gameObject;
        Vehicle vehicle = tank.AddComponent<Vehicle>();
        SimplePath simplePath = tank.AddComponent<SimplePath>();
        VehicleAI ai = tank.AddComponent<VehicleAI>();
        DamageManager damage = tank.AddComponent<DamageManager>();
        Set(simplePath, "path", path);
        Set(simplePath, "constantSpeed", true);

        VehicleAI.DifficultySetting difficulty = new VehicleAI.DifficultySetting();
        difficulty.directionChangeInterval = 4f;
        difficulty.directionChangeChance = 25f;
        difficulty.pummelWallChance = 100f;
        difficulty.moveSpeed = 0.5f;
        difficulty.crazyMoveSpeed = 1f;
        Set(ai, "difficultySettings", new[] { difficulty });

        Set(vehicle, "damageManager", damage);
        Set(vehicle, "ai", ai);
        Set(vehicle, "animatorRef", tank.GetComponent<Animator>());
        Set(vehicle, "anim", Plain<Animator>(tank, "Driver"));
        Set(vehicle, "path", simplePath);

        WeakSpot[] spots = new WeakSpot[WeakSpotNames.Length];
        Transform[] destroyedFX = new Transform[WeakSpotNames.Length];
        for (int i = 0; i < spots.Length; i++)
        {
            // 4.5 units apart; each box reaches below the height (1.5) under which the lob aims
            // alike, and above where the shots come down.
            BoxCollider box = Plain<BoxCollider>(tank, WeakSpotNames[i]);
            ShooterAt(box.transform, new Vector3(4.5f * (i - 1), 1.5f, 0f));
            box.size = new Vector3(4.5f, 5f, 2f);
            box.tag = ShooterStringConstants.TagShooterWeakSpot;
            box.gameObject.layer = ShooterTargetLayer;
            WeakSpot spot = box.gameObject.AddComponent<WeakSpot>();
            Set(spot, "type", WeakSpotTypes[i]);
            Set(spot, "hp", 2);
            Set(spot, "sfxDestroyed", new[] { "Vo_e5p4g" + (6 + i) });
            spot.anim = box.gameObject.AddComponent<Animator>();
            spot.ExplosionParticle = Plain<Transform>(box.gameObject, "Explosion").gameObject;
            spots[i] = spot;
            destroyedFX[i] = Plain<Transform>(tank, "DestroyedFX" + (i + 1));
        }
        Set(damage, "weakSpots", spots);
        Set(damage, "destroyedFX", destroyedFX);
        return tank;
    }

    // The turret at the origin: four guns (at heights that keep the crossing shots apart), the weapon
    // and the projectile pool; returns its animator.
    private static Animator Turret(GameObject root)
    {
        Animator animator = Plain<Animator>(root, "Agent");
        Agent agent = animator.gameObject.AddComponent<Agent>();
        agent.leftGunTop = ShooterAt(Plain<Transform>(agent.gameObject, "LeftGunTop"), new Vector3(-1f, 1f, 0.5f));
        agent.LeftGunDown = ShooterAt(Plain<Transform>(agent.gameObject, "LeftGunDown"), new Vector3(-1f, 0.4f, 0.5f));
        agent.rightGunTop = ShooterAt(Plain<Transform>(agent.gameObject, "RightGunTop"), new Vector3(1f, 0.7f, 0.5f));
        agent.rightGunDown = ShooterAt(Plain<Transform>(agent.gameObject, "RightGunDown"), new Vector3(1f, 0.1f, 0.5f));
        agent.MuzzileFire = Plain<Transform>(agent.gameObject, "MuzzleFire").gameObject;
        agent.MuzzileFire.SetActive(false);
        agent.GunJamParticle = Plain<Transform>(agent.gameObject, "GunJam").gameObject;
        agent.GunJamParticle.SetActive(false);
        Set(agent, "animatorRef", animator);

        Weapon weapon = Plain<Weapon>(agent.gameObject, "Weapon");
        ParticleSystem flash = Plain<ParticleSystem>(weapon.gameObject, "MuzzleFlash");
        Set(flash.gameObject.AddComponent<MuzzleFlashEffect>(), "reticule", flash);
        Set(weapon, "muzzleFlash", flash.GetComponent<MuzzleFlashEffect>());
        Set(weapon, "exitPoint", agent.leftGunTop);
        Set(weapon, "audioKey", "SFX_Tank_Shot");
        WeaponSystem weapons = weapon.gameObject.AddComponent<WeaponSystem>();
        Set(weapons, "currentWeapon", weapon);
        Set(agent, "weaponSystem", weapons);

        GameObject bullet = Host.CreatePrefab(ShooterStringConstants.TempProjectileName);
        bullet.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        Set(bullet.AddComponent<Projectile>(), "key", ShooterStringConstants.TempProjectileKey);
        ProjectileManager projectiles = Plain<ProjectileManager>(agent.gameObject, "Projectiles");
        Set(projectiles, "prefabList", ShooterEntries(typeof(ProjectileManager), "ProjectileObject", bullet));
        // Only the prewarm registers the prefab with the pool (ProjectileManager.PreWarm).
        Set(projectiles, "preWarm", true);
        Set(agent, "projectileManager", projectiles);
        return animator;
    }

    // The HUD: the timer's fill, the overheat and hits gauges, the icon of the weak spot to hit (its
    // fade is the tween that swaps the icon), the fade of the whole HUD and the pause button.
    private static AgShooterHud ShooterHud(GameObject uiRoot, ShooterGameplayManager manager)
    {
        AgShooterHud hud = Plain<UIPanel>(uiRoot, "ShooterHud").gameObject.AddComponent<AgShooterHud>();
        Set(hud, "customFade", hud.gameObject.AddComponent<CustomNGUIFade>());
        Set(hud, "timerFillSprite", Sprite(hud.gameObject, "TimerFill", "timer_fill"));
        Set(hud, "overheatGauge", ShooterGauge(hud.gameObject, "OverheatGauge", "heat_bar", 12));
        Set(hud, "hitsGauge", ShooterGauge(hud.gameObject, "HitsGauge", "hits_bar", 2));
        UISprite icon = Sprite(hud.gameObject, "HitTarget", "_none_");
        TweenAlpha iconFade = icon.gameObject.AddComponent<TweenAlpha>();
        iconFade.from = 1f;
        iconFade.to = 0f;
        iconFade.duration = 0.25f;
        iconFade.enabled = false;
        Set(hud, "hitTargetIcon", icon);
        Set(hud, "targetAlphaTweener", iconFade);
        Set(hud, "uiCam", uiRoot.GetComponent<GameDataHelper>().guiCamera);

        UISprite pause = Sprite(hud.gameObject, "PauseButton", "pause_button");
        pause.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(hud.Pause));
        Set(hud, "pauseButton", pause.gameObject);
        hud.animationPlay = manager;
        return hud;
    }

    private static AgSegmentedGauge ShooterGauge(GameObject parent, string name, string spriteName, int segments)
    {
        AgSegmentedGauge gauge = Plain<AgSegmentedGauge>(parent, name);
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < segments; i++)
        {
            list.Add(Sprite(gauge.gameObject, "Segment" + (i + 1), spriteName).gameObject);
        }
        Set(gauge, "segments", list);
        return gauge;
    }

    // A particle prefab that ParticleFXManager knows by its key.
    private static GameObject ShooterEffect(string key)
    {
        GameObject prefab = Host.CreatePrefab(key);
        prefab.AddComponent<ParticleSystem>();
        Set(prefab.AddComponent<ParticleEffects>(), "key", key);
        return prefab;
    }

    private static AbstractStateMachine.State ShooterState(ShooterGameFSM fsm, ShooterGameFSM.GameStates id, Type script)
    {
        AbstractStateMachine.State state = new AbstractStateMachine.State();
        state.stateID = (int)id;
        state.stateObject = (MonoBehaviour)fsm.gameObject.AddComponent(script);
        return state;
    }

    // A pool's prefab list: entries of its private [Serializable] class, one copy of each prefab.
    private static Array ShooterEntries(Type pool, string entryClass, params GameObject[] prefabs)
    {
        Type entryType = pool.GetNestedType(entryClass, BindingFlags.NonPublic);
        Array entries = Array.CreateInstance(entryType, prefabs.Length);
        for (int i = 0; i < prefabs.Length; i++)
        {
            object entry = Activator.CreateInstance(entryType, true);
            Set(entry, "prefab", prefabs[i]);
            entries.SetValue(entry, i);
        }
        return entries;
    }

    private static Transform ShooterAt(Transform part, Vector3 localPosition)
    {
        part.localPosition = localPosition;
        return part;
    }
}
