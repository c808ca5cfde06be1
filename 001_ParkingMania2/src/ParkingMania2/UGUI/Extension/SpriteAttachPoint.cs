/*
 * Serializable key and local 2D position that name an attach point on a sprite, so Unity can store
 * it in component data.
 */
using System;
using UnityEngine;

namespace ParkingMania2.UGUI.Extension
{
    [Serializable]
    public struct SpriteAttachPoint
    {
        public string Key;

        public Vector2 LocalPosition;
    }
}
