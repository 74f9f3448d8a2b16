using System;
using System.Globalization;
using System.Resources;

namespace Brarenix.Mobile.Core.L10N
{
    public class ResourceLocalizer
    {
        private readonly ResourceManager resourceManager;
        private CultureInfo culture;

        public ResourceLocalizer(ResourceManager resourceManager)
        {
            this.resourceManager = resourceManager;
        }

        public Action<CultureInfo> OnCultureUpdated { get; set; }

        public void UpdateCulture(CultureInfo culture)
        {
            this.culture = culture;
            OnCultureUpdated?.Invoke(culture);
        }

        /// <summary>
        /// The text of the key in the current culture; a key without a text shows as itself.
        /// </summary>
        public string GetText(string key)
        {
            return resourceManager.GetString(key, culture) ?? key;
        }
    }
}
