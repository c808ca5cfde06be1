/*
 * Panel with a title label and a container that takes view objects as children. SetViews casts
 * each view to AbstractView, so any other IView throws InvalidCastException, then passes their
 * transforms to the AddChilds extension.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.UGUI.Extension;
using TMPro;
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets
{
	public class ViewGroupWidget : BaseWidget
	{
		#region Fields

		[SerializeField]
		private TextMeshProUGUI _titleLabel;
		[SerializeField]
		private Transform _missionViewsRoot;

		#endregion

		#region Public methods

		public void SetTitleText(string text)
		{
			this._titleLabel.text = text;
		}

		public void SetViews(IEnumerable<IView> views) =>
			this._missionViewsRoot.AddChilds(views.Cast<AbstractView>().Select(x => x.transform), false);

		#endregion
	}
}
