/*
 * Code-behind for a Xamarin.Forms page whose content comes entirely from its build-time compiled
 * XAML.
 */
using Brarenix.Mobile.Core.UserControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarenix.Mobile.BTReader.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditDevicePage : ContentPage
	{
		public EditDevicePage()
		{
		    // Builds the XAML-declared controls, so named elements stay null until this call
		    // returns.
		    InitializeComponent();
		}
	}
}
