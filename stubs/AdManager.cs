// Stand-in for the ad service. Its config is ready at once, with ads closed and cfg1_info.sh 0
// until a test sets them; LoadPopAd() only records and logs the request and shows nothing.
using UnityEngine;

public class AdManager
{
    public static AdManager Instance { get; private set; } = new AdManager();

    public class Config
    {
        public int sh;
    }

    public bool isConfigReady = true;
    public bool isAdOpened;
    public Config cfg1_info = new Config();
    /// <summary>Host side: how many pop ads were asked for.</summary>
    public int popAdRequests;

    public void LoadPopAd()
    {
        popAdRequests++;
        Debug.Log("AdManager: pop ad requested (none shown)");
    }

    internal static void Reset() => Instance = new AdManager();
}
