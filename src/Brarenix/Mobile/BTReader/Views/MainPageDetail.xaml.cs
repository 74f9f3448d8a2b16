/*
 * Xamarin.Forms page whose XAML is compiled at build time, with no behavior beyond loading that
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarenix.Mobile.BTReader.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPageDetail : ContentPage
    {
        public MainPageDetail()
        {
            // Creates the controls declared in the XAML, which do not exist before this call.
            InitializeComponent();
        }
    }
}
