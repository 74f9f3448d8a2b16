/*
 * Shows this device's BLE and NFC identifiers and lets the user email them to
 * AppSettings.EmailAddress. Both values are worked out once in the constructor from IDeviceInfo.
 * The email command reads Ble_Id and Nfc_Id when it runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Brarenix.Mobile.BTReader.Resources;
using Brarenix.Mobile.Core.BiometricSensor;
using Brarenix.Mobile.Core.Helpers;
using Brarenix.Mobile.Core.NFC;
using Brarenix.Mobile.Core.Services;
using Xamarin.Forms;
using Xamarin.Essentials;
using Brarenix.Mobile.BTReader.Helpers;

namespace Brarenix.Mobile.BTReader.ViewModels
{
    public class InfoPageViewModel : BaseViewModel
    {
        private string bleDeviceId;
        private string nfcDeviceId;

        public string Ble_Id
        {
            get { return bleDeviceId; }
            set { SetValue(ref bleDeviceId, value); }
        }

        public string Nfc_Id
        {
            get { return nfcDeviceId; }
            set { SetValue(ref nfcDeviceId, value); }
        }

        public ICommand EmailDeviceIDCommand { get; }

        public InfoPageViewModel()
        {
            var deviceInfo = CoreServicesHelper.Get<IDeviceInfo>();
            Ble_Id = deviceInfo.AsBleId();
            var nfcService = DependencyService.Get<INfcService>();
            // When no INfcService is registered or it reports no support, Nfc_Id holds the
            // localized not-supported text, and the email carries that text.
            Nfc_Id = nfcService!=null && nfcService.IsSupported ?
                        deviceInfo.AsNfcId() : AppResources.NotSupported;
            EmailDeviceIDCommand = new Command(() =>
            {
                var recipients = new List<string> { AppSettings.EmailAddress };

                var subject = $"My device id for the {AppInfo.Name} V {AppInfo.VersionString}";
                // Two label: value lines joined by the platform newline.
                var body = AppResources.BleDeviceId + ": " + Ble_Id + Environment.NewLine
                            + AppResources.NfcDeviceId + ": " + Nfc_Id;
                Email.ComposeAsync(new EmailMessage
                {
                    Subject = subject,
                    Body = body,
                    To = recipients
                });

            });
        }
    }
}
