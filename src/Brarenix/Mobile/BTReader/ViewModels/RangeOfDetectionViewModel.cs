using System.Collections.Generic;
using System.Linq;
using Brarenix.Mobile.BTReader.Helpers;

namespace Brarenix.Mobile.BTReader.ViewModels
{
    public class RangeOfDetectionItem
    {
        public RangeOfDetectionItem(string displayName, int minimumRssi)
        {
            DisplayName = displayName;
            MinimumRssi = minimumRssi;
        }

        /// <summary>
        /// A resource key, shown through the LocalizationConverter.
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// The weakest signal (dBm) that this range lists.
        /// </summary>
        public int MinimumRssi { get; }
    }

    /// <summary>
    /// The ranges of detection to choose from; the chosen one is kept in AppSettings.
    /// </summary>
    public class RangeOfDetectionViewModel : BaseViewModel
    {
        public IList<RangeOfDetectionItem> Items { get; } = new List<RangeOfDetectionItem>
        {
            new RangeOfDetectionItem("RangeNear", -60),
            new RangeOfDetectionItem("RangeMedium", -75),
            new RangeOfDetectionItem("RangeFar", int.MinValue),
        };

        public RangeOfDetectionItem SelectedItem
        {
            get => Items.FirstOrDefault(i => i.MinimumRssi == AppSettings.RangeOfDetection);
            set
            {
                if (value == null) return;

                AppSettings.RangeOfDetection = value.MinimumRssi;
                OnPropertyChanged();
            }
        }
    }
}
