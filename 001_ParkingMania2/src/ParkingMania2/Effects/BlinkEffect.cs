using UnityEngine;

namespace ParkingMania2.Effects
{
    /// <summary>
    /// Blinks the renderers of its object for Length seconds, then shows them as they were and
    /// removes itself.
    /// </summary>
    public class BlinkEffect : MonoBehaviour
    {
        /// <summary>
        /// Seconds the renderers stay hidden, and then shown, in one blink.
        /// </summary>
        private const float BlinkPeriod = 0.1f;

        private Renderer[] _renderers;
        private bool[] _enabled;
        private float _elapsed;

        /// <summary>
        /// Duration of the blinking in seconds.
        /// </summary>
        public float Length { get; set; }

        private void Awake()
        {
            _renderers = GetComponentsInChildren<Renderer>();
            _enabled = new bool[_renderers.Length];
            for (var i = 0; i < _renderers.Length; i++)
            {
                _enabled[i] = _renderers[i].enabled;
            }
        }

        private void Update()
        {
            _elapsed += Time.deltaTime;
            if (_elapsed >= Length)
            {
                Destroy(this);
                return;
            }

            var visible = Mathf.FloorToInt(_elapsed / BlinkPeriod) % 2 == 1;
            for (var i = 0; i < _renderers.Length; i++)
            {
                if (_renderers[i] != null)
                    _renderers[i].enabled = visible && _enabled[i];
            }
        }

        private void OnDestroy()
        {
            for (var i = 0; i < _renderers.Length; i++)
            {
                if (_renderers[i] != null)
                    _renderers[i].enabled = _enabled[i];
            }
        }
    }
}
