/*
 * Holds the camera preferences, a mode flag and a camera type, in serializable fields behind
 * properties that raise a change event only when the stored value actually differs. Reset restores
 * the defaults through those same setters, so subscribers hear only about fields that really
 * change. Clone produces a shallow copy.
 */
namespace ParkingMania2.Settings
{
    using System;

    [FullSerializer.fsObject]
    [Serializable]
    public class CameraSettings : System.ICloneable
    {
        [FullSerializer.fsProperty]
        public bool _cameraMode;

        [FullSerializer.fsProperty]
        public EnumCameraType _cameraType = EnumCameraType.ShiftingTrackPoint;

        public bool CameraMode
        {
            get
            {
                return this._cameraMode;
            }
            set
            {
                if (this._cameraMode != value)
                {
                    this._cameraMode = value;
                    if (CameraModeChanged != null)
                    {
                        this.CameraModeChanged(this._cameraMode);
                    }
                }
            }
        }

        public EnumCameraType CameraType
        {
            get
            {
                return this._cameraType;
            }
            set
            {
                if (this._cameraType != value)
                {
                    this._cameraType = value;
                    if (CameraTypeChanged != null)
                    {
                        this.CameraTypeChanged(this._cameraType);
                    }
                }
            }
        }

        public event System.Action<bool> CameraModeChanged;

        public event System.Action<EnumCameraType> CameraTypeChanged;

        /// <summary>
        /// The field initializers already hold the values Reset assigns, and no handler can be
        /// attached yet, so this Reset raises no events.
        /// </summary>
        public CameraSettings()
        {
            this.Reset();
        }

        public void Reset()
        {
            this.CameraType = EnumCameraType.ShiftingTrackPoint;
            this.CameraMode = false;
        }

        object System.ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// MemberwiseClone also copies the event backing delegates, so handlers attached to the
        /// original are invoked when the copy's properties change.
        /// </summary>
        public CameraSettings Clone()
        {
            return (CameraSettings) base.MemberwiseClone();
        }
    }
}
