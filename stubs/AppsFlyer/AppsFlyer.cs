// Stand-in for the AppsFlyer attribution SDK: no tracker runs here, so there is no id.
public class AppsFlyer
{
    /// <summary>
    /// The install's AppsFlyer id, or null before the tracker has one.
    /// </summary>
    public static string getAppsFlyerId()
    {
        return null;
    }
}
