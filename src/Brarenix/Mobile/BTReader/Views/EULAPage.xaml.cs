/*
 * Code-behind for a Xamarin.Forms page whose layout is declared in XAML and compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarenix.Mobile.BTReader.ViewModels;

namespace Brarenix.Mobile.BTReader.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EULAPage : ContentPage
    {
        public EULAPage()
        {
            // Builds the XAML-declared controls, so they are usable only after this call.
            InitializeComponent();
        }
    }
}
