/*
 * Button that shows a solid colour swatch and a selected state.
 */
using ParkingMania2.UGUI.Extension;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Widgets
{
    public class ColorButton : SimpleButton
    {
        [SerializeField] private Image _faceImage;
        
        
        public void SetContent(Color color, bool isSelected)
        {
            // Alpha is forced to 1, so translucent colours are drawn opaque.
            color.a = 1;
            _faceImage.color = color;
            AnimatorStateSaver.SetBool("IsSelected", isSelected);
        }
    }
}
