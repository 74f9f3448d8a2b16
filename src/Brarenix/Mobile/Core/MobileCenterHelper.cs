using Microsoft.Azure.Mobile;
using Microsoft.Azure.Mobile.Analytics;

namespace Brarenix.Mobile.Core
{
    public static class MobileCenterHelper
    {
        /// <summary>
        /// Starts analytics with one app secret made of each platform's "platform=secret;" part.
        /// </summary>
        public static void Initialize(string androidKey, string iosKey, string uwpKey)
        {
            MobileCenter.Start(androidKey + iosKey + uwpKey, typeof(Analytics));
        }
    }
}
