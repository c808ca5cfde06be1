using ParkingMania2.Economy.Config;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// A queued text message: its text (or localization key), the status kind that picks its icon
    /// and, for character messages, the speaking character.
    /// </summary>
    public class TextMsgIncome : AbstractMsgIncome
    {
        public TextMsgIncome(string text, float duration, StatusMessageKind kind, string character = null)
            : base(duration)
        {
            Text = text;
            Kind = kind;
            Character = character;
        }

        public string Text { get; private set; }

        public StatusMessageKind Kind { get; private set; }

        public string Character { get; private set; }
    }
}
