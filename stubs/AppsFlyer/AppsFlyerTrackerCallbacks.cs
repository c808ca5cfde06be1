// Stand-in for the AppsFlyer attribution SDK: the receiver of the tracker's callbacks. No
// conversion data arrives here, so the media source and campaign stay empty.
public class AppsFlyerTrackerCallbacks
{
    public static string AfMediaSourceAndCampaign = string.Empty;
}
