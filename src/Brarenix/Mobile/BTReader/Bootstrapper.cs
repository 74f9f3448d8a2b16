/*
 * Startup wiring for the app: Initialize sends the per-platform keys to MobileCenterHelper, then
 * sets up localization with seven supported cultures and the saved language, registers the main
 * view model as a shared singleton, and in test mode maps the Bluetooth LE service to a debug
 * version.
 */
using System.Globalization;
using Xamarin.Forms;

using Brarenix.Mobile.BTReader.Helpers;
using Brarenix.Mobile.BTReader.ViewModels;
using Brarenix.Mobile.Core;
using Brarenix.Mobile.Core.L10N;
using Brarenix.Mobile.Core.Bluetooth;

namespace Brarenix.Mobile.BTReader
{
    public static class Bootstrapper
    {
        const string AndroidKey = "android=YOUR_ANDROID_APP_SECRET;";
        const string IosKey     = "ios=YOUR_IOS_APP_SECRET;";
        const string UwpKey     = "";


        /// <summary>
        /// Read only inside Initialize, so it must be set before that call to take effect.
        /// </summary>
        public static bool IsTestEnvironment { get; set; } = false;

        static void InitializeLocalization()
        {
            LocalizationManager.Instance.AddSupportedCultures(new CultureInfo[]
                {
                new CultureInfo("en-US"),
                new CultureInfo("he-IL"),
                new CultureInfo("ru-RU"),
                new CultureInfo("de-DE"),
                new CultureInfo("pt-BR"),
                new CultureInfo("es-ES"),
                new CultureInfo("fr-FR"),
            });
            var localizer = new ResourceLocalizer(Resources.AppResources.ResourceManager);
            // Keeps AppResources.Culture in step with the manager, so resource lookups use each
            // newly chosen culture.
            localizer.OnCultureUpdated = ( ci ) => { Resources.AppResources.Culture = ci; };
            LocalizationManager.Instance.ResourceLocalizer = localizer;
            // The kept language applies again at each start.
            LocalizationManager.Instance.CurrentCulture = new CultureInfo(AppSettings.Language);
        }

        internal static void Initialize()
        {
            MobileCenterHelper.Initialize(AndroidKey, IosKey, UwpKey);
            InitializeLocalization();
            // App takes its main view model from here, a new one at each start.
            DependencyService.RegisterSingleton(new MainPageViewModel());
            if (IsTestEnvironment)
            {
				// Maps IBleService to the debug implementation only when the test flag was set
				// beforehand.
				DependencyService.Register<IBleService, DebugBleService>();
            }
        }
    }
}
