/*
 * Binds the logger interface and the initializer's proxy to AnalyticsLoggerProxy, and registers
 * the initializer by its interfaces.
 */
using Zenject;
using Analytics;
using Analytics.Impl;

namespace Analytics.Installer{

    public class AnalyticsModuleInstaller : Installer<AnalyticsModuleInstaller> {

        public override void InstallBindings(){
            Container.Bind<AnalyticsLogger>().To<AnalyticsLoggerProxy>().AsSingle();
            // With AsSingle on the same concrete type, Zenject shares one instance, so providers
            // subscribe to the proxy that callers log through.
            Container.Bind<AnalyticsLoggerProxy>().To<AnalyticsLoggerProxy>().AsSingle().WhenInjectedInto<AnalyticsProviderInitializer>();

            Container.BindInterfacesTo<AnalyticsProviderInitializer>().AsSingle();
        }
    }
}
