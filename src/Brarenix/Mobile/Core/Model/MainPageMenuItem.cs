using System;

namespace Brarenix.Mobile.Core.Model
{
    public class MainPageMenuItem
    {
        /// <summary>
        /// A resource key, shown through the LocalizationConverter.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The page that the item opens.
        /// </summary>
        public Type TargetType { get; set; }
    }
}
