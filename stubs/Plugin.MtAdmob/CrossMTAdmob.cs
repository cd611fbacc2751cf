// Stand-in for the ad network (Plugin.MtAdmob). No ad ever loads here: IsRewardedVideoLoaded is
// false, and asking to show a rewarded video while ads are on reports that no ad could be loaded.
// With AdsEnabled off (premium users) nothing is asked of the ad network at all.
using System;
using MarcTron.Plugin.CustomEventArgs;

namespace MarcTron.Plugin
{
    public static class CrossMTAdmob
    {
        public static MTAdmobImplementation Current { get; } = new MTAdmobImplementation();
    }

    public class MTAdmobImplementation
    {
        public bool AdsEnabled { get; set; } = true;

        public event EventHandler<MTEventArgs> OnRewardedVideoAdFailedToLoad;
#pragma warning disable CS0067 // no ad ever loads here, so these are never raised
        public event EventHandler OnRewardedVideoAdLoaded;
        public event EventHandler OnRewardedVideoAdCompleted;
        public event EventHandler OnRewardedVideoAdClosed;
#pragma warning restore CS0067

        public bool IsRewardedVideoLoaded() => false;

        public void ShowRewardedVideo()
        {
            if (!AdsEnabled)
                return;
            OnRewardedVideoAdFailedToLoad?.Invoke(this, new MTEventArgs());
        }
    }
}

namespace MarcTron.Plugin.CustomEventArgs
{
    public class MTEventArgs : EventArgs
    {
    }
}
