/*
 * Placement object that turns fetch and show calls into its name published on the fetch and show
 * hubs, and reports back by watching the listener's relayed load and shown events for that name.
 * Readiness is answered by the listener, which polls every provider. Callbacks are wired as
 * one-shot subscriptions made before the request is published.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;

namespace Ads.Impl
{
    internal class RxAdPlacement : AdPlacement
    {
        string placement;

        AdProviderListener providerListener;
        ShowAdRequestHub showHub;
        FetchAdRequestHub fetchHub;

        public RxAdPlacement(
            string placement,
            AdProviderListener providerListener,
            ShowAdRequestHub showHub,
            FetchAdRequestHub fetchHub)
        {
            this.placement = placement;
            this.providerListener = providerListener;
            this.showHub = showHub;
            this.fetchHub = fetchHub;
        }

        private bool IsThisAdPlacement(string adPlacement)
        {
            return adPlacement == placement;
        }

        private void DoCallback(Action<AdPlacement> callback)
        {
            callback?.Invoke(this);
        }

        private void DoErrorCallback(Exception e, Action<AdPlacement> callback)
        {
            callback?.Invoke(this);
        }

        public bool IsReady()
        {
            return providerListener.AdReady(placement);
        }

        /// <summary>
        /// An ad already ready at any provider calls onAdReady synchronously and publishes no
        /// request; otherwise a request is published even when no callbacks are given.
        /// </summary>
        public void FetchAd(Action<AdPlacement> onAdReady = null, Action<AdPlacement> onAdFetchFailed = null)
        {
            if (providerListener.AdReady(placement))
            {
                DoCallback(onAdReady);
            }
            else
            {
                if (onAdReady != null || onAdFetchFailed != null)
                {
                    // Listeners are attached before publishing so a load event raised during the
                    // publish itself is still caught.
                    IObservable<Unit> fetchObservable = CreateFetchObservable();
                    ListenFetchResult(fetchObservable, onAdReady);
                    ListenFetchError(fetchObservable, onAdFetchFailed);
                }

                fetchHub.OnNext(placement);
            }
        }

        /// <summary>
        /// Each subscription hooks the listener event separately, waits for the first load of this
        /// placement, then completes without values; the completion is the signal.
        /// </summary>
        private IObservable<Unit> CreateFetchObservable()
        {
            return Observable.FromEvent<string>(h => providerListener.AD_LOADED += h,
                                                                    h => providerListener.AD_LOADED -= h)
                                                                 .Where(IsThisAdPlacement)
                                                                 .First()
                                                                 .IgnoreElements()
                                                                 .AsUnitObservable();
        }

        private void ListenFetchResult(IObservable<Unit> fetchObservable, Action<AdPlacement> onAdReady)
        {
            if (onAdReady == null) return;
            // State-passing overload with a completion handler: onAdReady runs once, when the
            // matching load arrives.
            fetchObservable.SubscribeWithState(onAdReady, null, DoCallback);
        }

        private void ListenFetchError(IObservable<Unit> fetchObservable, Action<AdPlacement> onAdError)
        {
            if (onAdError == null) return;
            // Error-handler overload: onAdFetchFailed runs only if the sequence errors; nothing
            // here times out a fetch that never loads.
            fetchObservable.SubscribeWithState(onAdError, null, 
                                DoErrorCallback);
        }

        public void ShowAd(Action<AdPlacement> onAdComplete = null, Action<AdPlacement> onAdCancelled = null)
        {
            // onAdComplete fires once, on the first shown event for this name after this call;
            // subscribing precedes publishing so a show raised synchronously is not missed.
            if (onAdComplete != null)
            {
                IObservable<Unit> showObservable = CreateShowObservable();
                showObservable.SubscribeWithState(onAdComplete, null, DoCallback);
            }

            showHub.OnNext(placement);
        }

        private IObservable<Unit> CreateShowObservable()
        {
            return Observable.FromEvent<string>(h => providerListener.AD_SHOWN += h,
                                                h => providerListener.AD_SHOWN -= h)
                                             .Where(IsThisAdPlacement)
                                             .First()
                                             .IgnoreElements()
                                             .AsUnitObservable();
        }
    }
}
