/*
 * Backs the EULA page: its HTML is read from the localized strings, and either answer stores the
 * choice in the preferences and then pops the page.
 */
using System.Windows.Input;
using Brarenix.Mobile.BTReader.Helpers;
using Brarenix.Mobile.Core.Services;
using Xamarin.Forms;

namespace Brarenix.Mobile.BTReader.ViewModels
{
    public class EULAPageViewModel : BaseViewModel
    {
        private bool isToggle;

        public string EulaHTML => LocalizedStrings["EulaHtml"];

        /// <summary>
        /// The "I have read" switch; Agree is enabled only while it is on.
        /// </summary>
        public bool IsToggle { get => isToggle; set => SetValue(ref isToggle, value); }

        public ICommand AgreeCommand { get; } = new Command(async () =>
        {
            AppSettings.IsEulaAccepted = true;
            await DependencyService.Get<IDialogService>().PopAsync();
        });

        public ICommand DisagreeCommand { get; } = new Command(async () =>
        {
            // Storing false, rather than leaving the flag as it was, makes the main screen show
            // its EULA state again the next time it appears.
            AppSettings.IsEulaAccepted = false;
            await DependencyService.Get<IDialogService>().PopAsync();
        });
    }
}
