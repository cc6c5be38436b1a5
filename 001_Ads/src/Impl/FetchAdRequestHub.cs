/*
 * Separate hub type so fetch requests get their own injected singleton.
 */
namespace Ads.Impl
{
    internal class FetchAdRequestHub : AdRequestHub { }
}
