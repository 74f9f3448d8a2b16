using System.Threading.Tasks;
using Brarenix.Mobile.Core.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(DialogService))]

namespace Brarenix.Mobile.Core.Services
{
    /// <summary>
    /// Navigates on the app's main navigation page: the detail of a master-detail main page, else
    /// the main page itself.
    /// </summary>
    public class DialogService : IDialogService
    {
        private static INavigation Navigation
        {
            get
            {
                var mainPage = Application.Current.MainPage;
                return ((mainPage as MasterDetailPage)?.Detail ?? mainPage).Navigation;
            }
        }

        public Task PushAsync(Page page)
        {
            return Navigation.PushAsync(page);
        }

        public Task PopAsync()
        {
            return Navigation.PopAsync();
        }
    }
}
