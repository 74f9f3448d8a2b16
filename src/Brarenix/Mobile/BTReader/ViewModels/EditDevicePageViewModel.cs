/*
 * Edits the hidden flag and tags of one known device. The constructor copies the device's values
 * into bindable properties. Forget removes the device from AppSettings.Devices and disables both
 * actions. Update swaps the stored entry for a new KnownDevice built from the edited values and
 * the current time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Brarenix.Mobile.BTReader.Helpers;
using Brarenix.Mobile.Core.Logging;
using Brarenix.Mobile.Core.Util;
using Xamarin.Forms;

namespace Brarenix.Mobile.BTReader.ViewModels
{
    public class EditDevicePageViewModel : BaseViewModel
    {
        private bool isHidden;
        private bool isUpdateEnabled = true;
        private bool isForgetEnabled = true;
        private string tags = "";
        private ICommand forgetCommand;
        private ICommand updateCommand;
        private static ILogger Logger = LoggerFactory.CreateLogger("Logger");

        public bool IsForgetButtonEnable { get; set; } = true;

        public bool IsHidden { get => isHidden; set => SetValue(ref isHidden, value); }

        public bool IsUpdateEnabled { get => isUpdateEnabled; set => SetValue(ref isUpdateEnabled, value); }

        public bool IsForgetEnabled { get => isForgetEnabled; set => SetValue(ref isForgetEnabled, value); }

        public string Tags { get => tags; set => SetValue(ref tags, value); }

        public KnownDevice Device { get; set; }

        public EditDevicePageViewModel(KnownDevice device)
        {
            Device = device;
            IsHidden = device.IsHidden;
            Tags = device.Tags;
            // Blank or whitespace-only tags become null, so the editor starts empty.
            if (string.IsNullOrWhiteSpace(device.Tags))
                Tags = null;
            Logger.TrackAnalytics(AnalyticsKeys.BLE.Device.Edit);
        }

        /// <summary>
        /// Disabling both actions after removal keeps the form from writing the forgotten device
        /// back.
        /// </summary>
        public ICommand ForgetCommand => forgetCommand ?? (forgetCommand = new Command((x) => {
            AppSettings.Devices.Remove(Device);
            Logger.Debug($"Removed Device {Device.Name}, {Device.Address}","ForgetCommand");
            IsForgetEnabled = false;
            IsUpdateEnabled = false;
        }));

        /// <summary>
        /// Removes and re-adds instead of changing Device in place; name and address are kept,
        /// hidden flag and tags come from the form, and the date is now, formatted with
        /// KnownDevice.DateFormat.
        /// </summary>
        public ICommand UpdateCommand => updateCommand ?? (updateCommand = new Command((x) => {
            AppSettings.Devices.Remove(Device);
            var newDevice = new KnownDevice(
                Device.Name, Device.Address, IsHidden,
                DateTime.Now.ToString(KnownDevice.DateFormat),
                Tags);
            Logger.Debug($"Updated Device {Device.Name}, {Device.Address}", "UpdateCommand");
            AppSettings.Devices.Add(newDevice);
            // Tags go to analytics only when non-blank.
            if(!string.IsNullOrWhiteSpace(newDevice.Tags))
                Logger.TrackAnalytics(AnalyticsKeys.BLE.Device.Tags, new Dictionary<string, string>()
                {
                    { "Value",  newDevice.Tags}
                });
        }));
    }
}
