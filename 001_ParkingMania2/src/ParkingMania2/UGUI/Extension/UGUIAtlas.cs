using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace ParkingMania2.UGUI.Extension
{
    /// <summary>
    /// Finds sprites by name and pairs each one with its attach-point settings.
    /// </summary>
    public class UGUIAtlas : MonoBehaviour
    {
        [SerializeField]
        private Sprite[] _sprites;

        [SerializeField]
        private ExtendedSprite[] _settings;

        private Dictionary<string, Sprite> _spriteName = new Dictionary<string, Sprite>();
        private Dictionary<Sprite, ExtendedSprite> _spriteSettings = new Dictionary<Sprite, ExtendedSprite>();

        private void Awake()
        {
            foreach (var sprite in _sprites)
            {
                if (sprite == null)
                {
                    TorralioLogger.Warn("Empty sprite, remove me in " + name, null);
                    continue;
                }

                // Add throws on a duplicate key, so sprite names must be unique within _sprites.
                _spriteName.Add(sprite.name, sprite);
            }

            foreach (var settings in _settings)
            {
                // A Sprite that appears in two settings entries also throws here.
                _spriteSettings.Add(settings.Sprite, settings);
            }
         }

        public IEnumerable<Sprite> GetSprites()
        {
            // Returns a copy, so callers cannot change the stored array.
            return _sprites.ToArray();
        }

        public void SetSprites(IEnumerable<Sprite> sprites)
        {
            // The lookups are built only in Awake, so sprites set later are not found by name.
            _sprites = sprites.ToArray();
        }

        /// <summary>
        /// Retrun extended sprite.
        /// </summary>
        /// <param name="name">Sprite name</param>
        /// <returns>Extended sprite</returns>
        public ExtendedSprite GetSpriteByName(string name)
        {
            return GetExtendedSprite(name);
        }


        private ExtendedSprite GetExtendedSprite(string name)
        {
            Sprite sprite = null;
            if (_spriteName.TryGetValue(name, out sprite))
            {
                return GetExtendedSprite(sprite);
            }
            // An unknown name gives a default struct with a null Sprite and null AttachPoints.
            return default(ExtendedSprite);
        }


        private ExtendedSprite GetExtendedSprite(Sprite sprite)
        {
            ExtendedSprite settings;
            // A sprite with no settings still comes back with its Sprite set and AttachPoints
            // null.
            _spriteSettings.TryGetValue(sprite, out settings); 
            settings.Sprite = sprite;
            return settings;
        }
    }
}
