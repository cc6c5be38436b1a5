/*
 * Runs the ads module against three stub networks bound as AdProvider instances, in the order
 * video, banner, videoAndBanner, which every expected list follows. Each network's load and show
 * events append that network to loads or shows, so a test can assert which networks were reached
 * and in what order. Together the tests expect one placement per name, fetches routed by the
 * policy, at most one fetch callback per fetch, and shows sent to the first ready network.
 */
using System;
using System.Collections.Generic;
using AdNetwork;
using Ads;
using Ads.Installer;
using Xunit;
using Zenject;

namespace Tests
{
    public class AdsTests
    {
        private StubAdNetwork video = new StubAdNetwork(AdType.Video);
        private StubAdNetwork banner = new StubAdNetwork(AdType.Banner);
        private StubAdNetwork videoAndBanner = new StubAdNetwork(AdType.Video, AdType.Banner);
        private List<StubAdNetwork> loads = new List<StubAdNetwork>();
        private List<StubAdNetwork> shows = new List<StubAdNetwork>();
        private DiContainer container;

        public AdsTests()
        {
            // Host.Start runs these bindings, then calls Initialize on every IInitializable before
            // any test body runs.
            container = Host.Start(c =>
            {
                AdsInstaller.Install(c);
                foreach (StubAdNetwork network in new[] { video, banner, videoAndBanner })
                {
                    c.Bind<AdProvider>().FromInstance(network);
                    // The foreach variable is new on each pass in C#, so each handler records its
                    // own network.
                    network.AD_LOADED += placement => loads.Add(network);
                    network.AD_SHOWN += placement => shows.Add(network);
                }
            });
        }

        private AdPlacement Placement(string name)
        {
            return container.Resolve<AdRequestBuilder>().Create(name);
        }

        [Fact]
        public void OnePlacementPerName()
        {
            Assert.Same(Placement("menu"), Placement("menu"));
            Assert.NotSame(Placement("menu"), Placement("level"));
            // A null name is expected to throw ArgumentNullException rather than give a placement.
            Assert.Throws<ArgumentNullException>(() => Placement(null));
        }

        [Fact]
        public void PolicyRoutesFetchesToItsProviders()
        {
            AdPolicyBuilder policy = container.Resolve<AdPolicy>().Create();
            policy.UseProviderWithAdType(AdType.Video).Build();
            Placement("menu").FetchAd();
            // UseProviderWithAdType(Video) is expected to pick the networks whose
            // CanDisplay(Video) is true, in binding order: video and videoAndBanner, but not
            // banner.
            Assert.Equal(new[] { video, videoAndBanner }, loads);

            loads.Clear();
            // The provider is added after Build was already called, and the next placement is
            // still expected to reach it, making three loads.
            policy.UseProvider(AdType.Banner, banner);
            Placement("level").FetchAd();
            Assert.Equal(new[] { video, videoAndBanner, banner }, loads);
        }

        [Fact]
        public void FetchCallsBackOnceWhenLoadedOrAtOnceWhenReady()
        {
            container.Resolve<AdPolicy>().Create().UseProviderWithAdType(AdType.Video).Build();
            AdPlacement placement = Placement("menu");
            int fetched = 0, failed = 0;
            Assert.False(placement.IsReady());

            // Two providers load it; onFetched still fires once.
            placement.FetchAd(p => fetched++, p => failed++);
            // Both video networks load, so loads holds 2, yet the fetched callback is expected
            // once and the failed callback never.
            Assert.Equal((1, 0, 2), (fetched, failed, loads.Count));
            Assert.True(placement.IsReady());

            placement.FetchAd(p => fetched++, p => failed++);
            // The placement is already ready, so the callback is expected at once with no new
            // load, and loads stays at 2.
            Assert.Equal((2, 0, 2), (fetched, failed, loads.Count));
        }

        [Fact]
        public void ShowGoesToFirstReadyProvider()
        {
            container.Resolve<AdPolicy>().Create().UseProviderWithAdType(AdType.Video).Build();
            AdPlacement placement = Placement("menu");
            int completed = 0;
            placement.FetchAd();

            placement.ShowAd(p => completed++);
            // The stub removes a placement from its ready set when it shows it, so video serves
            // only the first show and the second falls to videoAndBanner.
            Assert.Equal(new[] { video }, shows);
            Assert.Equal(1, completed);

            placement.ShowAd(p => completed++);
            Assert.Equal(new[] { video, videoAndBanner }, shows);
            Assert.Equal(2, completed);

            // None ready: nothing is shown.
            placement.ShowAd(p => completed++);
            // With no ready network left, nothing is shown and the completion callback is not
            // called.
            Assert.Equal((2, 2), (shows.Count, completed));
        }
    }
}
