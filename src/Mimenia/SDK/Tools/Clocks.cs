using System;
using UnityEngine;

namespace Mimenia.SDK.Tools
{
    /// <summary>
    ///     Game time in Unix seconds: the clock at start plus the time the game has run; ticks every second.
    /// </summary>
    public class Clocks : MonoBehaviour
    {
        private static long startTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        private static long lastTick;

        public static event Action OnTick;

        public static long time
        {
            get { return startTime + (long)Time.realtimeSinceStartup; }
        }

        public static long UnixTime
        {
            get { return time; }
        }

        /// <summary>Of the hours of the day, the one the clock shows next; -1 when there are none</summary>
        public static int GetClosestHour(int[] _hours)
        {
            int _now = DateTime.Now.Hour;
            int _closest = -1;
            foreach (int _hour in _hours)
            {
                if (_closest < 0 || (_hour - _now + 23) % 24 < (_closest - _now + 23) % 24)
                {
                    _closest = _hour;
                }
            }
            return _closest;
        }

        /// <summary>When the clock last showed that hour of the day</summary>
        public static DateTime LastHour(int _hour)
        {
            var _time = DateTime.Today.AddHours(_hour);
            return _time > DateTime.Now ? _time.AddDays(-1) : _time;
        }

        public static string SecToTime(long _seconds)
        {
            var _span = TimeSpan.FromSeconds(Math.Max(0, _seconds));
            return _span.TotalHours >= 1
                ? string.Format("{0}:{1:00}:{2:00}", (int)_span.TotalHours, _span.Minutes, _span.Seconds)
                : string.Format("{0}:{1:00}", _span.Minutes, _span.Seconds);
        }

        public static string SecToTime(float _seconds)
        {
            return SecToTime((long)Math.Ceiling(_seconds));
        }

        private void Awake()
        {
            startTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - (long)Time.realtimeSinceStartup;
            lastTick = time;
        }

        private void Update()
        {
            if (time != lastTick)
            {
                lastTick = time;
                if (OnTick != null)
                {
                    OnTick();
                }
            }
        }
    }
}
