/*
 * Widget contract for a queue of message visualizers. Init, Uninit, Play, Pause, ShowNextMessage,
 * HideAll and DestroyVisualizerQueue drive the queue, and the Has* queries report pending messages
 * and visualizers in each state.
 */
namespace ParkingMania2.UGUI.Widgets
{
    public interface IAbstractVisualizerQueueWidget : IBaseWidget
    {
        bool IsPlaying { get; }

        float FirstMessageIncomeTime { get; }

        void Play();

        void Pause();

        void DestroyVisualizerQueue();

        bool Init();

        bool Uninit();

        bool HasVisibleVisualizer();

        bool HasActiveVisualizer();

        bool HasMessage();

        bool ShowNextMessage();

        void HideAll();

        bool HasIdleVisualizer();

        bool HasShowVisualizer();

        bool HasWaitVisualizer();

        bool HasHideVisualizer();
    }
}
