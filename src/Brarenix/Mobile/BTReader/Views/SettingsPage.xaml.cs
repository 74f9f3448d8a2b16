/*
 * Builds the settings page from its XAML, removes the automation section from the settings table,
 * and gives the automation grid a new view model as its binding context.
 */
using Brarenix.Mobile.BTReader.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarenix.Mobile.BTReader.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            // Must run first, since it creates tblSettings, tblAutomationSection and
            // grdAutomation, which the following lines use.
            InitializeComponent();

            //-------- REMOVE AUTOMATION SETTINGS ---------
            tblSettings.Root.Remove(tblAutomationSection);
            grdAutomation.BindingContext = new AutomationViewModel();
        }
    }
}
