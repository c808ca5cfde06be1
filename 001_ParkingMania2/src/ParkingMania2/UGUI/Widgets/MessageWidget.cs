using ParkingMania2.Economy.Config;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Status messages of the game screen, keyed by their text. Each shows for its own time with
    /// the icon of its status kind.
    /// </summary>
    public class MessageWidget : AbstractVisualizerPrefabQueueWidget<MessageVisualizerWidget, TextMsgIncome>
    {
        public void AddMessage(string key, float time, StatusMessageKind kind)
        {
            AddMessage(new TextMsgIncome(key, time, kind));
        }

        /// <summary>
        /// Drops the queued messages with this text and hides the shown one.
        /// </summary>
        public void RemoveMessage(string key)
        {
            RemoveMessages(m => m.Text == key);
        }

        protected override void UpdateVisualizer(MessageVisualizerWidget visualizer, TextMsgIncome message)
        {
            base.UpdateVisualizer(visualizer, message);

            visualizer.WaitDuration = message.Duration;
            visualizer.SetText(message.Text);
            // Kinds without an icon (None among them) show the text alone.
            visualizer.SetIcon(UGUIRoot.Instance.SpriteManager.GetImageByStatusMessageKind(message.Kind).Sprite);
        }
    }
}
