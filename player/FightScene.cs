using System;
using System.Reflection;
using UnityEngine;

// The direction-prompt fight's content (GameController, episodes 2 and 4): the state machine and its
// eight states, two pads, the HUD with the prompts, the health bar, the timer bar and the pause
// button, the fighters' and the camera's animators, the moves' particle effects, and the music and
// effects players.
public static partial class MiniGameScenes
{
    // Correct rounds to win.
    private const int FightRounds = 5;

    static partial void SetUpFight(MiniGameScene scene)
    {
        GameController game = (GameController)scene.Game;
        GameObject root = game.gameObject;
        // Else the game initialises and counts down by itself and skips the intro.
        Set(game, "invokeOnStart", false);
        Set(game, "instructionCount", FightRounds);

        UIController ui = FightHud(scene.UIRoot, root);
        JoypadHandler left = Pad(ui.gameObject, "joypadLeft", 1);
        JoypadHandler right = Pad(ui.gameObject, "joypadRight", 2);

        // Layer 0 of the game's animations is the fighters, whose clips' events move AnimateState
        // on; layer 1 the camera.
        Animator fighters = Plain<Animator>(root, "Fighters");
        AnimateState animate = fighters.gameObject.AddComponent<AnimateState>();
        FightMoves(fighters);
        DDRAnimationController animations = Plain<DDRAnimationController>(root, "Animations");
        Set(animations, "gameAnimators", new[] { fighters, Plain<Animator>(root, "Camera") });
        Set(animations, "tweenSource", ui.gameObject);

        AudioController audio = Plain<AudioController>(root, "Audio");
        Set(audio, "bgm", Plain<AudioPlayer>(audio.gameObject, "Music"));
        Set(audio, "sfx", Plain<AudioPlayer>(audio.gameObject, "Effects"));
        Set(audio, "leftJoypad", left);
        Set(audio, "rightJoypad", right);

        DDRStateMachine machine = Plain<DDRStateMachine>(root, "StateMachine");
        InputState input = machine.gameObject.AddComponent<InputState>();
        Set(input, "joypadLeft", left);
        Set(input, "joypadRight", right);
        Set(input, "inputDuration", 5f);
        Set(input, "fastestDuration", 3f);
        GenerateState generate = machine.gameObject.AddComponent<GenerateState>();
        Set(generate, "delay", 1f);
        machine.stateObjects = new[]
        {
            FightState(DDRStateMachine.GameStates.Initialize, machine.gameObject.AddComponent<InitializeState>()),
            FightState(DDRStateMachine.GameStates.Generate, generate),
            FightState(DDRStateMachine.GameStates.InputState, input),
            FightState(DDRStateMachine.GameStates.AnimateState, animate),
            FightState(DDRStateMachine.GameStates.Pause, machine.gameObject.AddComponent<PauseState>()),
            FightState(DDRStateMachine.GameStates.Unpause, machine.gameObject.AddComponent<UnpauseState>()),
            FightState(DDRStateMachine.GameStates.End, machine.gameObject.AddComponent<EndState>()),
            FightState(DDRStateMachine.GameStates.Countdown, machine.gameObject.AddComponent<CountdownState>()),
        };

        Set(game, "stateMachine", machine);
        Set(game, "audioController", audio);
        Set(game, "ui", ui);
        Set(game, "animController", animations);
    }

    // The fighters' moves: a hit (five kinds), a blow taken (three), the last fall, each ending in
    // OnAnimationComplete; then the celebration or the reload, ending in OnResultAnimated; then idle.
    // Halfway, a move's clip plays its effect, a particle system that DDRParticleEffectsController (on
    // the fighters) names.
    private static void FightMoves(Animator fighters)
    {
        DDRParticleEffectsController effects = fighters.gameObject.AddComponent<DDRParticleEffectsController>();
        foreach (FieldInfo field in typeof(DDRParticleEffectsController).GetFields())
        {
            field.SetValue(effects, Plain<ParticleSystem>(fighters.gameObject, field.Name));
        }
        fighters.AddState("Idle", null);
        string[] hits = { "Correct1Head", "Correct2HitBody", "Correct3Landing1", "Correct4Hit1", "Correct5Hit1" };
        for (int i = 1; i <= 5; i++)
        {
            FightMove(fighters, "Correct" + i, "OnAnimationComplete", hits[i - 1]);
        }
        string[] blows = { "Wrong1Body1", "Wrong2Hit1", "Wrong3Hit1" };
        for (int i = 1; i <= 3; i++)
        {
            FightMove(fighters, "Wrong" + i, "OnAnimationComplete", blows[i - 1]);
        }
        FightMove(fighters, "JuggleDroop", "OnAnimationComplete", "JuggleDropDizzy");
        FightMove(fighters, "Celebrate", "OnResultAnimated", "CelebrateHit1");
        FightMove(fighters, "Reload", "OnResultAnimated", null);
        fighters.AddTransition("TriggerIdle", "Idle");
    }

    // A state reached by "Trigger" + its name, whose one-second clip plays its effect (if any) at
    // half a second and sends the event at its end.
    private static void FightMove(Animator fighters, string move, string endEvent, string effect)
    {
        AnimationClip clip = new AnimationClip();
        clip.name = move;
        clip.length = 1f;
        if (effect != null)
        {
            AnimationEvent play = new AnimationEvent();
            play.functionName = "PlayEffect";
            play.stringParameter = effect;
            play.time = 0.5f;
            clip.AddEvent(play);
        }
        AnimationEvent end = new AnimationEvent();
        end.functionName = endEvent;
        end.time = clip.length;
        clip.AddEvent(end);
        fighters.AddState(move, clip);
        fighters.AddTransition("Trigger" + move, move);
    }

    private static AbstractStateMachine.State FightState(DDRStateMachine.GameStates id, MonoBehaviour state)
    {
        AbstractStateMachine.State entry = new AbstractStateMachine.State();
        entry.stateID = (int)id;
        entry.stateObject = state;
        return entry;
    }

    // A pad of four arrow buttons; joypadKey 1 is the left player's, 2 the right's.
    private static JoypadHandler Pad(GameObject hud, string name, int joypadKey)
    {
        JoypadHandler pad = Plain<JoypadHandler>(hud, name);
        Set(pad, "joypadKey", joypadKey);
        foreach (string button in new[] { "upButton", "downButton", "leftButton", "rightButton" })
        {
            Set(pad, button, Plain<UISprite>(pad.gameObject, button).gameObject);
        }
        MenuPrefabs.MakeButtons(pad.transform);
        return pad;
    }

    // The HUD, faded out until the countdown: three health bars, a column of prompts per player, the
    // timer bar, the pads and the pause button, which sends PauseGame to the game.
    private static UIController FightHud(GameObject uiRoot, GameObject game)
    {
        UIController ui = MenuPrefabs.Part<UIController>(uiRoot, "FightHUD", typeof(UIPanel), typeof(CustomNGUIFade));
        UISprite[] bars = new UISprite[PlayerStatus.MAX_LIFE];
        for (int i = 0; i < bars.Length; i++)
        {
            bars[i] = Sprite(ui.gameObject, "health" + (i + 1), "Health");
        }
        Set(Get<HealthBar>(ui, "hp"), "healthBars", bars);
        Prompts(Get<InstructionPanel>(ui, "instructionsLeft"));
        Prompts(Get<InstructionPanel>(ui, "instructionsRight"));
        Get<UISprite>(ui, "timer").spriteName = "Timer";

        UIButtonMessage pause = Get<GameObject>(ui, "pauseButton").AddComponent<UIButtonMessage>();
        pause.target = game;
        pause.functionName = "PauseGame";
        MenuPrefabs.MakeButtons(ui.transform);
        return ui;
    }

    // A column of four arrows, each in its slot: the spare that takes the next prompt (0), the coming
    // prompts, and the current prompt's frame (3), which grows as a prompt is shown (the scaler) before
    // the column slides on.
    private static void Prompts(InstructionPanel panel)
    {
        const float step = 80f;
        UISprite[] arrows = new UISprite[4];
        TweenPosition[] slides = new TweenPosition[arrows.Length - 1];
        for (int i = 0; i < arrows.Length; i++)
        {
            GameObject slot = Plain<Transform>(panel.gameObject, "slot" + i).gameObject;
            slot.transform.localPosition = new Vector3(0f, 240f - i * step, 0f);
            arrows[i] = Sprite(slot, "arrow", "Arrow");
            if (i < slides.Length)
            {
                slides[i] = Tween<TweenPosition>(slot, 0.3f);
                slides[i].from = slot.transform.localPosition;
                slides[i].to = slot.transform.localPosition + new Vector3(0f, -step, 0f);
            }
        }
        slides[2].onFinished.Add(new EventDelegate(panel, "InstructionMovementComplete"));
        TweenScale scaler = Tween<TweenScale>(arrows[3].transform.parent.gameObject, 0.2f);
        scaler.from = Vector3.one;
        scaler.to = Vector3.one * 1.2f;
        scaler.onFinished.Add(new EventDelegate(panel, "MoveToNextInstruction"));

        Set(panel, "instructions", arrows);
        Set(panel, "tweens", slides);
        Set(panel, "scaler", scaler);
        Set(panel, "yOffset", -step);
        Get<UISprite>(panel, "instructionPanel").spriteName = "InstructionBackground";
    }

    // A tween as the editor leaves one that the code plays: switched off.
    private static T Tween<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.AddComponent<T>();
        tween.enabled = false;
        tween.duration = duration;
        return tween;
    }
}
