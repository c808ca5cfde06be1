namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Visualizer that plays the award views queued in its VisualizerQueueWidget one after
    /// another, as one message of an outer queue.
    /// </summary>
    public class QueueVisualizerWidget : AbstractQueueVisualizerWidget<VisualizerQueueWidget>
    {
    }
}
