/*
 * Tutorial that can start only when the base checks pass and the analytics singleton reports
 * CanSavePlayer as false.
 */
namespace ParkingMania2.Economy.Existing
{
    public class CloudTutorial : Tutorial
    {
        public CloudTutorial()
        {

        }

        public CloudTutorial(TutorialType tutorialType, bool isCompleted = false)
            : base(tutorialType, isCompleted)
        {

        }

        public override bool CanStart
        {
            get { return base.CanStart && InternalCanStart();  }
        }

        private bool InternalCanStart()
        {
            return !AmazonMobileAnalytics.Instance.CanSavePlayer;
        }
    }
}
