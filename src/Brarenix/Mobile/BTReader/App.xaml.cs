/*
 * Sets up the app's services, shows a main page bound to one shared view model, and reports start,
 * sleep and resume to analytics with device details; sleeping also stops the BLE service.
 */
using System.Collections.Generic;

using Xamarin.Forms;

using Brarenix.Mobile.BTReader.ViewModels;
using Brarenix.Mobile.BTReader.Views;
using Brarenix.Mobile.Core.Bluetooth;
using Brarenix.Mobile.Core.Helpers;
using Brarenix.Mobile.Core.Logging;
using Brarenix.Mobile.Core.Services;
using Brarenix.Mobile.Core.Util;

namespace Brarenix.Mobile.BTReader
{
    public partial class App : Application
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger("Logger");

        private MainPageViewModel MainAppModel { get; }

        public App()
        {
            InitializeComponent();
            Bootstrapper.Initialize();

            // Resolved once, after Bootstrapper.Initialize, and reused by every Reload, so each
            // rebuilt page binds to this same instance.
            MainAppModel = CoreServicesHelper.Get<MainPageViewModel>();
        }

        private void TrackDeviceInfo(string name)
        {
            var deviceInfo = CoreServicesHelper.Get<IDeviceInfo>();
            // Without a registered device info service the event is skipped rather than logged
            // without details.
            if (deviceInfo == null) return;

            Logger.TrackAnalytics(
                name,
                new Dictionary<string, string>
                {
                    {"Id", deviceInfo.Id},
                    {"Model", deviceInfo.Model},
                    {"Version", deviceInfo.Version},
                    {"Platform", deviceInfo.Platform.ToString()}
                }
            );
        }

        public void Reload()
        {
            var mainPage = new MainPage();
            mainPage.BindingContext = MainAppModel;
            MainPage = mainPage;
        }

        protected override void OnStart()
        {
            Reload();
            TrackDeviceInfo(AnalyticsKeys.App.Start);
        }

        /// <summary>
        /// The pop runs only when the root is a NavigationPage, since otherwise the cast yields
        /// null; it is not awaited, so BLE stops without waiting for navigation.
        /// </summary>
        protected override void OnSleep()
        {
            (Current.MainPage as NavigationPage)?.PopToRootAsync();

            DependencyService.Get<IBleService>().Stop();
            TrackDeviceInfo(AnalyticsKeys.App.Sleep);
        }

        protected override void OnResume()
        {
            TrackDeviceInfo(AnalyticsKeys.App.Resume);
        }
    }
}
