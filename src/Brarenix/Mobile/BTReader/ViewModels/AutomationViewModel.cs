using System.Collections.Generic;

namespace Brarenix.Mobile.BTReader.ViewModels
{
    /// <summary>
    /// Only what the automation grid binds; SettingsPage removes that section.
    /// </summary>
    public class AutomationViewModel : BaseViewModel
    {
        public bool EnableAutomation { get; set; }

        public bool RandomizeAutomation { get; set; }

        public IList<int> AvailableInterval { get; } = new List<int>();

        public int SelectedInterval { get; set; }

        public IList<int> AvailableRssi { get; } = new List<int>();

        public int SelectedRssi { get; set; }
    }
}
