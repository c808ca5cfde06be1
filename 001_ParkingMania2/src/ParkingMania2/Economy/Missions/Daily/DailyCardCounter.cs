/*
 * Tracks a daily goal of gaining cards that Card can merge with, counting them from the player's
 * CardsGrantedChanged event while a fitting vehicle is selected. Initialize subscribes and
 * Uninitialize unsubscribes, each only after the base call succeeds, and every counted grant
 * raises Changed.
 */
using FullSerializer;
using ParkingMania2.Economy.Cards;

namespace ParkingMania2.Economy.Missions.Daily
{
    /// <summary>
    /// Goal: collect RequiredCount cards that merge with Card.
    /// </summary>
    [fsObject]
    public class DailyCardCounter : DailyMissionElement
    {
        public ICard Card { get; set; }

        public int RequiredCount { get; set; }

        public int CompletedCount { get; set; }

        public override bool IsComplete
        {
            get { return CompletedCount >= RequiredCount; }
        }

        public override bool Initialize()
        {
            if (!base.Initialize())
                return false;

            PlayerManager.Instance.Player.CardsGrantedChanged += OnCardsGrantedChanged;
            return true;
        }

        public override bool Uninitialize()
        {
            if (!base.Uninitialize())
                return false;

            PlayerManager.Instance.Player.CardsGrantedChanged -= OnCardsGrantedChanged;
            return true;
        }

        private void OnCardsGrantedChanged(ICard card, long total, long previous)
        {
            if (card != null && Card != null && Card.CanMerge(card) && IsSelectedVehicleFit)
            {
                // Adds the difference between the new and old totals, e.g. a total of 7 after 4
                // adds 3; the cast to int narrows the long difference.
                CompletedCount += (int) (total - previous);
                Change();
            }
        }
    }
}
