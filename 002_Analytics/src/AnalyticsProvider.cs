/*
 * Contract for a backend that receives an event name and its parameter dictionary.
 */
using System.Collections.Generic;

namespace Analytics
{
    public interface AnalyticsProvider
    {
        void LogEvent(string eventName, Dictionary<string,object> parameters);
    }
}
