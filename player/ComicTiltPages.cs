using System;
using UnityEngine;

// Episode 2 reads on past the five pages of ComicScenes, with blank placeholder art:
//   page 6: the 180-degree page (ParallaxPage, ONE_EIGHTY in the sequence): a background wider than the
//           screen that its page-turn group rides on, and two layers before it, panned as the tablet
//           turns about its y axis; the first visit shows the coach mark InstructionsDegreePanel, a
//           later one the beacon;
//   page 7: the physics panels, a group each: a body dragged and flung (SimplePhysicsDragNFlick), fires
//           put out by fingers (SimplePhysicsFire), smoke pushed by a finger (SimplePhysicsSmoke); the
//           page itself moves with the tilt (GyroParallax, which ComicPage looks for on its object).
//           The first group completed shows the coach mark InstructionsSimplePhysics, later ones their
//           panel's beacon.
// The physics lies under the UI root as the pages do: one unit of the panels is a pixel.
public static partial class ComicScenes
{
    private const int TiltEpisode = 2;

    // SimplePhysicsDragNFlick's layer of the bodies that a finger can drag.
    private const int DraggableLayer = 28;

    // The smoke's hit area, apart from the UI's colliders that a finger also touches.
    private const int SmokeLayer = 29;

    // The pages that an episode holds after the five.
    private static PageType[] ExtraPages(int episode)
    {
        return episode == TiltEpisode ? new PageType[] { PageType.ONE_EIGHTY, PageType.PANEL } : new PageType[0];
    }

    private static void RegisterTiltAndPhysics()
    {
        Page(TiltEpisode, 6, typeof(ParallaxPage), Parallax,
            Group(TiltEpisode, 6, 1, ProgressInteraction.PageTurn, null));
        Page(TiltEpisode, 7, typeof(ComicPage), page => page.gameObject.AddComponent<GyroParallax>(),
            Group(TiltEpisode, 7, 1, ProgressInteraction.Tap, DragNFlick),
            Group(TiltEpisode, 7, 2, ProgressInteraction.Tap, Fire),
            Group(TiltEpisode, 7, 3, ProgressInteraction.PageTurn, Smoke));
        MenuPrefabs.Add(Instructions + "Instructions Degree Panel/InstructionsDegreePanel", prefab => MiniGameScenes.Sprite(prefab, "instructions", "instructions_degree_panel"), typeof(UIPanel), typeof(InstructionsDegreePanel), typeof(TapRecognizer));
        MenuPrefabs.Add(Instructions + "Instructions Simple Physics/InstructionsSimplePhysics", prefab => MiniGameScenes.Sprite(prefab, "instructions", "instructions_simple_physics"), typeof(UIPanel), typeof(InstructionsSimplePhysics), typeof(TapRecognizer));
        MenuPrefabs.Add(Gui + "Beacon/ParallaxPageBeacon", prefab => BeaconSprites(prefab.GetComponent<BeaconAnimation>()), typeof(UIPanel), typeof(BeaconAnimation));
    }

    // A background three screens wide (the pan's reach is its width past the screen's), and two layers
    // before it, the nearer one further.
    private static void Parallax(ComicPage page)
    {
        ParallaxPage parallax = (ParallaxPage)page;
        UITexture background = parallax.backgroundPP.AddComponent<UITexture>();
        background.width = 3 * 1024;
        background.height = 768;
        for (int depth = 20; depth <= 40; depth += 20)
        {
            UITexture layer = MenuPrefabs.Part<UITexture>(page.gameObject, "Layer " + depth);
            parallax.parallaxObjects.Add(new ParallaxObject { obj = layer.gameObject, depth = depth });
        }
    }

    // A body that floats in the panel, grabbed on its layer by the screen camera's ray and pulled by
    // the spring towards where the finger's ray meets the drag plane (the panel's plane: the plane's
    // local y is the screen's depth). The screen camera sees as NGUI's camera does, over the panel's
    // picture, which fills the screen.
    private static void DragNFlick(GameObject panel)
    {
        SimplePhysicsDragNFlick drag = MenuPrefabs.Part<SimplePhysicsDragNFlick>(panel, "SimplePhysicsDragNFlick");
        Beacon(drag);
        drag.screenCamera.orthographic = true;
        drag.screenCamera.orthographicSize = 1f;
        drag.screenCamera.nearClipPlane = -10f;
        drag.screenCamera.farClipPlane = 10f;
        drag.viewportBounds.width = 1024;
        drag.viewportBounds.height = 768;
        drag.dragPlane.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
        drag.dragPlane.size = new Vector3(1024f, 1f, 768f);
        drag.dragPlane.isTrigger = true;
        drag.springMaxDistance = 0.05f;

        BoxCollider body = MenuPrefabs.Part<BoxCollider>(drag.gameObject, "Body");
        body.gameObject.layer = DraggableLayer;
        body.transform.localPosition = new Vector3(-300f, 150f, 0f);
        body.size = new Vector3(100f, 100f, 100f);
        Rigidbody rigidbody = body.gameObject.AddComponent<Rigidbody>();
        rigidbody.useGravity = false;
        rigidbody.drag = 2f;
    }

    // Two fires, each a burning particle system over the hit area that a finger taps; eight taps put
    // one out, and it grows back a share each half second from two seconds after its last tap.
    private static void Fire(GameObject panel)
    {
        SimplePhysicsFire fire = MenuPrefabs.Part<SimplePhysicsFire>(panel, "SimplePhysicsFire");
        Beacon(fire);
        fire.recharge = true;
        fire.rechargeDelay = 2f;
        fire.rechargeSpeed = 4f;
        fire.fireObjects = new FireObject[2];
        for (int i = 0; i < fire.fireObjects.Length; i++)
        {
            BoxCollider area = MenuPrefabs.Part<BoxCollider>(fire.gameObject, "Fire " + (i + 1));
            area.transform.localPosition = new Vector3(-250f + 500f * i, 0f, 0f);
            area.size = new Vector3(200f, 200f, 1f);
            ParticleSystem flames = MenuPrefabs.Part<ParticleSystem>(area.gameObject, "Flames");
            flames.loop = true;
            flames.maxParticles = 96;
            flames.startLifetime = 2f;
            fire.fireObjects[i] = new FireObject { fireHitArea = area, fireParticleSystem = flames };
        }
    }

    // Smoke over the hit area, where a dragged finger pushes the particles near it: a row of white
    // particles (nothing emits in the stand-in) across the middle, 5 pixels below the finger's path.
    private static void Smoke(GameObject panel)
    {
        SimplePhysicsSmoke smoke = MenuPrefabs.Part<SimplePhysicsSmoke>(panel, "SimplePhysicsSmoke");
        Beacon(smoke);
        smoke.smokeHitArea.size = new Vector3(600f, 400f, 1f);
        smoke.smokeHitArea.gameObject.layer = SmokeLayer;
        smoke.layer = 1 << SmokeLayer;
        smoke.xClamp = 20f;
        smoke.yClamp = 20f;
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[9];
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].position = new Vector3(-200f + 50f * i, 0f, -5f) * UIScale;
            particles[i].color = new Color32(255, 255, 255, 255);
        }
        smoke.smokeParticleSystem.loop = true;
        smoke.smokeParticleSystem.SetParticles(particles, particles.Length);
    }

    // The panel's beacon fades as a panel and glows with sprites of its own (its fields would
    // otherwise take the panel's sprite, an ancestor's).
    private static void Beacon(SimplePhysicsBase physics)
    {
        BeaconAnimation beacon = physics.beacon;
        beacon.gameObject.AddComponent<UIPanel>();
        beacon.beaconGlow = MenuPrefabs.Part<UISprite>(beacon.gameObject, "beaconGlow");
        beacon.ring1 = MenuPrefabs.Part<UISprite>(beacon.gameObject, "ring1");
        beacon.ring2 = MenuPrefabs.Part<UISprite>(beacon.gameObject, "ring2");
        BeaconSprites(beacon);
    }

    // A beacon's glow and its two rings.
    private static void BeaconSprites(BeaconAnimation beacon)
    {
        beacon.beaconGlow.spriteName = "beacon_glow";
        beacon.ring1.spriteName = beacon.ring2.spriteName = "beacon_ring";
    }
}
