using System;
using Facebook.Unity;
using Zenject;

namespace Analytics.Installer.Facebook.Imp
{
    /// <summary>
    /// Starts the Facebook SDK and tells when it is ready.
    /// </summary>
    internal class FBInitializer : IInitializable
    {
        public event Action INITIALIZED;

        public bool IsInitialized { get; private set; }

        public void Initialize()
        {
            FB.Init(OnInitComplete);
        }

        private void OnInitComplete()
        {
            IsInitialized = true;
            INITIALIZED?.Invoke();
        }
    }
}
