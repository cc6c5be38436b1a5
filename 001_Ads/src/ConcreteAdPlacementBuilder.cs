/*
 * Hands out one placement object per placement name, building it through an injected factory on
 * first request and returning the cached instance afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using Zenject;

namespace Ads
{
    using Impl;

    // the signature for a factory taking the placement name
    public class AdRequestBuilder : Factory<string, AdPlacement> { }

    internal class ConcreteAdPlacementBuilder : IFactory<string, AdPlacement>
    {
        private Dictionary<string, RxAdPlacement> adRequestCache;
        private Factory<string, RxAdPlacement> adRequestFactory;

        public ConcreteAdPlacementBuilder(Factory<string, RxAdPlacement> adRequestFactory)
        {
            adRequestCache = new Dictionary<string, RxAdPlacement>();
            this.adRequestFactory = adRequestFactory;
        }

        /// <summary>
        /// Two calls with "home" return the same object, so every caller shares it; a null name
        /// makes the dictionary lookup throw ArgumentNullException.
        /// </summary>
        public AdPlacement Create(string placement)
        {
            RxAdPlacement adPlacement;
            if(adRequestCache.TryGetValue(placement, out adPlacement))
            {
                return adPlacement;
            }

            adPlacement = adRequestFactory.Create(placement);
            adRequestCache.Add(placement, adPlacement);
            return adPlacement;
        }
    }
}
