// Stand-in for the Appodeal ad service: the initialised ad types are loaded at once, and a rewarded
// video plays to its end the moment it is shown.
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int REWARDED_VIDEO = 128;

        static int loaded;
        static IRewardedVideoAdListener listener;

        internal static void Reset()
        {
            loaded = 0;
            listener = null;
        }

        public static void disableLocationPermissionCheck() { }

        public static void initialize(string appKey, int adTypes) => loaded |= adTypes;

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener rewardedVideoListener) => listener = rewardedVideoListener;

        public static bool isLoaded(int adTypes) => (loaded & adTypes) == adTypes;

        public static bool show(int adTypes)
        {
            if (!isLoaded(adTypes)) return false;
            listener?.onRewardedVideoShown();
            listener?.onRewardedVideoClosed(true);
            return true;
        }
    }
}

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoClosed(bool finished);
        void onRewardedVideoFinished(int amount, string name);
    }
}
