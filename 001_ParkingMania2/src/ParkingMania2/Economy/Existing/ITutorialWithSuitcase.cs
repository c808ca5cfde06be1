/*
 * A tutorial with an award suitcase and a settable flag recording whether that suitcase was
 * gifted.
 */
using ParkingMania2.Economy.Award;

namespace ParkingMania2.Economy.Existing {

    public interface ITutorialWithSuitcase {
        Suitcase TutorialAwardSuitcase { get; }

        bool IsSuitcaseAlreadyGifted { get; set; }
    }

}
