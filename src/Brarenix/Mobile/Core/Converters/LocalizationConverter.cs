using System;
using System.Globalization;
using Brarenix.Mobile.Core.Localization;
using Xamarin.Forms;

namespace Brarenix.Mobile.Core.Converters
{
    /// <summary>
    /// Shows a resource key as its text in the current culture.
    /// </summary>
    public class LocalizationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? null : LocalizedStrings.Instance[value.ToString()];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
