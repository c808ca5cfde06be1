namespace ParkingMania2.LocalizationSystem
{
    /// <summary>
    /// Keys for the tips of the loading window. General tips are numbered from 1, and their count
    /// is read from the loaded language, so adding a tip needs no code change.
    /// </summary>
    public static class LoadingMenuWindowKeyBuilder
    {
        private const string TipPrefix = "prefabs.windows.loadingWindow.tip_";

        public static int GetTipCount()
        {
            return Localization.Instance.GetStartWithKeyCount(TipPrefix);
        }

        public static string BuildTipKey(int index)
        {
            return $"&{TipPrefix}{index}&";
        }

        /// <summary>
        /// The ad tips sit outside TipPrefix, so GetTipCount does not count them.
        /// </summary>
        public static string BuildTipKeyShowHideAd(bool show)
        {
            return show ? "&prefabs.windows.loadingWindow.ad_show_tip&" : "&prefabs.windows.loadingWindow.ad_hide_tip&";
        }
    }
}
