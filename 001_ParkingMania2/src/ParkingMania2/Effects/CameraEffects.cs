using System;
using UnityEngine;

namespace ParkingMania2.Effects
{
    /// <summary>
    /// Post effects of the main camera: bloom and the night tint. EnvironmentManager sets them as
    /// the day passes; rendering reads them.
    /// </summary>
    public class CameraEffects : MonoBehaviour
    {
        [Serializable]
        public class BloomSettings
        {
            public bool IsEnabled;
            public int ResolutionDivider = 4;
            public float BlurWidth = 6f;
            public float Intensity = 0.3f;
            public float Threshhold = 0.4f;
            public int BlurPasses = 1;
        }

        [Serializable]
        public class NightSettings
        {
            public bool IsEnabled;
            public float LightForce;
            public Color AmbientColor = Color.white;
        }

        [SerializeField]
        private BloomSettings _bloom = new BloomSettings();

        [SerializeField]
        private NightSettings _night = new NightSettings();

        public BloomSettings Bloom
        {
            get { return _bloom; }
        }

        public NightSettings Night
        {
            get { return _night; }
        }
    }
}
