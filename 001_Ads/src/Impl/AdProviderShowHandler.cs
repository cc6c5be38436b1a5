/*
 * Turns each show request from the show hub into a display by one provider.
 */
using System;
using System.Collections.Generic;
using Ads.Installer;
using UniRx;

namespace Ads.Impl
{
    internal class AdProviderShowHandler : Zenject.IInitializable
    {
        private ShowAdRequestHub showHub;
        private List<AdProvider> providers;

        public AdProviderShowHandler(List<AdProvider> providers, ShowAdRequestHub showHub)
        {
            this.showHub = showHub;
            this.providers = providers;
        }

        public void Initialize()
        {
            showHub.Subscribe(OnPlacementRecieved);
        }

        /// <summary>
        /// Providers are tried in list order and only the first ready one shows the ad; with
        /// providers [A, B] both ready, only A is asked, and if none is ready the request is
        /// dropped.
        /// </summary>
        private void OnPlacementRecieved(string placement)
        {
            for(int i = 0; i < providers.Count; i++)
            {
                AdProvider provider = providers[i];
                if (provider.PlacementAdReady(placement))
                {
                    provider.ShowPlacement(placement);
                    break;
                }
            }
        }
    }
}
