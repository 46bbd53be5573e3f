using System.Collections.Generic;
using UnityEngine;

// The deflector's content (DeflectorMinigame, episode 3): balls fall from spawn points above the middle
// onto the paddle, which the brick (or two fingers) holds; a paddle turned 45 degrees sends them
// sideways into a hit zone, and a ball that nobody deflects falls into the miss zone at the bottom.
// The field is in the UI's units (1024 by 768 about the screen's centre), under the game's root
// scaled as NGUI scales its root, so the game's gravity (2 units a second squared) is 768 of them.
public static partial class MiniGameScenes
{
    private const string DeflectorSounds = "General/Audio/MiniGames/Deflector";

    static partial void SetUpDeflector(MiniGameScene scene)
    {
        DeflectorMinigame game = (DeflectorMinigame)scene.Game;
        GameObject root = game.gameObject;
        root.transform.localScale = Vector3.one * (2f / PersistentData.fixedScreenHeight);

        // The brick's banner, shown while the brick is lost.
        ABTManagerDeflector manager = root.GetComponent<ABTManagerDeflector>();
        manager.errorHeadder = Plain<UIPanel>(root, "errorHeadder").gameObject;

        // The two bricks that the calibration offers, each with its alternate; the drillex is the one
        // that finger mode uses.
        ToolPrefabs.Alternate(ToolPrefabs.Brick<ABTToolBase>(root, ABTType.SPYDER));
        game.Tool = ToolPrefabs.Alternate(ToolPrefabs.Brick<ABTToolBase>(root, ABTType.DRILLEX));

        Rigidbody2D paddle = Plain<Rigidbody2D>(root, "Paddle");
        paddle.isKinematic = true;
        paddle.gameObject.tag = "Player";
        paddle.gameObject.layer = LayerMask.NameToLayer("Minigame_Player");
        paddle.gameObject.AddComponent<UISprite>();
        paddle.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(200f, 20f);
        game.Paddle = paddle;

        game.BallContainer = Plain<Transform>(root, "BallContainer");
        game.BallPrefabs = new List<GameObject> { BallPrefab() };
        // Three spawn points, one over another above the middle; each lists itself (Spawner) and is
        // left out while the paddle lies across it, over the check colliders on both its sides.
        game.SpawnPoints = new List<Transform>();
        for (int i = 0; i < 3; i++)
        {
            DeflectorSpawner(root, "SpawnPoint" + (i + 1), 350f - 70f * i);
        }
        game.HitZones = new List<Zone> { DeflectorZone(root, "HitZoneLeft", -380f, 0f, 260f, 768f), DeflectorZone(root, "HitZoneRight", 380f, 0f, 260f, 768f) };
        game.MissZones = new List<Zone> { DeflectorZone(root, "MissZone", 0f, -350f, 500f, 60f) };
        game.RedZones = new List<Zone> { DeflectorZone(root, "RedZone", 0f, -250f, 500f, 100f) };
        // A ball that enters a hit or miss zone leaves a burst there, drawn over the zone's background,
        // which goes after a second.
        GameObject burst = Host.CreatePrefab("Burst");
        burst.AddComponent<ParticleSystem>();
        burst.AddComponent<AutoDestroyParticles>().deathTime = 1f;
        burst.AddComponent<SetRenderQueue>().m_type = SetRenderQueue.RenderType.FRONT;
        foreach (Zone zone in new[] { game.HitZones[0], game.HitZones[1], game.MissZones[0] })
        {
            zone.EffectPrefab = burst;
        }

        // A turning blocker in the top corner, out of the balls' way.
        Blocker blocker = Plain<Blocker>(root, "Blocker");
        blocker.transform.localPosition = new Vector3(-450f, 330f, 0f);
        blocker.RotationSpeed = 90f;
        blocker.rigidbody2D.isKinematic = true;
        blocker.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(60f, 20f);
        blocker.sound = DeflectorSound("blocker_hit");
        game.Blockers = new List<Blocker> { blocker };

        game.HitLabel = Plain<UILabel>(root, "HitLabel");
        game.MissLabel = Plain<UILabel>(root, "MissLabel");
        game.HitBackground = Plain<Animation>(root, "HitBackground");
        game.MissBackground = Plain<Animation>(root, "MissBackground");
        game.GamePause = MenuPrefabs.Part<DeflectorGamePause>(scene.UIRoot, "DeflectorGamePause", typeof(UIPanel));
        MenuPrefabs.MakeButtons(game.GamePause.transform);

        Set(game, "soundsPath", DeflectorSounds);
        game.ambientSound = DeflectorSound("ambient");
        game.winSound = DeflectorSound("win");
        game.lostSound = DeflectorSound("lost");
        game.introSound = DeflectorSound("intro");
        game.BackgroundMusic = DeflectorSound("music");
        game.SuccessVO = new[] { DeflectorSound("success_vo1"), DeflectorSound("success_vo2") };
        game.FailureVO = new[] { DeflectorSound("fail_vo1"), DeflectorSound("fail_vo2") };
        game.EndWinVO = DeflectorSound("end_win_vo");
        game.EndLoseVO = DeflectorSound("end_lose_vo");

        // The brick's calibration screen is loaded under this controller.
        GameObject controller = Scenes.Child(scene.UIRoot, "ABTDeflectorController", typeof(ABTDeflectorController));
        scene.WakeOrder.Add(controller);
    }

    private static GameObject BallPrefab()
    {
        GameObject prefab = Host.CreatePrefab("Ball");
        prefab.AddComponent<UISprite>();
        prefab.AddComponent<Rigidbody2D>();
        PhysicsMaterial2D bouncy = new PhysicsMaterial2D();
        bouncy.bounciness = 1f;
        CircleCollider2D circle = prefab.AddComponent<CircleCollider2D>();
        circle.radius = 20f;
        circle.sharedMaterial = bouncy;
        Ball ball = prefab.AddComponent<Ball>();
        ball.spawnSound = DeflectorSound("ball_spawn");
        ball.playerHitSound = DeflectorSound("ball_hit");
        return prefab;
    }

    // A spawn point at height y, with a check collider at each side of the ball's place.
    private static void DeflectorSpawner(GameObject root, string name, float y)
    {
        Spawner spawner = Plain<Spawner>(root, name);
        spawner.transform.localPosition = new Vector3(0f, y, 0f);
        Set(spawner, "colliders", new[]
        {
            DeflectorTrigger(spawner.gameObject, "CheckLeft", -25f, 0f, 10f, 10f).gameObject.AddComponent<SpawnerCheckCollider>(),
            DeflectorTrigger(spawner.gameObject, "CheckRight", 25f, 0f, 10f, 10f).gameObject.AddComponent<SpawnerCheckCollider>(),
        });
    }

    // A trigger box at (x, y) of that size.
    private static BoxCollider2D DeflectorTrigger(GameObject parent, string name, float x, float y, float width, float height)
    {
        BoxCollider2D box = Plain<BoxCollider2D>(parent, name);
        box.isTrigger = true;
        box.size = new Vector2(width, height);
        box.transform.localPosition = new Vector3(x, y, 0f);
        return box;
    }

    // A zone: a trigger box at (x, y) of that size, with its background.
    private static Zone DeflectorZone(GameObject root, string name, float x, float y, float width, float height)
    {
        Zone zone = DeflectorTrigger(root, name, x, y, width, height).gameObject.AddComponent<Zone>();
        zone.Background = Plain<UITexture>(zone.gameObject, "Background");
        zone.soundsPath = DeflectorSound(name.ToLowerInvariant());
        return zone;
    }

    private static SoundID_Path DeflectorSound(string name)
    {
        SoundID_Path sound = new SoundID_Path();
        sound.soundID = name;
        sound.soundPath = name;
        return sound;
    }
}
