/*
 * Merges the loaded and shown events of every provider into two events keyed by placement name,
 * and answers whether any provider has an ad ready. Initialize must run before events are relayed
 * because it is what subscribes to each provider, and Dispose drops those subscriptions together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ads.Installer;
using UniRx;

namespace Ads.Impl
{
    internal class AdProviderListener : Zenject.IInitializable, IDisposable
    {
        internal event Action<string> AD_LOADED;
        internal event Action<string> AD_SHOWN;

        private CompositeDisposable disposables;
        private List<AdProvider> providers;

        public AdProviderListener(List<AdProvider> providers)
        {
            disposables = new CompositeDisposable();
            this.providers = providers;
        }

        public void Initialize()
        {
            // One pair of subscriptions per provider, all held in the composite so they detach
            // together.
            for(int i = 0; i < providers.Count; i++)
            {
                AdProvider provider = providers[i];
                
                Observable.FromEvent<string>(h => provider.AD_LOADED += h, h => provider.AD_LOADED -= h)
                          .SubscribeWithState(provider, OnProviderAdLoaded)
                          .AddTo(disposables);
                Observable.FromEvent<string>(h => provider.AD_SHOWN += h, h => provider.AD_SHOWN -= h)
                          .SubscribeWithState(provider, OnProviderAdShown)
                          .AddTo(disposables);
            }
        }

        private void OnProviderAdLoaded(string placement, AdProvider provider)
        {
            AD_LOADED?.Invoke(placement);
        }

        internal bool AdReady(string placement)
        {
            // Lazy query: evaluation stops at the first provider reporting ready, and an empty
            // list yields false because FirstOrDefault returns the bool default.
            var providerStates = from provider in providers select provider.PlacementAdReady(placement);
            bool ready = providerStates.Where(e => e).FirstOrDefault();
            return ready;
        }

        private void OnProviderAdShown(string placement, AdProvider provider)
        {
            AD_SHOWN?.Invoke(placement);
        }

        public void Dispose()
        {
            providers = null;
            disposables.Dispose();
        }
    }
}
