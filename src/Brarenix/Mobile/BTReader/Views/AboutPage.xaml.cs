/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Brarenix.Mobile.BTReader.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarenix.Mobile.BTReader.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AboutPage : ContentPage
	{
		public AboutPage()
		{
			// Builds the XAML-declared content; without this call the page shows nothing.
			InitializeComponent();
		}
	}
}
