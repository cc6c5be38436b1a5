/*
 * Fluent builders that decide which providers receive each fetch request published on the fetch
 * hub. The root builder starts from the hub itself; UseProvider subscribes the listed providers at
 * once, while UseProviderWithAdType wraps the stream with one fetch step per capable provider and
 * does nothing until Build subscribes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using Zenject;

namespace Ads.Installer
{
    // the signature for a factory with no argument
    public class AdPolicy : Factory<AdPolicyBuilder> { }

    public class AdPolicyBuilder : PolicyChain
    {
        private DiContainer diContainer;
        private List<AdProvider> providers;

        private AdPolicyBuilder(DiContainer diContainer, List<AdProvider> providers, Impl.FetchAdRequestHub fetchRequestHub) 
            : base(null, fetchRequestHub)
        {
            this.diContainer = diContainer;
            this.providers = providers;
        }

        /// <summary>
        /// Providers are subscribed in the constructor, so they start fetching without any Build
        /// call.
        /// </summary>
        public AdPolicyConcreteProviderBuilder UseProvider(AdType adType, params AdProvider[] provider)
        {
            return new AdPolicyConcreteProviderBuilder(this, fetchRequestChain, adType, provider);
        }

        public AdPolicyProviderAdTypeBuilder UseProviderWithAdType(AdType adType)
        {
            // Injection runs PostInject here, which fills in the provider-dependent chain before
            // the builder is returned.
            AdPolicyProviderAdTypeBuilder chain = new AdPolicyProviderAdTypeBuilder(this, fetchRequestChain, adType);
            diContainer.Inject(chain);
            return chain;
        }
    }

    public class AdPolicyConcreteProviderBuilder : AdPolicyProviderBuilderBase
    {
        private AdProvider[] providers;
        private AdType adType;

        public AdPolicyConcreteProviderBuilder(PolicyChain parent, IObservable<string> fetchRequestChain, AdType adType, params AdProvider[] providers) 
            : base(parent, fetchRequestChain)
        {
            this.adType = adType;
            this.providers = providers;
            AttachToProviders();
        }

        private void AttachToProviders()
        {
            foreach (AdProvider provider in providers)
            {
                Attach(provider);
            }
        }

        private void Attach(AdProvider adProvider)
        {
            // Each request on the stream calls FetchPlacement on this provider with the stored ad
            // type, through a separate subscription per provider.
            fetchRequestChain.SubscribeWithState(adType, adProvider.FetchPlacement);
        }
    }

    public class AdPolicyProviderAdTypeBuilder : AdPolicyProviderBuilderBase
    {
        private AdType adType;

        public AdPolicyProviderAdTypeBuilder(PolicyChain parent, IObservable<string> fetchRequestChain, AdType adType) 
            : base(parent, fetchRequestChain)
        {
            this.adType = adType;
        }

        [Inject]
        private void PostInject(List<AdProvider> providerList)
        {
            // Lazy filter, evaluated once by the loop below, keeping only providers that can
            // display the stored type.
            var validProviders = from provider in providerList
                                 where provider.CanDisplay(adType)
                                 select provider;
            
            foreach(AdProvider provider in validProviders)
            {
                // Each pass adds a Select stage: with providers [A, B, C] where A and C can show
                // Video, a request for "menu" calls A, then C, then passes "menu" on; the foreach
                // variable is fresh per iteration, so each stage keeps its own provider.
                fetchRequestChain = fetchRequestChain.Select(key =>
                                                         FetchAndContinueChain(provider, key));
            }
        }

        /// <summary>
        /// Fetches as a side effect and returns the key unchanged so later stages and the final
        /// subscriber still see the placement.
        /// </summary>
        private string FetchAndContinueChain(AdProvider provider, string key)
        {
            provider.FetchPlacement(key, adType);
            return key;
        }
    }

    public abstract class AdPolicyProviderBuilderBase : PolicyChain
    {
        public AdPolicyProviderBuilderBase(PolicyChain previous, IObservable<string> fetchRequestChain) 
            : base(previous, fetchRequestChain)
        {
        }
    }

    public abstract class PolicyChain
    {
        protected IObservable<string> fetchRequestChain;

        PolicyChain previous;

        public PolicyChain(PolicyChain previous, IObservable<string> fetchRequestChain)
        {
            this.previous = previous;
            this.fetchRequestChain = fetchRequestChain;
        }

        public virtual void Build()
        {
            // Select stages run only while subscribed, so this subscription is what activates the
            // chain; each further call adds another subscription and repeats every fetch.
            fetchRequestChain.Subscribe(FetchProcessedByPolicyChain);
        }

        private void FetchProcessedByPolicyChain(string placement)
        {
            Debug.LogFormat("Fetch placement {0} is processed by policy chain", placement);
        }
    }
}
