using System.Windows.Input;
using Brarenix.Mobile.BTReader.Views;
using Brarenix.Mobile.Core.Services;
using Xamarin.Forms;

namespace Brarenix.Mobile.BTReader.ViewModels
{
    public class AboutPageViewModel : BaseViewModel
    {
        public string ApplicationInfo => $"{AssemblyInfo.AssemblyTitle} V {AssemblyInfo.AssemblyVersion}";

        public string Copyrights => AssemblyInfo.AssemblyCopyright;

        /// <summary>
        /// Each tap pushes a new EULA page; its Agree or Disagree command pops it again.
        /// </summary>
        public ICommand EulaCommand { get; } = new Command(async () =>
            await DependencyService.Get<IDialogService>().PushAsync(new EULAPage()));
    }
}
