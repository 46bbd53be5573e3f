using System;
using UnityEngine;

// The vehicle chase's content (VehicleEngineWorld, scene "Mini Game Episode 1"), as the editor would
// hold it: the game's HUD in the scene, and the prefabs that the code loads by path (the environment,
// the riders, the shots and the dummy target). The player rides behind the enemy in three lanes; the
// enemy picks up a box and throws it at the player's lane, and three hits lose the game. A swipe
// changes lanes, a touch fires at the nearest box in the lane (else at a dummy target ahead); once the
// player has closed in, the enemy stops throwing, and a shot from the middle lane hits it and wins.
// Blank art: clips are given their lengths and their events, renderers their bounds, sounds only the
// win and fail voices that bring in the result. While the enemy is far ahead, the player's tracker
// has the road's spawner drop an obstacle or two in random lanes behind the enemy every stretch of
// road: riding into one slows the player (and more than three cost a star), a swipe away dodges it.
// The pause button stops the riders, the enemy's clips, the obstacles and their splashes till tapped again.
public static partial class MiniGameScenes
{
    private const string ChasePrefabs = "General/Prefabs/VehicleEngine/Episode1/";
    private const string ChaseSounds = "General/Audio/VehicleEngine/Episode1";

    // The lanes are 4 apart; the enemy rides 200 ahead at 20 a second, the player starts as fast
    // and speeds up to 30. Shooting the enemy is possible 30 behind it; the enemy stops throwing and
    // the player closes in once the distance shown is 40.
    private const float LaneOffset = 4f;
    private const float EnemyAhead = 200f;
    private const float RoadLength = 100f;

    // An obstacle spawn every 60 the player rides, 130 behind the enemy (so about 60 ahead of the
    // player at first), while the enemy is more than 130 and one and a half dodging distances ahead:
    // early on, or while hits hold the player back.
    private const float ObstacleSpacing = 60f;
    private const float ObstacleOffset = 130f;

    static partial void SetUpChase(MiniGameScene scene)
    {
        Host.RegisterResource(ChasePrefabs + "Character", ChaseRiders());
        Host.RegisterResource(ChasePrefabs + "Environment", ChaseRoad());
        Host.RegisterResource(ChasePrefabs + "RoadSegment", ChaseRoadSegment());
        Host.RegisterResource(ChasePrefabs + "Building", ChaseBlock("Building", new Vector3(8f, 20f, 50f)));
        Host.RegisterResource(ChasePrefabs + "DummyTarget", ChaseDummyTarget());
        Host.RegisterResource(ChasePrefabs + "ObstaclesSplash", ChasePart(null, "ObstaclesSplash", typeof(ParticleSystem), typeof(ParticleSystemPauseResume)));

        VehicleEngineWorld world = (VehicleEngineWorld)scene.Game;
        world.environmentPrefabPath = ChasePrefabs + "Environment";
        world.characterPrefabPath = ChasePrefabs + "Character";
        world.winVO = new SoundID_Path[] { ChaseSound("winvo", "vo_win") };
        world.failVO = new SoundID_Path[] { ChaseSound("failvo", "vo_fail") };

        // The HUD: the health bars, the distance dial, the heat meter and the pause button, each
        // panel faded in by the game.
        GameObject gui = ChasePart(scene.UIRoot, "GameHUD", typeof(UIPanel));
        world.GUIParenPanel = gui.GetComponent<UIPanel>();

        world.healthHUD = ChasePart(gui, "Health", typeof(UIPanel), typeof(HealthHUD)).GetComponent<HealthHUD>();
        world.healthHUD.bars = ChaseSprites(world.healthHUD.gameObject, "Bar", 3, "health");

        world.gameDistance = ChasePart(gui, "Distance", typeof(UIPanel), typeof(GameHUDDistance)).GetComponent<GameHUDDistance>();
        world.gameDistance.distanceLabel = Plain<UILabel>(world.gameDistance.gameObject, "distanceLabel");
        world.gameDistance.arrowParent = ChaseSprites(world.gameDistance.gameObject, "Arrow", 1, "arrow")[0].transform;
        world.gameDistance.fill = ChaseSprites(world.gameDistance.gameObject, "Fill", 1, "fill")[0];

        Overheat overheat = ChasePart(gui, "Overheat", typeof(UIPanel), typeof(Overheat)).GetComponent<Overheat>();
        overheat.overheatSprites = ChaseSprites(overheat.gameObject, "Heat", 4, "heat");

        GameObject pause = ChasePart(gui, "Pause", typeof(UIPanel), typeof(MiniGamePause));
        world.miniGamePause = pause.GetComponent<MiniGamePause>();
        world.miniGamePause.pauseButton = ChaseSprites(pause, "pauseButton", 1, "pause")[0].gameObject;
        world.miniGamePause.pauseButton.AddComponent<BoxCollider>();
    }

    // The riders: the player (lanes, gestures, shots) and the enemy (throws, the target).
    private static GameObject ChaseRiders()
    {
        GameObject root = ChasePart(null, "Character", typeof(Character));
        Character character = root.GetComponent<Character>();
        character.miniGameSoundPath = ChaseSounds;
        character.targetDistanceForShootingEnemy = 30f;
        character.targetDistanceForCutScene = 40f;
        character.targetHUDDistanceToStopShooting = 40f;

        GameObject rider = ChasePart(root, "Rider");
        character.mainCharacter.character = rider;
        character.mainCharacter.speed = 20f;
        character.mainCharacter.maxSpeed = 30f;
        GameObject enemyRider = ChasePart(root, "EnemyRider");
        enemyRider.transform.localPosition = new Vector3(0f, 0f, EnemyAhead);
        character.secondaryCharacter.character = enemyRider;
        character.secondaryCharacter.speed = 20f;

        GameObject camera = ChasePart(rider, "Camera", typeof(Camera));
        camera.transform.localPosition = new Vector3(0f, 5f, -10f);
        character.characterCamera = camera.GetComponent<Camera>();

        // The player: its clips are played by CharacterAnimationSystem; each shot clip's event
        // releases the shot.
        GameObject player = ChasePart(rider, "VEPlayer", typeof(Animation), typeof(CharacterAnimationSystem), typeof(CameraRumble),
            typeof(VECharacterController), typeof(CharacterTargetLocker), typeof(TapRecognizer), typeof(SwipeRecognizer),
            typeof(ObstacleDistanceTrackerFixed), typeof(ContinuousCollisionAnchor));
        player.tag = "Player";
        ChaseTrigger(player, new Vector3(2f, 2f, 4f));
        Animation playerClips = player.GetComponent<Animation>();
        ChaseClip(playerClips, "idle", 1f);
        ChaseClip(playerClips, "turn_right", 1.2f);
        ChaseClip(playerClips, "turn_left", 1.2f);
        ChaseClip(playerClips, "been_attacked", 0.5f);
        foreach (string shot in new string[] { "low_left_shoot", "low_right_shoot", "low_mid_shoot", "high_left_shoot", "high_right_shoot", "high_mid_shoot" })
        {
            ChaseClip(playerClips, shot, 0.6f, "FireAnimationTrigger", 0.3f);
        }

        CameraRumble rumble = player.GetComponent<CameraRumble>();
        rumble.cameraToRumble = character.characterCamera;
        rumble.rumbleDuration = 0.5f;
        rumble.maxTimePerCycle = 0.1f;
        rumble.maxPositiveRotation = 3f;
        rumble.maxNegativeRotation = 3f;

        VECharacterController controller = player.GetComponent<VECharacterController>();
        controller.character = character;
        controller.characterAnimation = player.GetComponent<CharacterAnimationSystem>();
        controller.tapRecognizer = player.GetComponent<TapRecognizer>();
        controller.playerSwipeCollider = player.GetComponent<Collider>();
        controller.leftOffset = LaneOffset;
        controller.rightOffset = LaneOffset;
        controller.accelerationPerSecond = 2f;
        controller.speedOnDeaacceleration = 10f;
        controller.CharacterLaneTracker = ChasePart(rider, "LaneTracker").transform;
        controller.leftLaneMarker = ChasePart(rider, "LeftLane");
        controller.leftLaneMarker.transform.localPosition = new Vector3(-LaneOffset, 0f, 0f);
        controller.middleLaneMarker = ChasePart(rider, "MiddleLane");
        controller.rightLaneMarker = ChasePart(rider, "RightLane");
        controller.rightLaneMarker.transform.localPosition = new Vector3(LaneOffset, 0f, 0f);

        // The obstacles: the tracker spawns them as the player rides; a spinning one tells its hit by
        // the anchor's passing through it.
        ObstacleDistanceTrackerFixed tracker = player.GetComponent<ObstacleDistanceTrackerFixed>();
        tracker.distanceForSpawn = ObstacleSpacing;
        tracker.enemyTransform = enemyRider.transform;
        tracker.character = character;
        ContinuousCollisionAnchor anchor = player.GetComponent<ContinuousCollisionAnchor>();
        anchor.colliderToCheck = controller;
        anchor.makeStatic = true;

        CharacterTargetLocker gun = player.GetComponent<CharacterTargetLocker>();
        gun.character = character;
        gun.characterAnimation = controller.characterAnimation;
        gun.cooldownTime = 2f;
        gun.pathDummyAmmo = ChasePrefabs + "DummyTarget";
        gun.objectToInstantiateAmmoAt = ChasePart(player, "Muzzle");
        gun.objectToInstantiateAmmoAt.transform.localPosition = new Vector3(0f, 1f, 3f);
        gun.Ammo = ChaseShot();

        // The enemy: it picks up a box (PickUp), throws it (Throw_Left, _Middle, _Right) and, hit,
        // plays Hit, whose end wins the game; its locker stops its clips in the pause and at the end,
        // and a shot still in flight plays Hit again. The clips of the vehicle that it rides stop in
        // the pause and go at the end.
        ChasePart(enemyRider, "Vehicle", typeof(Animation), typeof(AnimationPauseResume));
        GameObject enemy = ChasePart(enemyRider, "Enemy", typeof(Animation), typeof(EnemyTargetLocker), typeof(EnemyAsTarget));
        ChaseTrigger(enemy, new Vector3(4f, 4f, 4f));
        Animation enemyClips = enemy.GetComponent<Animation>();
        ChaseClip(enemyClips, "Idle", 1f);
        ChaseClip(enemyClips, "PickUp", 1f, "PickUpEnded", 0.9f);
        foreach (string lane in new string[] { "Left", "Middle", "Right" })
        {
            ChaseClip(enemyClips, "Throw_" + lane, 1f, "ProjectileThrowStarted", 0.2f, "ProjectileThrow", 0.5f, "ProjectileThrowFinished", 0.9f);
        }
        ChaseClip(enemyClips, "Hit", 1f, "HitEnded", 0.9f);

        EndEnemyMarker reticule = ChasePart(enemy, "Reticule", typeof(EndEnemyMarker)).GetComponent<EndEnemyMarker>();
        reticule.markerSprite = ChaseSprites(reticule.gameObject, "Marker", 1, "reticule")[0];

        EnemyTargetLocker thrower = enemy.GetComponent<EnemyTargetLocker>();
        thrower.character = player;
        thrower.characterObject = character;
        thrower.intermediateParent = enemyRider;
        thrower.fireTimeInterval = 3f;
        thrower.reticule = reticule;
        thrower.objectToInstantiateAmmoAt = ChasePart(enemy, "Hand");
        thrower.objectToInstantiateAmmoAt.transform.localPosition = new Vector3(0f, 3f, 0f);
        thrower.Ammo = ChaseBox();
        controller.enemyTargetLocker = thrower;

        EnemyAsTarget target = enemy.GetComponent<EnemyAsTarget>();
        target.targetObject = enemy;
        target.reticule = reticule;
        target.endParticleEffects = ChasePart(enemy, "Explosion");
        target.endParticleEffects.SetActive(false);
        gun.enemy = target;
        return root;
    }

    // The player's shot: it flies to its target's origin (CharacterAmmo moves its parent).
    private static GameObject ChaseShot()
    {
        GameObject root = ChasePart(null, "Shot");
        GameObject bullet = ChasePart(root, "Bullet", typeof(CharacterAmmo));
        bullet.tag = VECharacterController.CharacterAmmoTag;
        ChaseTrigger(bullet, Vector3.one);
        CharacterAmmo ammo = bullet.GetComponent<CharacterAmmo>();
        ammo.initialSpeed = 150f;
        ammo.particleSystemObject = ChasePart(bullet, "Trail").transform;
        return root;
    }

    // The enemy's box: it flies straight at the lane it was thrown at (FireAmmo moves its parent).
    private static GameObject ChaseBox()
    {
        GameObject root = ChasePart(null, "Box");
        GameObject crate = ChasePart(root, "Crate", typeof(FireAmmo));
        crate.tag = VECharacterController.EnemyAmmoTag;
        ChaseTrigger(crate, new Vector3(1.5f, 1.5f, 1.5f));
        FireAmmo ammo = crate.GetComponent<FireAmmo>();
        ammo.initialSpeed = 60f;
        ammo.explodePartcileSystemPath = ChasePrefabs + "BoxExplosion";
        ammo.shootSounds = new SoundID_Path[] { ChaseSound("", "") };
        return root;
    }

    // What a shot with no box in its lane flies at, 40 ahead of the player.
    private static GameObject ChaseDummyTarget()
    {
        GameObject root = ChasePart(null, "DummyTarget");
        root.transform.localPosition = new Vector3(0f, 1f, 40f);
        GameObject target = ChasePart(root, "Target", typeof(DummyTarget));
        target.tag = VECharacterController.DummyTargetTag;
        ChaseTrigger(target, Vector3.one);
        return root;
    }

    // The road in segments, each RoadLength long, recycled ahead of the player, buildings on both
    // sides, and the obstacles' spawner.
    private static GameObject ChaseRoad()
    {
        GameObject root = ChasePart(null, "Environment", typeof(EnvironmentCity), typeof(ObstacleSpawner));
        // A barrier that splashes when ridden into, and a spinning barrel whose hit is told when the
        // player's anchor passes through its place in the lane (a check switched off in the pause).
        GameObject barrel = ChaseObstacle("Barrel", typeof(RotatingObstacle), typeof(ObstacleCollisionDetector), typeof(PauseResumeComponents));
        barrel.GetComponent<RotatingObstacle>().rotateObject = true;
        barrel.GetComponent<RotatingObstacle>().rotationVelocity = new Vector3(90f, 0f, 0f);
        barrel.GetComponent<ObstacleCollisionDetector>().epsilion = 0.5f;
        barrel.GetComponent<PauseResumeComponents>().componentsToDisable = new string[] { "ObstacleCollisionDetector" };
        ObstacleSpawner spawner = root.GetComponent<ObstacleSpawner>();
        spawner.obstaclePrefabs = new GameObject[] { ChaseObstacle("Barrier", typeof(Obstacle)), barrel };
        spawner.obstacleLeftOffset = LaneOffset;
        spawner.obstacleRightOffset = LaneOffset;
        spawner.obstacleOffset = ObstacleOffset;

        EnvironmentCity city = root.GetComponent<EnvironmentCity>();
        city.environmentObjectPrefab = ChasePrefabs + "RoadSegment";
        city.eInstance = new GameObject[3];
        for (int i = 0; i < city.eInstance.Length; i++)
        {
            city.eInstance[i] = ChaseRoadSegment();
            city.eInstance[i].transform.SetParent(root.transform, false);
            city.eInstance[i].transform.localPosition = new Vector3(0f, 0f, i * RoadLength);
        }

        city.sideObjects = ChasePart(root, "Buildings", typeof(SideObjects)).GetComponent<SideObjects>();
        city.sideObjects.RandomSideObjectsPath = new string[] { ChasePrefabs + "Building" };
        city.sideObjects.rightOffSet = 15f;
        city.sideObjects.leftOffSet = -15f;
        city.sideObjects.lengthToCover = RoadLength;
        return root;
    }

    // An obstacle across one lane, carrying its Obstacle script.
    private static GameObject ChaseObstacle(string name, params Type[] scripts)
    {
        GameObject obstacle = ChasePart(null, name, scripts);
        obstacle.tag = VECharacterController.ObstacleTag;
        BoxCollider box = obstacle.AddComponent<BoxCollider>();
        box.size = new Vector3(3f, 2f, 1f);
        box.isTrigger = true;
        obstacle.GetComponent<Obstacle>().hitSound = ChaseSound("", "");
        return obstacle;
    }

    private static GameObject ChaseRoadSegment()
    {
        GameObject segment = ChasePart(null, "RoadSegment", typeof(EnvironmentInstanceCity));
        GameObject road = ChaseBlock("Road", new Vector3(12f, 0.1f, RoadLength));
        road.transform.SetParent(segment.transform, false);
        segment.GetComponent<EnvironmentInstanceCity>().roadObject = road;
        return segment;
    }

    // A blank object of that size.
    private static GameObject ChaseBlock(string name, Vector3 size)
    {
        GameObject block = ChasePart(null, name, typeof(MeshRenderer));
        block.GetComponent<Renderer>().bounds = new Bounds(Vector3.zero, size);
        return block;
    }

    // A trigger box that moves with its object (the kinematic body that Unity asks of a moving
    // trigger).
    private static void ChaseTrigger(GameObject go, Vector3 size)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
        go.AddComponent<Rigidbody>().isKinematic = true;
    }

    // A clip of that length on the object's Animation, with events given as name and time pairs.
    private static void ChaseClip(Animation animation, string name, float length, params object[] events)
    {
        AnimationClip clip = new AnimationClip();
        clip.name = name;
        clip.length = length;
        for (int i = 0; i < events.Length; i += 2)
        {
            AnimationEvent animationEvent = new AnimationEvent();
            animationEvent.functionName = (string)events[i];
            animationEvent.time = (float)events[i + 1];
            clip.AddEvent(animationEvent);
        }
        animation.AddClip(clip, name);
    }

    // count sprites showing spriteName, named name, or name1, name2... when there are more.
    private static UISprite[] ChaseSprites(GameObject parent, string name, int count, string spriteName)
    {
        UISprite[] sprites = new UISprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = Sprite(parent, count > 1 ? name + (i + 1) : name, spriteName);
        }
        return sprites;
    }

    private static SoundID_Path ChaseSound(string id, string path)
    {
        SoundID_Path sound = new SoundID_Path();
        sound.soundID = id;
        sound.soundPath = path;
        return sound;
    }

    // A plain part under parent (a prefab root when parent is null) carrying the scripts.
    private static GameObject ChasePart(GameObject parent, string name, params Type[] scripts)
    {
        GameObject go = Host.CreatePrefab(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        foreach (Type script in scripts)
        {
            go.AddComponent(script);
        }
        return go;
    }
}
