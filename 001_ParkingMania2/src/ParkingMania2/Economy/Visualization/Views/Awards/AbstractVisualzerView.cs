using ParkingMania2.UGUI.Widgets;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Awards
{
    /// <summary>
    /// View that plays its content through a visualizer widget.
    /// </summary>
    public abstract class AbstractVisualzerView<T> : AbstractView
        where T : AbstractVisualizerWidget
    {
        [SerializeField]
        protected T _visualizer;
    }
}
