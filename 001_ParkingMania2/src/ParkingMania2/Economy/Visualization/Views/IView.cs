/*
 * Base contract for every view: activation with an IsActiveChanged event, destruction with an
 * optional disable, an id set together with an instantiated flag, a usage counter and a tooltip
 * tutorial target. IVisualizer holds a settable VisualizerState with a StateChanged event, plus
 * pause, play and its own destruction with a VisualizerDestroyed event.
 */
using System;
using ParkingMania2.Economy.Core.Abstract;
using ParkingMania2.Economy.MVPFramework.View;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IView
		{
				event Action<bool> IsActiveChanged;

				void SetActive(bool active);

				bool IsViewActive { get; }

				void DestroyView(bool andDisable = false);

				string Id { get; set; }

				string FullInterfaceTypeName { get; set; }
				
				bool IsInstantiated { get; }

				bool IsInitialized { get; }

				bool IsViewDestroyed { get; }

				void SetId(string id, bool isInstantiated = true);

				int UsageCounter { get; set; }

				ITooltipTutorialTarget GetTooltipTutorialTarget();
		}

		/// <summary>
		/// Idle is 0, which is the value of an unset state.
		/// </summary>
		public enum VisualizerState
		{
				Idle,
				Show,
				Wait,
				Hide
		}

		public interface IVisualizer
		{
				event Action<IVisualizer> StateChanged;
				event Action VisualizerDestroyed;
				VisualizerState State { get; set; }
				bool IsPlaying { get; }
				void Pause();
				void Play();
				void DestroyVisualizer();
		}
}
