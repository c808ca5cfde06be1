/*
 * Asset holding a list of entries, one per key, each giving the sprites and text colors for a
 * mission's required item in a positive and a negative state, with white and red as the default
 * text colors.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using ParkingMania2.UGUI.Extension;

namespace ParkingMania2.UGUI.Settings
{
    [Serializable]
    public class RequiredItemSettings : ScriptableObject
    {
        public List<MissionRequiredItemSettings> MissionRequiredItemSettingsList;

        [Serializable]
        public class MissionRequiredItemSettings
        {
            public string Key;
            public Sprite PositiveSprite;
            public Sprite NegativeSprite;
            public Color PositiveTextColor = Color.white;
            public Color NegativeTextColor = Color.red;
        }
    }
}
