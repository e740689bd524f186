// Stand-in for the native ad network behind the Android activity's ADEvent (not here): no ad is
// ever shown, and each rewarded video is answered with a failure.
using UnityEngine;

namespace Ads
{
    public static class NativeAds
    {
        /// <summary>
        /// Takes what the activity's ADEvent(adType, pointType) takes. Only a rewarded video waits
        /// for an answer: during the next frame AdvertisementControl.FailAdvertisement is sent, as
        /// the native side answers the game.
        /// </summary>
        public static void ADEvent(string adType, string pointType)
        {
            if (adType != "RewardVideoAD")
            {
                return;
            }
            EngineLoop.Post(() =>
            {
                AdvertisementControl receiver = Object.FindObjectOfType<AdvertisementControl>();
                if (receiver != null)
                {
                    receiver.SendMessage("FailAdvertisement");
                }
            });
        }
    }
}
