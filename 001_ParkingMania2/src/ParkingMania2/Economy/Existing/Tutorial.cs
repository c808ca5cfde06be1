/*
 * Base tutorial that tracks completion and progress and uses the player's ActiveTutorial as one
 * shared slot. Starting claims the slot, completing releases it, and resetting releases it only if
 * this tutorial holds it. IsCompleted is saved but IsInProgress is fsIgnore, so after a reload a
 * tutorial that was running is neither in progress nor complete.
 */
using System;
using FullSerializer;

namespace ParkingMania2.Economy.Existing
{
    [fsObject]
    public class Tutorial
    {
        public TutorialType TutorialType;

        public Tutorial()
        {

        }

        public Tutorial(TutorialType tutorialType, bool isComplete = false)
        {
            TutorialType = tutorialType;
            IsCompleted = isComplete;
        }

        public bool IsCompleted { get; set; }

        [fsIgnore]
        public bool IsInProgress { get; protected set; }

        public event Action<Tutorial> Started;
        public event Action<Tutorial> Completed;
        public event Action<Tutorial> Reseted;

        public virtual bool CanStart
        {
            // Requires the shared slot to be empty, so only one tutorial passes this check at a
            // time. StartTutorial itself checks only its own flags.
            get { return !IsCompleted && !IsInProgress && PlayerManager.Instance.Player.ActiveTutorial == null; }
        }

        public virtual bool CanComplete
        {
            get { return !IsCompleted && IsInProgress && PlayerManager.Instance.Player.ActiveTutorial == this; }
        }

        public virtual bool CanSkip
        {
            get { return true; }
        }

        public virtual void StartTutorial()
        {
            if (IsCompleted || IsInProgress) return;

            PlayerManager.Instance.Player.ActiveTutorial = this;
            IsInProgress = true;
            if (Started != null)
                Started(this);
        }

        public virtual void CompleteTutorial()
        {
            // Does nothing unless the tutorial is running and not yet completed.
            if (IsCompleted || !IsInProgress) return;

            PlayerManager.Instance.Player.ActiveTutorial = null;
            IsCompleted = true;
            IsInProgress = false;
            if (Completed != null)
                Completed(this);
        }

        public virtual void ResetTutorial()
        {
            if (PlayerManager.Instance.Player.ActiveTutorial == this)
                PlayerManager.Instance.Player.ActiveTutorial = null;

            IsCompleted = false;
            IsInProgress = false;
            if (Reseted != null)
                Reseted(this);
        }
    }
}
