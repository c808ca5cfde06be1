/*
 * One tutorial page: its text key, the parameters for that text, and a tooltip tutorial target.
 */
using ParkingMania2.Economy.MVPFramework.View;
using System.Collections.Generic;

namespace ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs
{
    public struct FadeTutorialPage
    {
        public string TextKey;

        public Dictionary<string, object> TextParameters;

        public ITooltipTutorialTarget TooltipTutorialTarget;
    }
}
