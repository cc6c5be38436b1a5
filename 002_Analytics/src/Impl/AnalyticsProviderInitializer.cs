/*
 * Connects the injected providers to the proxy by subscribing each provider's LogEvent to its
 * event on Initialize and unsubscribing on Dispose. Zenject calls these two methods through the
 * interfaces the installer binds, so events logged through the proxy reach every subscribed
 * provider. If the provider list is null, Initialize logs a warning and subscribes nothing, and
 * Dispose returns early.
 */
using Zenject;
using Analytics;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Analytics.Impl
{
    internal class AnalyticsProviderInitializer : IInitializable, IDisposable
    {

        /// <summary>
        /// Marked optional so resolution still succeeds when no provider is bound; the methods
        /// below treat null as having no providers.
        /// </summary>
        [Inject(Optional = true)]
        List<AnalyticsProvider> providers;

        [Inject]
        AnalyticsLoggerProxy proxyLogger;


        public AnalyticsProviderInitializer()
        {
        }

        public void Initialize()
        {
            if (providers == null)
            {
                UnityEngine.Debug.LogWarning("No providers are found during initialization of analytics module.");
                return;
            }
            InitializeProviders();
        }

        public List<AnalyticsProvider> GetProviderList()
        {
            return providers;
        }

        private void InitializeProviders()
        {
            for (int i = 0; i < providers.Count; i++)
            {
                AnalyticsProvider provider = providers[i];
                // Each += adds a separate delegate, so a provider instance listed twice receives
                // every event twice.
                proxyLogger.EVENT_LOGGED += provider.LogEvent;
            }
        }

        public void Dispose()
        {
            if (providers == null)
            {
                return;
            }
            for (int i = 0; i < providers.Count; i++)
            {
                AnalyticsProvider provider = providers[i];
                // Removal matches on the same instance and method, undoing the subscription made
                // in InitializeProviders.
                proxyLogger.EVENT_LOGGED -= provider.LogEvent;
            }
        }
    }
}
