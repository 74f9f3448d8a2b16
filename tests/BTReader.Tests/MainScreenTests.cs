/*
 * Drives the real app through Phone to check the main screen from end to end: start and sleep, the
 * EULA gate, the location and Bluetooth checks that come before the reader list, the BLE scan,
 * tapping a reader and the NFC card service. Each test makes its own Phone and starts the app.
 * Most tests accept the EULA first, because the list stays hidden until then. They then advance
 * the headless loop with RunUntil or RunPending so timers and discoveries can happen. Assertions
 * read the view model behind the master-detail page and the console text that Phone captures.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Brarenix.Mobile.BTReader.Helpers;
using Brarenix.Mobile.BTReader.ViewModels;
using Brarenix.Mobile.BTReader.Views;
using Brarenix.Mobile.Core.Android.NFC;
using Brarenix.Mobile.Core.BiometricSensor;
using Brarenix.Mobile.Core.Bluetooth;
using Brarenix.Mobile.Core.Helpers;
using Brarenix.Mobile.Core.L10N;
using Brarenix.Mobile.Core.NFC;
using Brarenix.Mobile.Core.Services;
using Headless;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace BTReader.Tests
{
    public class MainScreenTests
    {
        [Fact]
        public void StartShowsTheMainPageTracksTheDeviceAndSleepStopsTheScan()
        {
            // using var disposes the Phone when the test ends, which sends the app to sleep,
            // restores the console and deletes its storage directory.
            using var phone = new Phone();
            phone.Start();

            Assert.IsType<MenuPage>(phone.MainPage.Master);
            Assert.Same(phone.MainScreen, Assert.IsType<MainPageDetail>(phone.Navigation.RootPage).BindingContext);
            // Exactly seven cultures are expected after start, so adding or removing a language
            // changes this count.
            Assert.Equal(7, LocalizationManager.Instance.SupportedCultures.Count);
            Assert.Contains("[Analytics] App.Start Id=", phone.Output);
            Assert.Contains("Platform=Android", phone.Output);

            // The scan runs only after the EULA is agreed, so AcceptEula must come before waiting;
            // four readers are expected when no saved device or range setting narrows the list.
            phone.AcceptEula();
            phone.WaitForReaders(4);
            phone.App.SendSleep();
            Assert.Contains("[Analytics] App.Sleep", phone.Output);
            // RunPending lets the sleep handling finish before the list is cleared; RunUntil then
            // returns false only if no reader is added within the 1200 timeout, which shows the
            // scan stopped.
            HeadlessPlatform.RunPending();
            phone.MainScreen.FoundDevices.Clear();
            Assert.False(HeadlessPlatform.RunUntil(() => phone.MainScreen.FoundDevices.Count > 0, 1200));
        }

        [Fact]
        public void EulaGateHoldsUntilAgreedAndTheAgreementIsKept()
        {
            using var phone = new Phone();
            phone.Start();
            Assert.True(phone.MainScreen.IsEULAVisible);
            Assert.False(phone.MainScreen.IsDevicesVisible);

            phone.Click("Show EULA");
            var eula = Assert.IsType<EULAPage>(phone.Shown);
            Assert.Contains("End User License Agreement", ((HtmlWebViewSource)Phone.Find<WebView>(eula).Source).Html);
            // Agree stays disabled until the switch on the EULA page is toggled, which is the step
            // AcceptEula performs.
            Assert.False(Phone.Find<Button>(eula, b => b.Text == "Agree").IsEnabled);
            // Disagree goes back to the main detail page without recording agreement, so the EULA
            // panel stays up.
            phone.Click("Disagree");
            Assert.IsType<MainPageDetail>(phone.Shown);
            Assert.True(phone.MainScreen.IsEULAVisible);

            phone.AcceptEula();
            Assert.IsType<MainPageDetail>(phone.Shown);
            Assert.False(phone.MainScreen.IsEULAVisible);
            Assert.True(phone.MainScreen.IsDevicesVisible);

            // Start makes a new App on the same Phone storage, so the hidden panel shows the
            // agreement was kept beyond the first App.
            phone.Start();
            Assert.False(phone.MainScreen.IsEULAVisible);
        }

        [Fact]
        public void MainScreenAsksForLocationThenBluetoothBeforeListing()
        {
            using var phone = new Phone();
            // Location is denied before Start, so the first check the main screen makes fails.
            Permissions.SetStandInStatus<Permissions.LocationWhenInUse>(PermissionStatus.Denied);
            phone.Start();
            phone.AcceptEula();
            var screen = phone.MainScreen;
            // The tuple order is EULA, location, Bluetooth, devices; exactly one panel is expected
            // to be visible at each stage.
            Assert.Equal((false, true, false, false), (screen.IsEULAVisible, screen.IsLocationPermissionStateVisible, screen.IsBluetoothStateVisible, screen.IsDevicesVisible));
            phone.Click("Application settings");
            Assert.Contains("[Settings] application settings of Access ID opened", phone.Output);

            Permissions.SetStandInStatus<Permissions.LocationWhenInUse>(PermissionStatus.Granted);
            phone.Bluetooth.IsEnabled = false;
            // The test relies on the main page checking location and Bluetooth again when it
            // reappears after Help is popped.
            phone.Open("Help");
            phone.Back();
            Assert.Equal((false, false, true, false), (screen.IsEULAVisible, screen.IsLocationPermissionStateVisible, screen.IsBluetoothStateVisible, screen.IsDevicesVisible));
            phone.Click("Bluetooth settings");
            Assert.Contains("Bluetooth settings opened", phone.Output);

            phone.Bluetooth.IsEnabled = true;
            phone.Open("Help");
            phone.Back();
            Assert.Equal((false, false, false, true), (screen.IsEULAVisible, screen.IsLocationPermissionStateVisible, screen.IsBluetoothStateVisible, screen.IsDevicesVisible));
        }

        [Fact]
        public void ScanListsVisibleReadersOnceEachInOrderAndStopsWhenTheScreenIsLeft()
        {
            using var phone = new Phone();
            // Hidden saved device at one reader's address: only three of the four readers are
            // expected, so a hidden device is left out of the scan list.
            AppSettings.Devices.Add(new KnownDevice("Bio Entrance", "00:1A:7D:DA:71:03", true, "01/01/2024 10:00:00", null));
            phone.Start();
            phone.AcceptEula();
            Assert.True(phone.MainScreen.IsSearchingForDevicesVisible);

            var readers = phone.WaitForReaders(3);
            Assert.False(phone.MainScreen.IsSearchingForDevicesVisible);
            // Each name is expected once and in this exact order.
            Assert.Equal(new[] { "AxTrax Main Door", "AxTrax Parking", "Bio Server Room" }, readers.Select(r => r.Name));
            Assert.Equal(new[] { "AxTrax", "AxTrax", "Bio" }, readers.Select(r => r.ServiceFamily));
            // A service UUID outside the known families gives an empty string, not null.
            Assert.Equal("", new BLEDeviceDataViewModel(new BleDeviceData { ServiceUUID = "0000180F-0000-1000-8000-00805F9B34FB" }).ServiceFamily);

            // Later reports for a reader already listed must raise its UpdatedAt instead of adding
            // a row, and the list must still hold the same three instances.
            var seen = readers[0].UpdatedAt;
            Assert.True(HeadlessPlatform.RunUntil(() => readers[0].UpdatedAt > seen));
            Assert.Equal(readers, phone.MainScreen.FoundDevices);

            // Leaving the main screen for Devices should stop the scan, so no DeviceDiscovered
            // event is counted during the wait.
            phone.Open("Devices");
            var reports = 0;
            phone.Bluetooth.DeviceDiscovered += (sender, e) => reports++;
            // The predicate never holds, so RunUntil simply runs the loop for the whole timeout.
            HeadlessPlatform.RunUntil(() => false, 1200);
            Assert.Equal(0, reports);
        }

        [Fact]
        public void TappingAReaderSendsThePhonesBleIdAndSavesTheReader()
        {
            using var phone = new Phone();
            // This saved entry for the first reader has tags and an old timestamp; the tap must
            // refresh the timestamp but keep the tags.
            AppSettings.Devices.Add(new KnownDevice("AxTrax Main Door", "00:1A:7D:DA:71:01", false, "01/01/2024 10:00:00", "front,staff"));
            phone.Start();
            phone.AcceptEula();
            var readers = phone.WaitForReaders(4);
            var list = Phone.Find<ListView>(phone.Shown);
            var executing = new List<bool>();
            // Records each IsExecutingCommand change so the test can check it goes true while
            // sending and returns to false.
            readers[0].PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(BLEDeviceDataViewModel.IsExecutingCommand)) executing.Add(readers[0].IsExecutingCommand);
            };

            Phone.Tap(list, readers[0]);
            Phone.Tap(list, readers[1]);

            // The payload expected at each reader is the phone's BLE id from the registered device
            // info service.
            var bleId = CoreServicesHelper.Get<IDeviceInfo>().AsBleId();
            Assert.Contains($"AxTrax Main Door received {bleId}", phone.Output);
            Assert.Contains($"AxTrax Parking received {bleId}", phone.Output);
            Assert.Equal(new[] { true, false }, executing);
            var saved = AppSettings.Devices.All.ToList();
            Assert.Equal(new[] { "AxTrax Main Door", "AxTrax Parking" }, saved.Select(d => d.Name));
            // The reader saved for the first time gets null tags.
            Assert.Equal(new[] { "front,staff", null }, saved.Select(d => d.Tags));
            Assert.NotEqual("01/01/2024 10:00:00", saved[0].Date);
            // The saved Date is text in the dd/MM/yyyy HH:mm:ss pattern under the invariant
            // culture.
            Assert.True(DateTime.TryParseExact(saved[1].Date, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out _));

            // With Bluetooth off, the tap on the third reader fails, and the failure is written
            // with that reader's name and address.
            phone.Bluetooth.IsEnabled = false;
            Phone.Tap(list, readers[2]);
            Assert.Contains("Bio Entrance, 00:1A:7D:DA:71:03: failed", phone.Output);
        }

        [Fact]
        public void NfcCardAnswersTheSelectWithThePhonesNfcIdWhileTheScanRuns()
        {
            using var phone = new Phone();
            phone.Start();
            var card = new NfcService();
            var select = NfcParametersProvider.AxTrax.ApduCommand;
            var ok = new byte[] { 0x90, 0x00 };
            // Before the EULA is accepted, the select command gets only the two ok status bytes
            // back.
            Assert.Equal(ok, card.ProcessCommandApdu(select, null));

            phone.AcceptEula();
            var nfc = DependencyService.Get<INfcService>();
            // Accepting the EULA starts the main screen, which is expected to register the NFC
            // service and show a toast.
            Assert.True(nfc.IsRegistered);
            Assert.Contains("[Toast] NFC service started", phone.Output);
            var nfcId = CoreServicesHelper.Get<IDeviceInfo>().AsNfcId();
            // Once the service is registered, the reply is the phone's NFC id as UTF-8 bytes
            // followed by the same status bytes.
            Assert.Equal(Encoding.UTF8.GetBytes(nfcId).Concat(ok), card.ProcessCommandApdu(select, null));
            // Replacing the last byte of the select command makes a different AID, which gets two
            // zero bytes back.
            var otherAid = select.Take(select.Length - 1).Append((byte)0x57).ToArray();
            Assert.Equal(new byte[] { 0x00, 0x00 }, card.ProcessCommandApdu(otherAid, null));

            // Leaving the main screen unregisters the service.
            phone.Open("Help");
            Assert.False(nfc.IsRegistered);
            Assert.Contains("[Toast] NFC service stopped", phone.Output);
        }
    }
}
