namespace ParkingMania2
{
    /// <summary>
    /// Camera behaviour chosen in the settings and applied by CameraMovement: the fixed angles
    /// place the camera around the car, FreeMove and RightClickMove let the player turn it.
    /// </summary>
    public enum EnumCameraType
    {
        ShiftingTrackPoint,

        Mobile,

        Left,

        Right,

        ForwardLeft,

        ForwardRight,

        FreeMove,

        RightClickMove
    }
}
