using ParkingMania2.UGUI.Widgets;
using UnityEngine;
using Xunit;

namespace ParkingMania2.Tests
{
    // The visualizer queue: messages are shown one after another, each visualizer running
    // through show, wait and hide before it is reused for the next message.
    public class WidgetTests
    {
        private class Message : AbstractMsgIncome
        {
            public Message(float duration) : base(duration) { }
        }

        private class Queue : AbstractVisualizerPrefabQueueWidget<AnimatorVisualizerWidget, Message>
        {
            public void Setup(AnimatorVisualizerWidget prefab)
            {
                _visualizerPrefab = prefab;
                _visualizerWidgetsRoot = transform;
            }

            public void Add(float duration) => AddMessage(new Message(duration));

            protected override void UpdateVisualizer(AnimatorVisualizerWidget visualizer, Message message)
            {
                base.UpdateVisualizer(visualizer, message);
                visualizer.WaitDuration = message.Duration;
            }
        }

        [Fact]
        public void QueueShowsMessagesOneAfterAnother()
        {
            var queue = new GameObject("Queue", typeof(RectTransform)).AddComponent<Queue>();
            queue.Setup(new GameObject("Visualizer", typeof(RectTransform)).AddComponent<AnimatorVisualizerWidget>());
            Assert.True(queue.Init());
            Assert.False(queue.Init());
            Assert.Equal(float.PositiveInfinity, queue.FirstMessageIncomeTime);

            queue.Add(0.5f);
            queue.Add(0.5f);
            Assert.True(queue.ShowNextMessage());
            // The second waits while the first is on screen.
            Assert.False(queue.ShowNextMessage());
            Assert.True(queue.HasMessage());
            Assert.True(queue.HasActiveVisualizer());

            // 0.3 s show, 0.5 s wait, 0.3 s hide at 30 frames a second.
            PlayerLoop.RunFrames(40);
            Assert.False(queue.HasVisibleVisualizer());
            Assert.True(queue.ShowNextMessage());
            Assert.False(queue.HasMessage());
            Assert.Single(queue.GetComponentsInChildren<AnimatorVisualizerWidget>(true));
        }
    }
}
