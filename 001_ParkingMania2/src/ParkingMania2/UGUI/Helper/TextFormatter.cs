using System;

namespace ParkingMania2.UGUI.Helper
{
    /// <summary>
    /// Formats numbers and times for the UI.
    /// </summary>
    public class TextFormatter
    {
        private static TextFormatter _instance;

        public static TextFormatter Instance
        {
            get { return _instance ?? (_instance = new TextFormatter()); }
        }

        /// <summary>
        /// Remaining time as hours, minutes and seconds, rounded up to the whole second so a
        /// countdown reads 00:00:00 only at its end: 3661.2 gives "01:01:02". Hours go past 24.
        /// </summary>
        public string FormatTimeHhMmSs(float seconds)
        {
            long total = Math.Max(0L, (long)Math.Ceiling(seconds));
            return string.Format("{0:00}:{1:00}:{2:00}", total / 3600, total / 60 % 60, total % 60);
        }
    }
}
