using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Slot that holds one card view: the view is moved under the slot's card root and centred.
    /// </summary>
    public class CardWidget : BaseWidget
    {
        [SerializeField]
        private Transform _cardViewRoot;

        public void SetCardView(IAbstractCardView view)
        {
            Transform viewTransform = ((Component)view).transform;
            _cardViewRoot.AddChild(viewTransform, false);
            viewTransform.localPosition = Vector3.zero;
            viewTransform.localScale = Vector3.one;
        }
    }
}
