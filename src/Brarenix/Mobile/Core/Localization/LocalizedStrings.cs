/*
 * Exposes the localizer's texts through one indexer and turns each culture change into a refresh
 * of every bound key.
 */
using System.ComponentModel;
using Brarenix.Mobile.Core.L10N;

namespace Brarenix.Mobile.Core.Localization
{
    /// <summary>
    /// Behind every {Binding LocalizedStrings[Key]}: a change of culture refreshes all bound texts.
    /// </summary>
    public class LocalizedStrings : INotifyPropertyChanged
    {
        public static LocalizedStrings Instance { get; } = new LocalizedStrings();

        private LocalizedStrings()
        {
            // An empty property name means all properties changed, so every indexer binding reads
            // its text again.
            LocalizationManager.Instance.CultureChanged += (sender, e) =>
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Before a localizer is set, a key shows as itself.
        /// </summary>
        public string this[string key] => LocalizationManager.Instance.ResourceLocalizer?.GetText(key) ?? key;
    }
}
