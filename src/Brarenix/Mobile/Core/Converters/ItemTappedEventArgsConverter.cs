/*
 * Turns a list's tap event arguments into the tapped item, so a binding can pass the item rather
 * than the event; it converts one way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brarenix.Mobile.Core.Converters
{
    /// <summary>
    /// Hands the tapped item on to a command.
    /// </summary>
    public class ItemTappedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not ItemTappedEventArgs, null included, gives null instead of
            // throwing.
            return (value as ItemTappedEventArgs)?.Item;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
