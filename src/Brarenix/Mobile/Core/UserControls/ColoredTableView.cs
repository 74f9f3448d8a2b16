/*
 * Adds bindable text color and alignment to a TableView, so both can be set from XAML, styles or
 * bindings.
 */
using Xamarin.Forms;

namespace Brarenix.Mobile.Core.UserControls
{
    /// <summary>
    /// A TableView whose cells' text color and alignment the platform renderer applies.
    /// </summary>
    public class ColoredTableView : TableView
    {
        /// <summary>
        /// The default value Color.Default means that no color has been chosen.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ColoredTableView), Color.Default);

        public static readonly BindableProperty TextAlignmentProperty =
            BindableProperty.Create(nameof(TextAlignment), typeof(TextAlignment), typeof(ColoredTableView), TextAlignment.Start);

        /// <summary>
        /// These wrappers only call GetValue and SetValue, because XAML and bindings set the
        /// BindableProperty directly and skip the setter.
        /// </summary>
        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public TextAlignment TextAlignment
        {
            get => (TextAlignment)GetValue(TextAlignmentProperty);
            set => SetValue(TextAlignmentProperty, value);
        }
    }
}
