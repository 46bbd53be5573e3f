// Stand-in for the Unity engine's Time (a simulated clock advanced by Host.Frame); not Unity's code.
namespace UnityEngine
{
    public static class Time
    {
        // Kept in double so that long runs and WaitForSeconds stay exact; shown as float like Unity.
        internal static double _timeD;
        internal static double _unscaledTimeD;
        internal static double _realtimeD;
        internal static double _fixedTimeD;
        internal static double _levelLoadTimeD;
        internal static float _deltaTime;
        internal static float _unscaledDeltaTime;
        internal static float _timeScale = 1f;
        internal static float _fixedDeltaTime = 0.02f;
        internal static int _frameCount;
        internal static bool _inFixedStep;

        public static float time
        {
            get { return (float)(_inFixedStep ? _fixedTimeD : _timeD); }
        }

        public static float deltaTime
        {
            get { return _inFixedStep ? _fixedDeltaTime : _deltaTime; }
        }

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value < 0f ? 0f : value; }
        }

        public static float unscaledDeltaTime
        {
            get { return _unscaledDeltaTime; }
        }

        public static float fixedDeltaTime
        {
            get { return _fixedDeltaTime; }
            set { _fixedDeltaTime = value > 0.0001f ? value : 0.0001f; }
        }

        public static int frameCount
        {
            get { return _frameCount; }
        }

        internal static void BeginFrame(float step)
        {
            _frameCount++;
            _unscaledDeltaTime = step;
            _unscaledTimeD += step;
            _realtimeD += step;
            // Unlike Unity, which caps deltaTime at Time.maximumDeltaTime, this stub has no cap,
            // so one long host step gives the whole step, scaled by timeScale, as deltaTime.
            _deltaTime = step * _timeScale;
            _timeD += _deltaTime;
        }

        internal static void Reset()
        {
            _timeD = 0;
            _unscaledTimeD = 0;
            _realtimeD = 0;
            _fixedTimeD = 0;
            _levelLoadTimeD = 0;
            _deltaTime = 0f;
            _unscaledDeltaTime = 0f;
            _timeScale = 1f;
            _fixedDeltaTime = 0.02f;
            _frameCount = 0;
            _inFixedStep = false;
        }
    }
}
