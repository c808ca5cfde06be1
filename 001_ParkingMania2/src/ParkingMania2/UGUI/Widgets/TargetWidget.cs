/*
 * A widget that carries an inspector-set string tag. Target returns this object's own transform,
 * so whatever reads the widget gets the position of the widget itself.
 */
namespace ParkingMania2.UGUI.Widgets
{
    using UnityEngine;


    public class TargetWidget : BaseWidget
    {
        #region Non-public variables
        [SerializeField]
        private string _tag;
        #endregion

        #region Properties
        public string Tag
        {
            get
            {
                return this._tag;
            }
            set
            {
                this._tag = value;
            }
        }
        public Transform Target
        {
            get
            {
                return this.transform;
            }
        }
        #endregion
    }
}
