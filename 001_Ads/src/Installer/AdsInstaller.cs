/*
 * Registers the ad system with the container: shared fetch and show hubs, the policy builder
 * factory, cached placement creation, and the bridge that relays provider events and routes show
 * requests.
 */
using UniRx;
using UnityEngine;
using Zenject;

namespace Ads.Installer
{
    public class AdsInstaller : Installer<AdsInstaller>
    {
        public override void InstallBindings()
        {
            InstallAdEventHubs();
            InstallPolicyBuilding();
            InstallPlacementCreation();
            InstallProviderBridge();
        }

        private void InstallAdEventHubs()
        {
            // Single instances, so publishers and subscribers share one hub each, and binding the
            // interfaces registers IDisposable so the container can dispose them.
            Container.BindInterfacesAndSelfTo<Impl.FetchAdRequestHub>().AsSingle();
            Container.BindInterfacesAndSelfTo <Impl.ShowAdRequestHub>().AsSingle();
        }

        private void InstallPolicyBuilding()
        {
            Container.BindFactory<AdPolicyBuilder, AdPolicy>().FromNew();
        }

        private void InstallPlacementCreation()
        {
            // Only the caching builder may receive the raw placement factory; everyone else goes
            // through AdRequestBuilder and gets cached instances.
            Container.BindFactory<string, Impl.RxAdPlacement, Factory<string, Impl.RxAdPlacement>>().FromNew().WhenInjectedInto<ConcreteAdPlacementBuilder>();
            Container.Bind<ConcreteAdPlacementBuilder>().AsSingle();
            Container.BindFactory<string, AdPlacement, AdRequestBuilder>().FromFactory<ConcreteAdPlacementBuilder>();
        }

        private void InstallProviderBridge()
        {
            Container.BindInterfacesTo<Impl.AdProviderListener>().AsSingle();
            Container.Bind<Impl.AdProviderListener>().AsSingle().WhenInjectedInto<Impl.RxAdPlacement>();
            Container.BindInterfacesTo<Impl.AdProviderShowHandler>().AsSingle();
        }

        private AdPlacement UseInjectionIdAsPlacement(InjectContext injectContext)
        {
            ConcreteAdPlacementBuilder adPlacementBuilder = Container.Resolve<ConcreteAdPlacementBuilder>();
            // The binding identifier must be a string or the cast throws.
            string placement = (string)injectContext.GetBindingId().Identifier;
            return adPlacementBuilder.Create(placement);
        }
    }
}
