/*
 * A Xamarin.Forms page whose content comes wholly from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarenix.Mobile.BTReader.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoPage : ContentPage
    {
        public InfoPage()
        {
            // Builds the content declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
