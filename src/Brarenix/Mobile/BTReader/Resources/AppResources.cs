using System.Globalization;
using System.Resources;

namespace Brarenix.Mobile.BTReader.Resources
{
    /// <summary>
    /// Strongly typed access to AppResources.resx: its ResourceManager, the culture it reads in, and
    /// the texts that code reads by name.
    /// </summary>
    public class AppResources
    {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager => resourceManager ??
            (resourceManager = new ResourceManager("Brarenix.Mobile.BTReader.Resources.AppResources", typeof(AppResources).Assembly));

        public static CultureInfo Culture { get; set; }

        public static string All => ResourceManager.GetString(nameof(All), Culture);

        public static string NotSupported => ResourceManager.GetString(nameof(NotSupported), Culture);

        public static string BleDeviceId => ResourceManager.GetString(nameof(BleDeviceId), Culture);

        public static string NfcDeviceId => ResourceManager.GetString(nameof(NfcDeviceId), Culture);
    }
}
