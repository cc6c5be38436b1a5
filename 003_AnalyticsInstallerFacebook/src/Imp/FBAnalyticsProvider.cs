/*
 * Sends app events to the Facebook SDK, renaming four shared event names to Facebook's standard
 * names and passing all other names through unchanged. The constructor activates the app
 * immediately if the injected initializer is already initialized, and otherwise waits for its
 * INITIALIZED event.
 */
using System.Collections.Generic;
using Facebook.Unity;

namespace Analytics.Installer.Facebook.Imp
{
    internal class FBAnalyticsProvider : AnalyticsProvider
    {
        public FBAnalyticsProvider(FBInitializer initializer)
        {
            if(initializer.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                initializer.INITIALIZED += OnFBInitialized;
            }
        }

        private void OnFBInitialized()
        {
            FB.ActivateApp();
        }

        /// <summary>
        /// Events logged before the SDK reports it is initialized are dropped, not queued, and no
        /// value to sum is passed.
        /// </summary>
        public void LogEvent(string eventName, Dictionary<string, object> parameters)
        {
            if (!FB.IsInitialized)
                return;
            
            eventName = ConvertToProviderSpecificName(eventName);
            FB.LogAppEvent(eventName, null, parameters);
        }
        
        /// <summary>
        /// For example, AnalyticsEvent.Purchase becomes "fb_mobile_purchase", while any unmatched
        /// name is returned as given.
        /// </summary>
        private string ConvertToProviderSpecificName(string eventName)
        {
            if (eventName == AnalyticsEvent.AppStart)
                return "fb_mobile_activate_app";
            if (eventName == AnalyticsEvent.Purchase)
                return "fb_mobile_purchase";
            if (eventName == AnalyticsEvent.TutorialEnd)
                return "fb_mobile_tutorial_completion";
            if (eventName == AnalyticsEvent.LevelEnd)
                return "fb_mobile_level_achieved";
            
            return eventName;
        }
    }
}
