namespace ParkingMania2.Economy.Visualization.Views.Windows
{
}
