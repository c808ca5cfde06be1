/*
 * World-anchored UI element that shows an icon chosen by IconEnum. It is sized from the icon
 * sprite's height, scaled from a 768-pixel reference height to the canvas pixel height.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.World
{
    public class UI_WorldObjectImage : UI_WorldObject
    {
        public Image Icon;

        virtual public IconEnum IconEnum
        {
            set
            {
                switch (value)
                {
                    // None hides the icon. Any other value whose sprite lookup returns null also
                    // leaves the icon hidden.
                    case IconEnum.None:
                        Icon.enabled = false;
                        break;
                    default:
                        {
                            var sprite = UGUIRoot.Instance.SpriteManager.GetParkingIndicatorIcon(value).Sprite;
                            if (sprite == null)
                            {
                                Icon.enabled = false;
                            }
                            else
                            {
                                Icon.sprite = sprite;
                                Icon.enabled = true;
                            }
                        }
                        break;
                }
            }
        }

        protected override float GetActualSize()
        {
            TorralioLogger.Log("Icon.sprite.rect.height " + Icon.sprite.rect.height + " Canvas.pixelRect.height " + Canvas.pixelRect.height);

            //768.0f - основная дефолтная высота
            return Icon.sprite.rect.height * Canvas.pixelRect.height / 768.0f;
        }

        virtual public void Show(Vector3 offset, IconEnum iconEnum)
        {
            // Set before base.Show because Show calls GetActualSize, which reads the new sprite.
            IconEnum = iconEnum;
            base.Show(offset);
        }
    }
}
