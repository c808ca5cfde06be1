/*
 * Supplies queue visualizers by instantiating a serialized prefab under the shared visualizers
 * root, keeping its local layout. Whenever a message is applied, the visualizer moves to the last
 * sibling so the newest one draws above the rest.
 */
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets
{
    public abstract class AbstractVisualizerPrefabQueueWidget<T1, T2> : AbstractVisualizerQueueWidget<T1, T2>
        where T1 : AnimatorVisualizerWidget
        where T2 : AbstractMsgIncome
    {
        [SerializeField]
        protected T1 _visualizerPrefab;

        protected override T1 CreateVisualizer()
        {
            T1 newVisWidget = Object.Instantiate(_visualizerPrefab);
            newVisWidget.transform.SetParent(_visualizerWidgetsRoot, false);
            return newVisWidget.GetComponent<T1>();
        }

        protected override void UpdateVisualizer(T1 visualizer, T2 message)
        {
            base.UpdateVisualizer(visualizer, message);
            visualizer.transform.SetAsLastSibling();
        }
    }
}
