/*
 * Drives the analytics module with two recording providers that share one list, with no provider,
 * after disposal, and with the Facebook installer. Each recorded entry has the form provider,
 * event and key=value pairs, so the expected order across providers can be compared in one
 * assertion. The Facebook test reads what the console stub of the SDK writes.
 */
using System.Collections.Generic;
using System.Linq;
using Analytics;
using Analytics.Installer;
using Analytics.Installer.Facebook;
using Xunit;
using Zenject;

namespace Tests
{
    public class AnalyticsTests
    {
        private class RecordingProvider : AnalyticsProvider
        {
            private string name;
            private List<string> received;

            public RecordingProvider(string name, List<string> received)
            {
                this.name = name;
                this.received = received;
            }

            public void LogEvent(string eventName, Dictionary<string, object> parameters)
            {
                // Null parameters add nothing, so an event without parameters is recorded as, for
                // example, "a AppStart".
                string sent = parameters == null ? "" : " " + string.Join(",", parameters.Select(p => p.Key + "=" + p.Value));
                received.Add(name + " " + eventName + sent);
            }
        }

        private List<string> received = new List<string>();

        private DiContainer StartWithProviders()
        {
            return Host.Start(c =>
            {
                AnalyticsModuleInstaller.Install(c);
                c.Bind<AnalyticsProvider>().FromInstance(new RecordingProvider("a", received));
                c.Bind<AnalyticsProvider>().FromInstance(new RecordingProvider("b", received));
            });
        }

        [Fact]
        public void EveryEventReachesEachProviderInOrder()
        {
            AnalyticsLogger logger = StartWithProviders().Resolve<AnalyticsLogger>();
            logger.LogEvent(AnalyticsEvent.AppStart);
            logger.LogEvent(AnalyticsEvent.LevelEnd, AnalyticsParameter.LevelName, "1-1");
            logger.LogEvent(AnalyticsEvent.Purchase, new Dictionary<string, object> { { "price", 5 } });
            // The expected order is event by event, a before b (their binding order), with the
            // LevelName parameter written as "Level Name".
            Assert.Equal(new[] { "a AppStart", "b AppStart", "a LevelEnd Level Name=1-1", "b LevelEnd Level Name=1-1",
                                 "a Purchase price=5", "b Purchase price=5" }, received);
        }

        [Fact]
        public void WithNoProviderEventsAreDroppedWithAWarning()
        {
            // The installer's Install method serves as the host's install action, so no provider
            // is bound and only the warning text on the console can show the outcome.
            string output = Host.ConsoleOutput(() =>
                Host.Start(AnalyticsModuleInstaller.Install).Resolve<AnalyticsLogger>().LogEvent(AnalyticsEvent.AppStart));
            Assert.Contains("No providers are found", output);
        }

        [Fact]
        public void AfterDisposeProvidersReceiveNothing()
        {
            DiContainer container = StartWithProviders();
            // Stop disposes every IDisposable the container resolves before the event is logged,
            // so received must stay empty.
            Host.Stop(container);
            container.Resolve<AnalyticsLogger>().LogEvent(AnalyticsEvent.AppStart);
            Assert.Empty(received);
        }

        [Fact]
        public void FacebookReceivesEventsWithStandardNamesConverted()
        {
            string output = Host.ConsoleOutput(() =>
            {
                DiContainer container = Host.Start(c =>
                {
                    AnalyticsModuleInstaller.Install(c);
                    FBAnalyticsInstaller.Install(c);
                });
                AnalyticsLogger logger = container.Resolve<AnalyticsLogger>();
                logger.LogEvent(AnalyticsEvent.LevelEnd, AnalyticsParameter.LevelName, "1-1");
                logger.LogEvent(AnalyticsEvent.LevelStart);
            });
            // Splitting on '\n' and trimming strips any '\r', and ActivateApp is expected exactly
            // once across both events.
            Assert.Single(output.Split('\n'), line => line.Trim() == "FB.ActivateApp");
            // LevelEnd is expected to go out under the SDK's own event name, while LevelStart
            // keeps its own name.
            Assert.Contains("FB.LogAppEvent fb_mobile_level_achieved Level Name=1-1", output);
            Assert.Contains("FB.LogAppEvent LevelStart", output);
        }
    }
}
