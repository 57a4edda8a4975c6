// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad service; Show says on the console that an ad was shown.
namespace UnityEngine.Advertisements;

public static class Advertisement
{
    static bool initialized;

    public static bool isSupported => true;
    public static bool allowPrecache { get; set; }

    public static void Initialize(string appId, bool testMode) => initialized = true;

    public static bool isReady() => initialized;

    public static void Show() => System.Console.WriteLine("advertisement shown");
}
