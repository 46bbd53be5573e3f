// Stand-in for the Unity engine's audio types (AudioClip, AudioSource, AudioListener): they keep play state over game time, no sound is made; not Unity's code.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Seconds; a placeholder clip is 0 s long. The host may give a clip a length.
        public float length { get; set; }
    }

    // Playback runs on Time.time: a clip plays for its length (then stops by itself) unless loop is on.
    public class AudioSource : Behaviour
    {
        private enum PlayState
        {
            Stopped,
            Playing,
            Paused
        }

        private PlayState state = PlayState.Stopped;
        private float position;
        private float stamp;
        private float oneShotsUntil = float.NegativeInfinity;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }

        private float ClipLength
        {
            get { return clip != null ? clip.length : 0f; }
        }

        // Seconds of the clip played since the last Play, Pause or time change, not wrapped.
        private float Played
        {
            get
            {
                if (state != PlayState.Playing)
                {
                    return position;
                }
                return position + (Time.time - stamp) * Math.Abs(pitch);
            }
        }

        private bool ClipRunning
        {
            get { return state == PlayState.Playing && (loop || Played < ClipLength); }
        }

        public bool isPlaying
        {
            get { return ClipRunning || Time.time < oneShotsUntil; }
        }

        public float time
        {
            get
            {
                if (state == PlayState.Playing && !ClipRunning)
                {
                    return 0f;
                }
                float played = Played;
                float length = ClipLength;
                if (loop && length > 0f)
                {
                    played %= length;
                }
                return played;
            }
            set
            {
                position = Math.Max(0f, value);
                stamp = Time.time;
            }
        }

        // Resumes after Pause; otherwise starts the clip from the beginning (or from a set time).
        public void Play()
        {
            if (state == PlayState.Paused)
            {
                stamp = Time.time;
                state = PlayState.Playing;
                return;
            }
            if (state == PlayState.Playing)
            {
                position = 0f;
            }
            stamp = Time.time;
            state = PlayState.Playing;
        }

        public void Pause()
        {
            if (!ClipRunning)
            {
                return;
            }
            position = Played;
            state = PlayState.Paused;
        }

        public void Stop()
        {
            state = PlayState.Stopped;
            position = 0f;
            oneShotsUntil = float.NegativeInfinity;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
