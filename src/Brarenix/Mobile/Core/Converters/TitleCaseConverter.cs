/*
 * Shows a bound value as title-case text, one way only; null stays null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brarenix.Mobile.Core.Converters
{
    public class TitleCaseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Casing follows the binding's culture; TextInfo.ToTitleCase leaves all-capital words
            // such as "NFC" as they are.
            return value == null ? null : culture.TextInfo.ToTitleCase(value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
