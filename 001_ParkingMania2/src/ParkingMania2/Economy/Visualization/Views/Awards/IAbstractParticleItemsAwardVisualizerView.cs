/*
 * Adds a player item bar, set through SetItemContainerBar, and parameterless events for showing or
 * hiding that bar, for the award being applied and for the particle animation completing.
 */
using System;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Items;

namespace ParkingMania2.Economy.Visualization.Views.Awards
{
		public interface IAbstractParticleItemsAwardVisualizerView : IAbstractItemsAwardVisualizerView
		{
				event Action ShowItemBar;
				event Action HideItemBar;
				event Action AwardApplied;
				event Action ItemParticleAnimationCompleted;

				void SetItemContainerBar(IAbstractPlayerItemBarView view);
		}
}
