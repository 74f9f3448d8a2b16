/*
 * Implements IDeviceInfo on Android and registers it with DependencyService, giving the device id,
 * model, OS release and platform.
 */
using Android.App;
using Android.OS;
using Android.Provider;
using Brarenix.Mobile.Core.Services;

[assembly: Xamarin.Forms.Dependency(typeof(Brarenix.Mobile.Core.Android.Services.DeviceInfo))]

namespace Brarenix.Mobile.Core.Android.Services
{
    public class DeviceInfo : IDeviceInfo
    {
        /// <summary>
        /// Android's secure ANDROID_ID; DeviceIdExtensions hashes it into the BLE and NFC ids that
        /// readers see.
        /// </summary>
        public string Id => Settings.Secure.GetString(Application.Context.ContentResolver, Settings.Secure.AndroidId);

        public string Model => Build.Model;

        public string Version => Build.VERSION.Release;

        public DevicePlatform Platform => DevicePlatform.Android;
    }
}
