/*
 * Contract each ad network adapter meets: reports supported formats, fetches and shows placements
 * by name, and raises loaded and shown events.
 */
using UnityEngine;
using System;
using Zenject;

namespace Ads.Installer
{
    using Impl;

    public interface AdProvider
    {
        bool CanDisplay(AdType adType);

        event Action<string> AD_LOADED;
        event Action<string> AD_SHOWN;

        void FetchPlacement(string placement, AdType type);

        bool PlacementAdReady(string placement);

        void ShowPlacement(string placement);
    }
}
