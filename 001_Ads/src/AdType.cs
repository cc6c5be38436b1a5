/*
 * Ad formats a provider can be asked to fetch or display.
 */
namespace Ads
{
    public enum AdType
    {
        Banner,
        Interstitial,
        Video,
        RewardedVideo
    }
}
