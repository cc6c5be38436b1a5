using System;
using AdNetwork;
using Ads;
using Ads.Installer;
using Analytics;
using Analytics.Installer;
using Analytics.Installer.Facebook;
using Zenject;

// The host's part, as a game's scene context does it: installers, the game's providers,
// Initialize at start and Dispose at the end.
DiContainer container = new DiContainer();
AdsInstaller.Install(container);
AnalyticsModuleInstaller.Install(container);
FBAnalyticsInstaller.Install(container);
container.Bind<AdProvider>().FromInstance(new StubAdNetwork(AdType.Banner));
container.Bind<AdProvider>().FromInstance(new StubAdNetwork(AdType.Video, AdType.RewardedVideo));
container.ResolveAll<IInitializable>().ForEach(initializable => initializable.Initialize());

// A game's few calls.
container.Resolve<AdPolicy>().Create().UseProviderWithAdType(AdType.RewardedVideo).Build();
AdPlacement placement = container.Resolve<AdRequestBuilder>().Create("level_end");
placement.FetchAd(p => Console.WriteLine("onAdFetched: ready {0}", p.IsReady()),
                  p => Console.WriteLine("onAdFetchFailed"));
placement.ShowAd(p => Console.WriteLine("onAdComplete: ready {0}", p.IsReady()));
container.Resolve<AnalyticsLogger>().LogEvent(AnalyticsEvent.LevelEnd, AnalyticsParameter.LevelName, "1-1");

container.ResolveAll<IDisposable>().ForEach(disposable => disposable.Dispose());
