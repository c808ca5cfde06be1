namespace ParkingMania2.Economy.Visualization.Views
{
    public static class ViewExtensions
    {
        /// <summary>
        /// Every view is an AbstractView component; null stays null.
        /// </summary>
        public static AbstractView ToAbstractView(this IView view)
        {
            return view as AbstractView;
        }
    }
}
