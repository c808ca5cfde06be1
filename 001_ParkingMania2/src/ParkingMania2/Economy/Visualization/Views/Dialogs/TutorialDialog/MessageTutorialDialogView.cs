using System;
using System.Text.RegularExpressions;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Extension;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Dialogs.TutorialDialog
{
	/// <summary>
	/// Tutorial message told by a character. The localized text is split into pages at its
	/// &lt;page&gt; tags; Next is passed on as an event and the Android back button turns back a
	/// page.
	/// </summary>
	public class MessageTutorialDialogView : AbstractDialogView, IMessageTutorialDialogView
	{
		private static readonly Regex PageTag = new Regex("<page>");

		#region Fields

		[SerializeField]
		private LocalizedText _textLabel;

		[SerializeField]
		private Image _characterImage;

		[SerializeField]
		private SimpleButton _nextButton;

		#endregion

		public event Action NextButtonClicked;

		protected override IEntityPresenter CreatePresenter()
		{
			return new MessageTutorialDialogPresenter(this);
		}

		#region IMessageTutorialDialogView

		/// <summary>
		/// A new text starts at its first page.
		/// </summary>
		public void SetTextKey(string sourceString)
		{
			_textLabel.TextComponent.pageToDisplay = 1;
			_textLabel.SourceString = sourceString;
		}

		/// <summary>
		/// An unknown or empty name shows the default character.
		/// </summary>
		public void SetCharacterName(string characterName)
		{
			_characterImage.sprite = UGUIRoot.Instance.SpriteManager.GetCharacterBrif(characterName ?? string.Empty).Sprite;
		}

		public void NextPage()
		{
			SetSelectedPage(GetSelectedPage() + 1);
		}

		public void PreviousPage()
		{
			SetSelectedPage(GetSelectedPage() - 1);
		}

		public int GetSelectedPage()
		{
			return _textLabel.TextComponent.pageToDisplay - 1;
		}

		public int GetPageCount()
		{
			return PageTag.Matches(_textLabel.TextComponent.text ?? string.Empty).Count + 1;
		}

		public void OnAndroidBackButtonClick()
		{
			PreviousPage();
		}

		#endregion

		#region Unity event methods

		protected override void OnEnable()
		{
			base.OnEnable();
			_nextButton.ButtonClicked += OnNextButtonClicked;
		}

		protected override void OnDisable()
		{
			_nextButton.ButtonClicked -= OnNextButtonClicked;
			base.OnDisable();
		}

		#endregion

		private void SetSelectedPage(int pageIndex)
		{
			_textLabel.TextComponent.pageToDisplay = Mathf.Clamp(pageIndex, 0, GetPageCount() - 1) + 1;
		}

		private void OnNextButtonClicked()
		{
			var handler = NextButtonClicked;
			if (handler != null)
			{
				handler();
			}
		}
	}
}
