/*
 * Wraps a world-object button so that disposing the wrapper, for example at the end of a using
 * block, hides the button. A null button makes Dispose do nothing.
 */
using System;
using ParkingMania2.UGUI.World;

namespace ParkingMania2.MissionLogic.Actions
{
    public class ButtonDisposable : IDisposable
    {
        private UI_WorldObjectButton _button;

        public ButtonDisposable(UI_WorldObjectButton button)
        {
            _button = button;
        }

        public void Dispose()
        {
            if (_button != null)
            {
                _button.Hide();
            }
        }
    }
}
