using Xamarin.Forms;

namespace Brarenix.Mobile.Core.Helpers
{
    public static class CoreServicesHelper
    {
        /// <summary>
        /// The registered service of type T, or null when none is registered.
        /// </summary>
        public static T Get<T>() where T : class
        {
            return DependencyService.Get<T>();
        }
    }
}
