/*
 * Mission difficulty, from Easy to Impossible as 0 to 3.
 */
namespace ParkingMania2.Economy.Missions {
    public enum Difficulty : int {
        Easy,
        Normal,
        Hard,
        Impossible
    }
}
