using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarenix.Mobile.BTReader.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : MasterDetailPage
    {
        public MainPage()
        {
            // The menu is the master; the main screen, in the main navigation, is the detail and
            // inherits this page's MainPageViewModel.
            InitializeComponent();
        }
    }
}
