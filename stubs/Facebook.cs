// Stand-in for the Facebook SDK for Unity (Facebook.Unity), a tracking service not rebuilt here:
// Init completes at once, and what would be sent is written to the console.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp()
        {
            Console.WriteLine("FB.ActivateApp");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
        {
            string sent = parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
            Console.WriteLine("FB.LogAppEvent {0} {1}", logEvent, sent);
        }
    }
}
