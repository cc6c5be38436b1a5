/*
 * Contract for a named ad slot: check readiness, request a fetch, and show with completion
 * callbacks.
 */
using System;
using UnityEngine;

namespace Ads
{
    public interface AdPlacement
    {
        bool IsReady();

        void ShowAd(Action<AdPlacement> onAdComplete = null, Action<AdPlacement> onAdCancelled = null);

        void FetchAd(Action<AdPlacement> onAdFetched = null, Action<AdPlacement> onAdFetchFailed = null);
    }
}
