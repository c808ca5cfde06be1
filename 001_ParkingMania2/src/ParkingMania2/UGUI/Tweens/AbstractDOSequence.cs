/*
 * Base for tweens whose DOTween object is a Sequence.
 */
using DG.Tweening;

namespace ParkingMania2.UGUI.Tweens
{
    public abstract class AbstractDOSequence : AbstractDOTween<Sequence>
    {
    }
}
