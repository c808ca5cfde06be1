/*
 * Tutorial placeholder whose CanStart is always false, overriding the base checks, while
 * completing and resetting work as in the base class.
 */
namespace ParkingMania2.Economy.Existing
{
    public class TutorialStub : Tutorial
    {
        public TutorialStub()
        {

        }

        public TutorialStub(TutorialType tutorialType, bool isCompleted = false)
            : base(tutorialType, isCompleted)
        {

        }

        public override bool CanStart
        {
            get { return false;  }
        }
    }
}
