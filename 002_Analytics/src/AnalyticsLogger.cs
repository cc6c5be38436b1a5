/*
 * Contract for logging a named analytics event with no parameters, one key-value pair, or a
 * parameter dictionary.
 */
using System.Collections.Generic;

namespace Analytics
{
    public interface AnalyticsLogger
    {
        void LogEvent(string eventName);
        void LogEvent<T>(string eventName, string key, T value);

        void LogEvent(string eventName, Dictionary<string,object> parameters);
    }
}
