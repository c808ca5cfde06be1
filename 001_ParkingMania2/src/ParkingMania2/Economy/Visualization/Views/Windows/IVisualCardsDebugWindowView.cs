/*
 * Declares a debug window that receives visual upgrade card views grouped under string keys, with
 * one sequence per key.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Cards;
using System.Collections.Generic;

namespace ParkingMania2.Economy.Visualization.Views.Windows
{
    public interface IVisualCardsDebugWindowView : IAbstractWindowView, IAndroidBackButtonProcessView
    {
        void SetVisualCardViews(Dictionary<string, IEnumerable<IAbstractVisualUpgradeCardView>> groups);
    }
}
