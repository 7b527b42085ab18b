using UnityEngine;

namespace JLabs.Utilities {
    /// <summary>
    /// Raises IntervalReached each time its interval of game time has passed.
    /// Update it once a frame.
    /// </summary>
    public class IntervalTimer {
        private float _interval;
        private float _elapsed;

        public event System.Action IntervalReached;

        /// <param name="seconds">The interval in seconds.</param>
        public IntervalTimer(float seconds) {
            _interval = seconds;
        }

        public void Update() {
            _elapsed += Time.deltaTime;
            if (_elapsed >= _interval) {
                _elapsed -= _interval;
                if (IntervalReached != null) {
                    IntervalReached();
                }
            }
        }
    }
}
