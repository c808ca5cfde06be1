using System.Linq;
using UnityEngine;


namespace ParkingMania2.UGUI.Extension
{
    [System.Serializable]
    public struct ExtendedSprite
    {
        public Sprite Sprite;
        public SpriteAttachPoint[] AttachPoints;

        public Vector2 GetAttachPoint(string key)
        {
            // Throws when no point has the key; with duplicate keys the first one wins.
            return AttachPoints.First(x=>x.Key == key).LocalPosition;
        }
    }
}
