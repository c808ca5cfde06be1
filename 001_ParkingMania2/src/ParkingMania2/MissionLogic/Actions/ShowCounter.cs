/*
 * A PlayMaker state action that shows or hides the shared Counter object. When the counter is
 * shown, the action passes it the configured current value, required value and title key, and it
 * finishes in the same frame it is entered.
 */
namespace ParkingMania2.MissionLogic.Actions
{
    using HutongGames.PlayMaker;
    using ParkingMania2.MissionLogic.Objects;

    [ActionCategory("PM2 Actions")]
    public class ShowCounter : FsmStateAction
    {
        #region Fields

        [RequiredField]
        public FsmBool Enable;

        public FsmInt CurrentValue;

        public FsmInt RequiredValue;

        public FsmString TitleKey;

        #endregion

        #region Public Methods

        /// <summary>
        /// Every field is reset to a fixed value that is not bound to a variable: the counter is
        /// enabled, both values are zero and the title key is empty.
        /// </summary>
        public override void Reset()
        {
            Enable = new FsmBool();
            Enable.UseVariable = false;
            Enable.Value = true;

            CurrentValue = new FsmInt();
            CurrentValue.UseVariable = false;
            CurrentValue.Value = 0;

            RequiredValue = new FsmInt();
            RequiredValue.UseVariable = false;
            RequiredValue.Value = 0;

            TitleKey = new FsmString();
            TitleKey.UseVariable = false;
            TitleKey.Value = string.Empty;
        }

        public override void OnEnter()
        {
            // The GameObject is toggled first, so a hidden counter keeps the values it last had.
            // Values are written only while the Counter component's enabled flag is set.
            Counter.Instance.gameObject.SetActive(Enable.Value);
            if (Counter.Instance.enabled)
            {
                Counter.Instance.CurrentValue = CurrentValue.Value;
                Counter.Instance.RequiredValue = RequiredValue.Value;
                // The key is wrapped in ampersands before it is handed over, so a TitleKey of
                // "Goal" reaches the counter as "&Goal&", and an empty key becomes "&&".
                Counter.Instance.TitleKey = string.Format("&{0}&", TitleKey.Value);
            }

            Finish();
        }

        #endregion
    }
}
