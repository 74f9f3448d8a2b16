using Newtonsoft.Json;

namespace Brarenix.Mobile.BTReader.Helpers
{
    /// <summary>
    /// A reader once used, as kept in AppSettings.Devices.
    /// </summary>
    public class KnownDevice
    {
        public const char TagsDelimiter = ',';

        /// <summary>
        /// The form of Date: day/month/year, 24-hour time.
        /// </summary>
        public const string DateFormat = "dd/MM/yyyy HH:mm:ss";

        public KnownDevice(string name, string address, bool isHidden, string date, string tags)
        {
            Name = name;
            Address = address;
            IsHidden = isHidden;
            Date = date;
            Tags = tags;
        }

        public string Name { get; }

        public string Address { get; }

        public bool IsHidden { get; }

        public string Date { get; }

        /// <summary>
        /// Tags separated by TagsDelimiter, or null.
        /// </summary>
        public string Tags { get; }

        /// <summary>
        /// Empty when there are no tags, which hides the tags row.
        /// </summary>
        [JsonIgnore]
        public string DisplayTags => string.IsNullOrWhiteSpace(Tags) ? string.Empty : Tags;
    }
}
