/*
 * Holds the app-wide culture: the one in use, the cultures offered and the localizer that looks
 * texts up. Setting CurrentCulture updates the UI culture of this and new threads, then the
 * localizer, then raises CultureChanged, so listeners already read texts in the new culture. A
 * localizer set later is brought to the current culture at once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Brarenix.Mobile.Core.L10N
{
    public class LocalizationManager
    {
        private readonly List<CultureInfo> supportedCultures = new List<CultureInfo>();
        private ResourceLocalizer resourceLocalizer;
        /// <summary>
        /// Captured once, from the UI culture at the time Instance is first created.
        /// </summary>
        private CultureInfo currentCulture = CultureInfo.CurrentUICulture;

        public static LocalizationManager Instance { get; } = new LocalizationManager();

        public IReadOnlyList<CultureInfo> SupportedCultures => supportedCultures;

        public event EventHandler CultureChanged;

        public ResourceLocalizer ResourceLocalizer
        {
            get => resourceLocalizer;
            set
            {
                resourceLocalizer = value;
                resourceLocalizer?.UpdateCulture(currentCulture);
            }
        }

        /// <summary>
        /// Setting it switches the UI culture, the localizer's culture and every bound text.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            get => currentCulture;
            set
            {
                currentCulture = value;
                CultureInfo.CurrentUICulture = CultureInfo.DefaultThreadCurrentUICulture = value;
                resourceLocalizer?.UpdateCulture(value);
                CultureChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void AddSupportedCultures(IEnumerable<CultureInfo> cultures)
        {
            foreach (var culture in cultures)
            {
                // Duplicates are skipped; CultureInfo equality compares culture names, so "en-US"
                // added twice is kept once.
                if (!supportedCultures.Contains(culture))
                    supportedCultures.Add(culture);
            }
        }
    }
}
