/*
 * Checks the pages reached from the side menu: the saved-devices list and its editor, settings,
 * info, help and about, plus the menu itself. Tests seed AppSettings.Devices through Save before
 * Start, so the pages find those devices when they appear. Each test then drives controls as a
 * user would, by setting Text, SelectedItem, IsChecked or IsToggled on views it finds. Results are
 * read from the page's view model, from AppSettings or from the console text that Phone captures.
 */
using System.Linq;
using Android.Nfc;
using Brarenix.Mobile.BTReader.Helpers;
using Brarenix.Mobile.BTReader.ViewModels;
using Brarenix.Mobile.BTReader.Views;
using Brarenix.Mobile.Core.BiometricSensor;
using Brarenix.Mobile.Core.Helpers;
using Brarenix.Mobile.Core.L10N;
using Brarenix.Mobile.Core.Services;
using Headless;
using Xamarin.Forms;
using Xunit;

namespace BTReader.Tests
{
    public class PageTests
    {
        /// <summary>
        /// Each address is built from the device name, so every saved device gets a distinct one;
        /// all entries share one fixed timestamp, which the update tests expect to change.
        /// </summary>
        private static void Save(string name, string tags, bool isHidden = false) =>
            AppSettings.Devices.Add(new KnownDevice(name, "addr-" + name, isHidden, "01/01/2024 10:00:00", tags));

        /// <summary>
        /// Takes the first Picker in every ViewCell of the settings table, in table order; the
        /// tests use index 0 for the detection range and index 1 for the language.
        /// </summary>
        private static Picker[] Pickers(Page settings) => ((TableView)((ContentPage)settings).Content).Root
            .SelectMany(section => section).OfType<ViewCell>().Select(cell => Phone.Find<Picker>(cell.View)).ToArray();

        /// <summary>
        /// Joins the listed names with commas so a whole list, including an empty one, compares as
        /// a single string.
        /// </summary>
        private static string Names(DevicesPageViewModel devices) => string.Join(",", devices.Devices.Select(d => d.Name));

        [Fact]
        public void DevicesPageSearchesFiltersByTagShowsHiddenAndOpensTheEditor()
        {
            using var phone = new Phone();
            Save("Front Door", "lobby,staff");
            Save("Back Door", "staff");
            Save("Garage", null);
            Save("Vault", "lobby", true);
            phone.Start();
            phone.Open("Devices");
            var page = Assert.IsType<DevicesPage>(phone.Shown);
            var devices = (DevicesPageViewModel)page.BindingContext;
            // The tag list is expected to hold distinct tags with All first; a device with null
            // tags adds none.
            Assert.Equal(new[] { "All", "lobby", "staff" }, devices.Tags);
            // Vault is hidden, so it is left out until the checkbox is set.
            Assert.Equal("Front Door,Back Door,Garage", Names(devices));

            Phone.Find<SearchBar>(page).Text = "Door";
            Assert.Equal("Front Door,Back Door", Names(devices));
            // Search is case-sensitive: "door" matches none of the names.
            Phone.Find<SearchBar>(page).Text = "door";
            Assert.Equal("", Names(devices));
            Phone.Find<SearchBar>(page).Text = "";
            Phone.Find<Picker>(page).SelectedItem = "lobby";
            Assert.Equal("Front Door", Names(devices));
            // Checking the box is expected to list only hidden devices, with the lobby tag filter
            // still applied, so Front Door drops out and Vault appears.
            Phone.Find<CheckBox>(page).IsChecked = true;
            Assert.Equal("Vault", Names(devices));

            Phone.Tap(Phone.Find<ListView>(page), devices.Devices[0]);
            var editor = Assert.IsType<EditDevicePage>(phone.Shown);
            Assert.Equal("Vault", ((EditDevicePageViewModel)editor.BindingContext).Device.Name);
        }

        [Fact]
        public void EditorUpdatesAndForgetsAndTheDevicesPageShowsItOnReturn()
        {
            using var phone = new Phone();
            Save("Front Door", "staff");
            // Tags made only of spaces are expected to come back as null in the editor.
            Save("Back Door", "  ");
            phone.Start();
            phone.Open("Devices");
            var list = Phone.Find<ListView>(phone.Shown);
            var devices = (DevicesPageViewModel)phone.Shown.BindingContext;

            Phone.Tap(list, devices.Devices[0]);
            // The editor's switch sets the hidden flag and its entry sets the comma-separated
            // tags; Update is expected to save both and refresh the timestamp.
            Phone.Find<Switch>(phone.Shown).IsToggled = true;
            Phone.Find<Entry>(phone.Shown).Text = "staff,night";
            phone.Click("Update");
            var updated = AppSettings.Devices.All.Single(d => d.Name == "Front Door");
            Assert.Equal((true, "staff,night"), (updated.IsHidden, updated.Tags));
            Assert.NotEqual("01/01/2024 10:00:00", updated.Date);
            // Front Door is now hidden, so on return only Back Door is listed.
            phone.Back();
            Assert.Equal("Back Door", Names(devices));

            Phone.Tap(list, devices.Devices[0]);
            var editor = (EditDevicePageViewModel)phone.Shown.BindingContext;
            Assert.Null(editor.Tags);
            phone.Click("Forget");
            // After Forget, both buttons are disabled, so the removed device cannot be updated or
            // forgotten a second time.
            Assert.Equal((false, false), (editor.IsUpdateEnabled, editor.IsForgetEnabled));
            Assert.DoesNotContain(AppSettings.Devices.All, d => d.Name == "Back Door");
            phone.Back();
            Assert.Equal("", Names(devices));
        }

        [Fact]
        public void DevicesListIsRebuiltOnEveryAppearingEvenWithTheSameTag()
        {
            using var phone = new Phone();
            Save("Front Door", null);
            // Works on the view model with no page: after the only device is removed, a second
            // AppearingCommand must empty the list even though the tag filter is unchanged.
            var devices = new DevicesPageViewModel();
            devices.AppearingCommand.Execute(null);
            AppSettings.Devices.Remove(devices.Devices.Single());
            devices.AppearingCommand.Execute(null);
            Assert.Empty(devices.Devices);
        }

        [Fact]
        public void SettingsKeepTheRangeForTheScanAndSwitchTheLanguageForGood()
        {
            using var phone = new Phone();
            phone.Start();
            phone.AcceptEula();
            phone.Open("Settings");
            var settings = (SettingsPageViewModel)phone.Shown.BindingContext;
            // Choosing the near range before going back limits which readers the main screen
            // lists.
            Pickers(phone.Shown)[0].SelectedItem = settings.RangeOfDetectionViewModel.Items.Single(i => i.DisplayName == "RangeNear");
            phone.Back();
            phone.WaitForReaders(2);
            // After an extra wait the list still holds only these two readers, so the range also
            // applies to later discoveries.
            HeadlessPlatform.RunUntil(() => false, 1100);
            Assert.Equal(new[] { "AxTrax Main Door", "Bio Entrance" }, phone.MainScreen.FoundDevices.Select(r => r.Name));

            phone.Open("Settings");
            // Choosing German is expected to rebuild the main page, so a new MasterDetailPage
            // replaces the one kept here.
            var before = phone.MainPage;
            Pickers(phone.Shown)[1].SelectedItem = settings.AvailableLanguages.Single(c => c.Name == "de-DE");
            Assert.NotSame(before, phone.MainPage);
            AssertGerman(phone);
            // Start makes a new App on the same storage, which shows the language choice was kept.
            phone.Start();
            AssertGerman(phone);
        }

        /// <summary>
        /// Checks the culture, the translated menu texts in their order, and that a page opened by
        /// its German menu text has a German title.
        /// </summary>
        private static void AssertGerman(Phone phone)
        {
            Assert.Equal("de-DE", LocalizationManager.Instance.CurrentCulture.Name);
            var menu = Phone.Find<ListView>(phone.MainPage.Master).TemplatedItems.Cast<TextCell>().Select(c => c.Text);
            Assert.Equal(new[] { "Geräte", "Einstellungen", "Info", "Hilfe", "Über" }, menu);
            phone.Open("Einstellungen");
            Assert.Equal("Einstellungen", phone.Shown.Title);
            phone.Back();
        }

        [Fact]
        public void InfoShowsBothIdsOrNotSupportedAndMailsThem()
        {
            using var phone = new Phone();
            phone.Start();
            phone.Open("Info");
            var info = (InfoPageViewModel)phone.Shown.BindingContext;
            var device = CoreServicesHelper.Get<IDeviceInfo>();
            // Both ids are expected to match the ones computed from the registered device info
            // service.
            Assert.Equal((device.AsBleId(), device.AsNfcId()), (info.Ble_Id, info.Nfc_Id));

            phone.Click("Send as email");
            Assert.Contains("To: support@contoso.example", phone.Output);
            Assert.Contains("Subject: My device id for the Access ID V 1.0.0.2", phone.Output);
            Assert.Contains($"BLE device ID: {info.Ble_Id}", phone.Output);
            Assert.Contains($"NFC device ID: {info.Nfc_Id}", phone.Output);

            // Clearing the static adapter is expected to make the info page report NFC as not
            // supported; finally puts the adapter back so later tests still see it.
            var adapter = NfcAdapter.StandInAdapter;
            NfcAdapter.StandInAdapter = null;
            try
            {
                // Info is opened again so the ids are read while there is no adapter.
                phone.Back();
                phone.Open("Info");
                Assert.Equal("Not supported", ((InfoPageViewModel)phone.Shown.BindingContext).Nfc_Id);
            }
            finally
            {
                NfcAdapter.StandInAdapter = adapter;
            }
        }

        [Fact]
        public void HelpMailsFeedbackToTheSupportAddress()
        {
            using var phone = new Phone();
            phone.Start();
            phone.Open("Help");
            phone.Click("Send feedback");
            Assert.Contains("To: support@contoso.example", phone.Output);
            Assert.Contains("Subject: Feedback for Access ID V 1.0.0.2", phone.Output);
        }

        [Fact]
        public void AboutShowsNameVersionCopyrightAndOpensTheEula()
        {
            using var phone = new Phone();
            phone.Start();
            phone.Open("About");
            var about = Assert.IsType<AboutPage>(phone.Shown);
            Phone.Find<Label>(about, l => l.Text == "Access ID V 1.0.0.2");
            Assert.Equal("Accesspro© 2021, Contoso Labs", ((AboutPageViewModel)about.BindingContext).Copyrights);

            ((IMenuItemController)about.ToolbarItems.Single()).Activate();
            Assert.IsType<EULAPage>(phone.Shown);
        }

        [Fact]
        public void MenuOpensEachPageInTheMainNavigationAndCloses()
        {
            using var phone = new Phone();
            phone.Start();
            foreach (var (text, page) in new[] { ("Devices", typeof(DevicesPage)), ("Settings", typeof(SettingsPage)), ("Info", typeof(InfoPage)), ("Help", typeof(HelpPage)), ("About", typeof(AboutPage)) })
            {
                // The menu is shown first so the test can check that opening a page hides it.
                phone.MainPage.IsPresented = true;
                phone.Open(text);
                Assert.False(phone.MainPage.IsPresented);
                Assert.IsType(page, phone.Shown);
                Assert.Equal(text, phone.Shown.Title);
                // The stack holds the main detail page and the opened page, so each page is pushed
                // onto the main navigation rather than replacing its root.
                Assert.Equal(2, phone.Navigation.Navigation.NavigationStack.Count);
                phone.Back();
            }
        }
    }
}
