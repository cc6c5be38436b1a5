/*
 * Reduces every logging overload to a name plus an optional dictionary and raises an event with
 * them. Nothing is stored, and with no subscribers the call is dropped.
 */
using Zenject;
using Analytics;
using System.Collections.Generic;

namespace Analytics.Impl
{
    internal class AnalyticsLoggerProxy : AnalyticsLogger
    {

        public delegate void AnalyticsEventHandler(string eventName, Dictionary<string, object> parameters);

        public event AnalyticsEventHandler EVENT_LOGGED;

        public void LogEvent(string eventName)
        {
            // Passes null rather than an empty dictionary, so handlers must accept null
            // parameters.
            LogEvent(eventName, null);
        }

        public void LogEvent<T>(string eventName, string key, T value)
        {
            // Each call builds a new one-entry dictionary, and Add throws if key is null.
            Dictionary<string, object> parameters = new Dictionary<string, object>(1);
            parameters.Add(key, value);
            LogEvent(eventName, parameters);
        }

        public void LogEvent(string eventName, Dictionary<string, object> parameters)
        {
            // Raising an event that has no subscribers would throw a null reference error.
            if (EVENT_LOGGED != null)
            {
                EVENT_LOGGED(eventName, parameters);
            }
        }
    }
}
