/*
 * Registers the Facebook analytics types in the Zenject container, one shared instance each.
 */
using Analytics.Installer.Facebook.Imp;

namespace Analytics.Installer.Facebook
{
    public class FBAnalyticsInstaller: Zenject.Installer<FBAnalyticsInstaller>
    {
        public override void InstallBindings()
        {
            // Binding the initializer to itself as well lets the provider's constructor receive
            // it.
            Container.BindInterfacesAndSelfTo<FBInitializer>().AsSingle();
            Container.BindInterfacesTo<FBAnalyticsProvider>().AsSingle();
        }
    }
}
