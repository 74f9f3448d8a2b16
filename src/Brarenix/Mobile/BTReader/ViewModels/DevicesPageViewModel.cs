/*
 * Shows a filtered list of the known devices stored in settings. OnAppearing snapshots
 * AppSettings.Devices into AllDevices, rebuilds the tag choices and then the visible Devices list.
 * Changing ShowHiddenDevices, SearchText or SelectedTag rebuilds Devices from that snapshot. A
 * device is shown when its hidden flag equals ShowHiddenDevices, its name contains the search
 * text, and it carries the selected tag unless All is chosen. OpenEditForm pushes an edit page for
 * the selected device.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Brarenix.Mobile.BTReader.Helpers;
using Brarenix.Mobile.BTReader.Resources;
using Brarenix.Mobile.BTReader.Views;
using Brarenix.Mobile.Core.Helpers;
using Brarenix.Mobile.Core.Logging;
using Brarenix.Mobile.Core.Services;
using Brarenix.Mobile.Core.Util;
using Xamarin.Forms;

namespace Brarenix.Mobile.BTReader.ViewModels
{
    public class DevicesPageViewModel : BaseViewModel
    {
        private KnownDevice selectedDevice;
        private bool showHiddenDevices;
        private string searchText;
        private string selectedTag;
        /// <summary>
        /// Pseudo-tag that turns tag filtering off; RefreshTags always puts it first in Tags.
        /// </summary>
        private static string TagsAll = AppResources.All;
        private ICommand openEditForm;
        private static ILogger Logger = LoggerFactory.CreateLogger("Logger");

        public KnownDevice SelectedDevice
        {
            get => selectedDevice;
            set => SetValue(ref selectedDevice, value);
        }

        public ObservableCollection<KnownDevice> Devices { get; } = new ObservableCollection<KnownDevice>();

        /// <summary>
        /// Only a real change is reported to analytics and refilters the list.
        /// </summary>
        public bool ShowHiddenDevices
        {
            get => showHiddenDevices;
            set
            {
                if (!SetValue(ref showHiddenDevices, value))
                    return;

                Logger.TrackAnalytics(AnalyticsKeys.BLE.Device.Hide, new Dictionary<string, string>()
                {
                    { "State",  value.ToString() }
                });

                RefreshDevices();
            }
        }

        public string SearchText
        {
            get => searchText;
            set
            {
                if (!SetValue(ref searchText, value)) return;

                RefreshDevices();
            }
        }

        public string SelectedTag
        {
            get => selectedTag;
            set
            {
                if (!SetValue(ref selectedTag, value)) return;

                RefreshDevices();
            }
        }

        public ObservableCollection<string> Tags { get; } = new ObservableCollection<string>();

        /// <summary>
        /// Snapshot taken in OnAppearing; devices added to settings elsewhere show up only after
        /// the page appears again.
        /// </summary>
        private IList<KnownDevice> AllDevices { get; set; } = new List<KnownDevice>();

        /// <summary>
        /// Rebuilds Tags as All followed by each distinct non-blank tag split on
        /// KnownDevice.TagsDelimiter; for two devices whose tags split into {a, b} and {b}, Tags
        /// becomes All, a, b.
        /// </summary>
        private void RefreshTags()
        {
            // Read before Tags.Clear so it can be restored; the closing assignment goes through
            // the setter, which refilters Devices if the selection changes.
            var prevTag = SelectedTag;
            Tags.Clear();
            Tags.Add(TagsAll);
            var tags = AllDevices.
                Where(d => !string.IsNullOrWhiteSpace(d.Tags)).
                    SelectMany(d => d.Tags.Split(KnownDevice.TagsDelimiter));
            foreach (var t in tags.Distinct())
            {
                if (!string.IsNullOrWhiteSpace(t))
                    Tags.Add(t);
            }

            // Keeps the previous tag if it still exists, else falls back to All.
            SelectedTag = (!string.IsNullOrWhiteSpace(prevTag)
                            && Tags.Contains(prevTag)) ? prevTag : TagsAll;
        }

        private void RefreshDevices()
        {
            Devices.Clear();

            foreach (var d in AllDevices)
            {
                // Hidden and visible devices are separate views: false shows only non-hidden
                // devices, true only hidden ones.
                if (d.IsHidden != ShowHiddenDevices) continue;

                // A null or empty search matches every device; otherwise it is a case-sensitive
                // substring test on the name.
                if (string.IsNullOrEmpty(SearchText)
                    || d.Name.Contains(SearchText))
                {
                    // With a specific tag selected, a device with null tags makes the chain null
                    // and is skipped; for selected tag b, tags {a, b} pass and {a} is skipped.
                    if (SelectedTag != null
                        && SelectedTag != TagsAll
                        && d.Tags?.Split(KnownDevice.TagsDelimiter)?.Contains(selectedTag) != true)
                        continue;


                    Devices.Add(d);
                }
            }
        }

        /// <summary>
        /// Clears the selection and runs RefreshTags first so SelectedTag is valid before the final
        /// RefreshDevices.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            AllDevices = AppSettings.Devices.All.ToList();
            SelectedDevice = null;
            RefreshTags();
            RefreshDevices();
        }

        /// <summary>
        /// Built once on first access; it opens the edit page for whatever SelectedDevice holds
        /// when run.
        /// </summary>
        public ICommand OpenEditForm => openEditForm ??
            (openEditForm = new Command(async () =>
            {
                var vm = new EditDevicePageViewModel(selectedDevice);
                var page = new EditDevicePage() { BindingContext = vm };
                await DependencyService.Get<IDialogService>().PushAsync(page);
            }));
    }
}
