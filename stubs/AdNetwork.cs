// Stand-in for an ad network's adapter (ad networks are not rebuilt here): implements
// Ads.Installer.AdProvider as a game's provider would, loading and showing at once.
using System;
using System.Collections.Generic;
using Ads;
using Ads.Installer;

namespace AdNetwork
{
    public class StubAdNetwork : AdProvider
    {
        private AdType[] adTypes;
        private HashSet<string> readyPlacements = new HashSet<string>();

        public event Action<string> AD_LOADED;
        public event Action<string> AD_SHOWN;

        public StubAdNetwork(params AdType[] adTypes)
        {
            this.adTypes = adTypes;
        }

        public bool CanDisplay(AdType adType)
        {
            return Array.IndexOf(adTypes, adType) >= 0;
        }

        public void FetchPlacement(string placement, AdType type)
        {
            Console.WriteLine("{0} network loads {1} as {2}", string.Join("/", adTypes), placement, type);
            readyPlacements.Add(placement);
            AD_LOADED?.Invoke(placement);
        }

        public bool PlacementAdReady(string placement)
        {
            return readyPlacements.Contains(placement);
        }

        public void ShowPlacement(string placement)
        {
            Console.WriteLine("{0} network shows {1}", string.Join("/", adTypes), placement);
            readyPlacements.Remove(placement);
            AD_SHOWN?.Invoke(placement);
        }
    }
}
