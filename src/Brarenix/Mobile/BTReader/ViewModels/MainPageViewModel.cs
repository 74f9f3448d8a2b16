/*
 * Drives the main screen from the app's preferences and the Bluetooth and NFC services. Each time
 * the page appears, it works out which single state to show. When that state is the reader list,
 * it starts the scan and NFC and subscribes to discoveries. Each discovery is applied on the main
 * thread to a list kept sorted and filtered by the hidden addresses and the range of detection.
 * Tapping a row sends this phone's BLE id and records the reader in the saved devices.
 * OnDisappearing undoes the start only when the reader list was the state shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Brarenix.Mobile.BTReader.Helpers;
using Brarenix.Mobile.BTReader.Views;
using Brarenix.Mobile.Core.BiometricSensor;
using Brarenix.Mobile.Core.Bluetooth;
using Brarenix.Mobile.Core.Helpers;
using Brarenix.Mobile.Core.Logging;
using Brarenix.Mobile.Core.NFC;
using Brarenix.Mobile.Core.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Brarenix.Mobile.BTReader.ViewModels
{
    /// <summary>
    /// The main screen shows one state, the first that applies: the EULA to accept, the location
    /// permission to grant, Bluetooth to switch on, else the readers that the scan finds.
    /// </summary>
    public class MainPageViewModel : BaseViewModel
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger("Logger");
        private bool isEULAVisible;
        private bool isLocationPermissionStateVisible;
        private bool isBluetoothStateVisible;
        private bool isDevicesVisible;
        private BLEDeviceDataViewModel selectedDevice;
        /// <summary>
        /// A snapshot taken when the page appears; hiding a reader elsewhere takes effect the next
        /// time the page appears.
        /// </summary>
        private IList<string> hiddenAddresses = new List<string>();
        /// <summary>
        /// Also a snapshot from OnAppearing; with the default int.MinValue, no signal is weaker, so
        /// every reader is listed.
        /// </summary>
        private int rangeOfDetection;
        private ICommand showEulaCommand;
        private ICommand showApplicationSettingsCommand;
        private ICommand showBluetoothSettingsCommand;
        private ICommand openDoorCommand;

        public MainPageViewModel()
        {
            // IsSearchingForDevicesVisible is computed from the count, so each add, remove or
            // clear must announce it again.
            FoundDevices.CollectionChanged += (sender, e) => OnPropertyChanged(nameof(IsSearchingForDevicesVisible));
        }

        public bool IsEULAVisible { get => isEULAVisible; set => SetValue(ref isEULAVisible, value); }

        public bool IsLocationPermissionStateVisible
        {
            get => isLocationPermissionStateVisible;
            set => SetValue(ref isLocationPermissionStateVisible, value);
        }

        public bool IsBluetoothStateVisible { get => isBluetoothStateVisible; set => SetValue(ref isBluetoothStateVisible, value); }

        public bool IsDevicesVisible { get => isDevicesVisible; set => SetValue(ref isDevicesVisible, value); }

        /// <summary>
        /// One row per reader address, sorted.
        /// </summary>
        public ObservableCollection<BLEDeviceDataViewModel> FoundDevices { get; } = new ObservableCollection<BLEDeviceDataViewModel>();

        public bool IsSearchingForDevicesVisible => FoundDevices.Count == 0;

        public BLEDeviceDataViewModel SelectedDevice { get => selectedDevice; set => SetValue(ref selectedDevice, value); }

        private static IBleService BleService => DependencyService.Get<IBleService>();

        private static INfcService NfcService => DependencyService.Get<INfcService>();

        public ICommand ShowEulaCommand => showEulaCommand ?? (showEulaCommand = new Command(async () =>
            await DependencyService.Get<IDialogService>().PushAsync(new EULAPage())));

        public ICommand ShowApplicationSettingsCommand => showApplicationSettingsCommand ??
            (showApplicationSettingsCommand = new Command(AppInfo.ShowSettingsUI));

        public ICommand ShowBluetoothSettingsCommand => showBluetoothSettingsCommand ??
            (showBluetoothSettingsCommand = new Command(() => BleService.OpenBluetoothSettings()));

        /// <summary>
        /// Sends this phone's BLE id to the tapped reader, then saves the reader with the date,
        /// keeping the hidden flag and tags of a saved one.
        /// </summary>
        public ICommand OpenDoorCommand => openDoorCommand ?? (openDoorCommand = new Command<BLEDeviceDataViewModel>(async device =>
        {
            // Clears the list's selection so that the tapped row does not stay highlighted while
            // the command runs.
            SelectedDevice = null;
            device.IsExecutingCommand = true;
            var opened = await BleService.SendCommandAsync(device.Data, CoreServicesHelper.Get<IDeviceInfo>().AsBleId());
            device.IsExecutingCommand = false;
            Logger.Debug($"{device.Name}, {device.Address}: {(opened ? "opened" : "failed")}", "OpenDoorCommand");

            // Looks up any saved entry first, because Add replaces the entry with the same address
            // and would otherwise lose its hidden flag and tags.
            var known = AppSettings.Devices.All.FirstOrDefault(d => d.Address == device.Address);
            AppSettings.Devices.Add(new KnownDevice(
                device.Name, device.Address, known?.IsHidden ?? false,
                DateTime.Now.ToString(KnownDevice.DateFormat),
                known?.Tags));
        }));

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            var eulaAccepted = AppSettings.IsEulaAccepted;
            // The && short-circuits, so the permission is only checked once the EULA is accepted,
            // and Bluetooth only once the permission is granted.
            var locationGranted = eulaAccepted
                && await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>() == PermissionStatus.Granted;
            var bluetoothOn = locationGranted && BleService.IsEnabled;

            // The four flags are exclusive. For example, with the EULA accepted, the permission
            // granted and Bluetooth off, only IsBluetoothStateVisible is true.
            IsEULAVisible = !eulaAccepted;
            IsLocationPermissionStateVisible = eulaAccepted && !locationGranted;
            IsBluetoothStateVisible = locationGranted && !bluetoothOn;
            IsDevicesVisible = bluetoothOn;
            if (!bluetoothOn) return;

            // Reloaded on every appearance, so changes made on the Devices or Settings pages apply
            // when the user returns.
            hiddenAddresses = AppSettings.Devices.All.Where(d => d.IsHidden).Select(d => d.Address).ToList();
            rangeOfDetection = AppSettings.RangeOfDetection;
            FoundDevices.Clear();
            // Removing the handler before adding it keeps one subscription when the page appears
            // again without having disappeared.
            BleService.DeviceDiscovered -= OnDeviceDiscovered;
            BleService.DeviceDiscovered += OnDeviceDiscovered;
            BleService.Start();

            if (NfcService?.IsSupported == true)
            {
                NfcService.SetNfcId(CoreServicesHelper.Get<IDeviceInfo>().AsNfcId());
                NfcService.Start();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The scan and NFC were only started when the reader list was shown, so there is
            // nothing to stop otherwise.
            if (!IsDevicesVisible) return;

            BleService.DeviceDiscovered -= OnDeviceDiscovered;
            BleService.Stop();
            if (NfcService?.IsSupported == true)
                NfcService.Stop();
        }

        /// <summary>
        /// Adds or updates the reader's row in order, or removes it while the reader is hidden or
        /// weaker than the range of detection.
        /// </summary>
        private void OnDeviceDiscovered(object sender, BleDeviceData data)
        {
            // The service may raise the event on any thread, and FoundDevices is bound to the UI,
            // so every change is made on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                var found = new BLEDeviceDataViewModel(data);
                var index = FoundDevices.IndexOf(found);
                // For example, with a range of -75, the simulated reader at -85±3 is always
                // dropped, while the one at -70±3 (-73 to -67) always stays.
                if (hiddenAddresses.Contains(data.Address) || data.RSSI < rangeOfDetection)
                {
                    if (index >= 0) FoundDevices.RemoveAt(index);
                    return;
                }

                if (index >= 0)
                {
                    FoundDevices[index].Update(found);
                }
                else
                {
                    FoundDevices.Add(found);
                    // A new row is appended and then moved into its place by the sort step below.
                    index = FoundDevices.Count - 1;
                }

                var row = FoundDevices[index];
                // The rest of the list is already sorted, so the row's place equals the number of
                // rows that sort before it. For example, in [A, C, D], an appended B at index 3
                // has one smaller row and is moved to index 1.
                var sortedIndex = FoundDevices.Count(d => d.CompareTo(row) < 0);
                if (sortedIndex != index) FoundDevices.Move(index, sortedIndex);
            });
        }
    }
}
