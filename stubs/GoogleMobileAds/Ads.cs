// Stand-in for the Google Mobile Ads SDK (an ad service, not rebuilt): each call prints what it does,
// and a load is answered with AdLoaded on the next frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            Engine.print("ads: banner made for " + adUnitId);
        }

        public void LoadAd(AdRequest request)
        {
            Engine.print("ads: banner loaded");
        }

        public void Show()
        {
            Engine.print("ads: banner shown");
        }

        public void Hide()
        {
            Engine.print("ads: banner hidden");
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> AdLoaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Engine.print("ads: interstitial loading");
            // Always reports a load on the next frame; the real SDK may fail or take longer.
            Engine.nextFrame.Add(() => AdLoaded?.Invoke(this, EventArgs.Empty));
        }

        public void Show()
        {
            Engine.print("ads: interstitial shown");
        }

        public void Destroy()
        {
            AdLoaded = null;
            Engine.print("ads: interstitial destroyed");
        }
    }
}
