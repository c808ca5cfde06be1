namespace ParkingMania2.Economy.Core.Fsm
{
    using ParkingMania2.Economy.MVPFramework.View;

    /// <summary>
    /// A tutorial message given as a localization key, said by the named character.
    /// </summary>
    public class ShowMessageTutorialDialogControlEvent : ShowDialogControlEvent
    {
        public readonly string TextKey;

        public readonly string CharacterName;

        public ShowMessageTutorialDialogControlEvent(string textKey, string characterName) : base(DialogType.MessageTutorial)
        {
            TextKey = textKey;
            CharacterName = characterName;
        }
    }
}
