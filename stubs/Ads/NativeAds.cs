// Stand-in for the native ad SDK behind the Android activity's ADEvent (not here): no ad is ever shown, and each rewarded video is answered with a failure.
using System;
using UnityEngine;

namespace Ads
{
    public static class NativeAds
    {
        /// <summary>
        /// Takes what the activity's ADEvent(adType, pointType) takes. Only a rewarded video waits
        /// for an answer: during the next frame AdvertisementControl's FailAdvertisement is called,
        /// reached by name as the native side reaches the game.
        /// </summary>
        public static void ADEvent(string adType, string pointType)
        {
            if (adType != "RewardVideoAD")
            {
                return;
            }
            EngineLoop.Post(() =>
            {
                Type receiverType = Type.GetType("AdvertisementControl");
                Component receiver = receiverType == null ? null : UnityEngine.Object.FindObjectOfType(receiverType) as Component;
                if (receiver != null)
                {
                    receiver.SendMessage("FailAdvertisement");
                }
            });
        }
    }
}
