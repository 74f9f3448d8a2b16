/*
 * Backs the settings page: it exposes the range-of-detection choices and the supported cultures.
 * When a different culture is picked, it is written to the preferences and made current, and then
 * the app reloads.
 */
using System.Collections.Generic;
using System.Globalization;
using Brarenix.Mobile.BTReader.Helpers;
using Brarenix.Mobile.Core.L10N;
using Xamarin.Forms;

namespace Brarenix.Mobile.BTReader.ViewModels
{
    public class SettingsPageViewModel : BaseViewModel
    {
        public RangeOfDetectionViewModel RangeOfDetectionViewModel { get; } = new RangeOfDetectionViewModel();

        public IReadOnlyList<CultureInfo> AvailableLanguages => LocalizationManager.Instance.SupportedCultures;

        /// <summary>
        /// Choosing another language keeps it, switches the culture and reloads the UI in it.
        /// </summary>
        public CultureInfo SelectedLanguage
        {
            get => LocalizationManager.Instance.CurrentCulture;
            set
            {
                // Picking null or the current culture does nothing, so the app does not reload
                // when the same value is set again.
                if (value == null || value.Equals(LocalizationManager.Instance.CurrentCulture)) return;

                // The culture's name is saved before switching, so the choice is already in the
                // preferences when the app reloads.
                AppSettings.Language = value.Name;
                LocalizationManager.Instance.CurrentCulture = value;
                ((App)Application.Current).Reload();
            }
        }
    }
}
