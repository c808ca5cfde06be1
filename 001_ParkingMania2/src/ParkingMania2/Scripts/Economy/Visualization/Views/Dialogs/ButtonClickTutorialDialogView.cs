using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using UnityEngine;

namespace ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs
{
    /// <summary>
    /// Points an arrow at the game button the player is to press; the dialog has no button of its
    /// own.
    /// </summary>
    public class ButtonClickTutorialDialogView : AbstractDialogView, IButtonClickTutorialDialogView
    {
        #region Fields

        [SerializeField]
        private RectTransform _arrow;

        #endregion

        protected override IEntityPresenter CreatePresenter()
        {
            return new ButtonClickTutorialDialogPresenter(this);
        }

        #region IButtonClickTutorialDialogView

        public void SetTutorialButton(IViewButton button)
        {
            ITooltipTutorialTarget target = button.GetTooltipTutorialTarget();
            _arrow.position = target.GetArrowPosition().ToVector3();
            _arrow.localScale = target.GetArrowScale().ToVector3();
            _arrow.localRotation = Quaternion.Euler(0f, 0f, target.GetArrowAngle());
        }

        #endregion
    }
}
