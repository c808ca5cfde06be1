using System;
using UnityEngine;

namespace ParkingMania2.Engine.Effects
{
    /// <summary>
    /// Material of skid marks; DriftOnly marks are left only while the wheels slide sideways.
    /// </summary>
    [Serializable]
    public class SkidEffectMaterial
    {
        public bool DriftOnly { get; set; }

        public Material SkidMaterial { get; set; }
    }
}
