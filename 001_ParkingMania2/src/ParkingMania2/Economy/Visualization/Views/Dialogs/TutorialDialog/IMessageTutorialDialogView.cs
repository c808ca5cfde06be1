/*
 * Tutorial dialog that shows text by key together with a character name. It supports paged
 * navigation through next and previous page calls, plus the current page index and the page count.
 * Its base interface lives in a separate namespace and is written fully qualified.
 */
namespace ParkingMania2.Economy.Visualization.Views.Dialogs.TutorialDialog
{
	public interface IMessageTutorialDialogView : ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs.IAbstractTutorialDialogView
	{
		void			SetTextKey(string sourceString);
		void			SetCharacterName(string characterName);

		void			NextPage();
		void			PreviousPage();
		
		int				GetSelectedPage();
		int				GetPageCount();
	}
}
