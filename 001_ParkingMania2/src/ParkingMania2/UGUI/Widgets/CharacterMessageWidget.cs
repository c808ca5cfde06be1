/*
 * Queues speech messages of story characters onto visualizers that the base queue widget creates.
 * Each visualizer is filled with its duration, its text and the character's icon from the sprite
 * manager. The flip setting is stored so that visualizers already present and ones created later
 * are mirrored alike.
 */
using ParkingMania2.Economy.Config;
using ParkingMania2.UGUI.Extension;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Speech of a story character: the text with the character's portrait. The bubble is mirrored
    /// with the driving controls.
    /// </summary>
    public class CharacterMessageWidget : AbstractVisualizerPrefabQueueWidget<MessageVisualizerWidget, TextMsgIncome>
    {
        private bool _flipControlEnabled;

        public void AddMessage(string text, float time, string character)
        {
            // The message takes no status kind, only the character, which later picks the icon.
            AddMessage(new TextMsgIncome(text, time, StatusMessageKind.None, character));
        }

        public void SetFlipControlEnabledChanged(bool flipControlEnabled)
        {
            _flipControlEnabled = flipControlEnabled;
            // Flips children that exist now; ones made later get the stored value in
            // CreateVisualizer.
            this.ForEachComponentInChildren<IFlipableWidget>(w => w.FlipHorizontal = flipControlEnabled);
        }

        protected override MessageVisualizerWidget CreateVisualizer()
        {
            var visualizer = base.CreateVisualizer();
            // Visualizers made later follow the current mirroring too.
            visualizer.ForEachComponentInChildren<IFlipableWidget>(w => w.FlipHorizontal = _flipControlEnabled);
            return visualizer;
        }

        protected override void UpdateVisualizer(MessageVisualizerWidget visualizer, TextMsgIncome message)
        {
            base.UpdateVisualizer(visualizer, message);

            visualizer.WaitDuration = message.Duration;
            visualizer.SetText(message.Text);
            visualizer.SetIcon(UGUIRoot.Instance.SpriteManager.GetCharacterIcon(message.Character).Sprite);
        }
    }
}
