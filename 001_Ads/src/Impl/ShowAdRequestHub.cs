/*
 * Separate hub type so show requests get their own injected singleton.
 */
namespace Ads.Impl
{
    internal class ShowAdRequestHub : AdRequestHub { }
}
