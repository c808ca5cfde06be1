using UnityEngine;

namespace ParkingMania2.Effects
{
    /// <summary>
    /// Outline of an object drawn in Color, as the mission logic asks: always, only where the
    /// object is visible, or only where other geometry hides it.
    /// </summary>
    public class SilhouetteEffect : MonoBehaviour
    {
        public enum VisibiltyType
        {
            Always,
            Visible,
            Blocked
        }

        public Color Color = Color.white;

        public VisibiltyType Visibilty = VisibiltyType.Blocked;
    }
}
