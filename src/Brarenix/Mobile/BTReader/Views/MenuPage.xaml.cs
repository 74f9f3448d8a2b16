/*
 * Page code-behind whose constructor only builds the layout declared in its compiled XAML.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Brarenix.Mobile.BTReader.ViewModels;

namespace Brarenix.Mobile.BTReader.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MenuPage
	{
		public MenuPage()
		{
			// Must run first, because controls named in the XAML stay null until it returns.
			InitializeComponent ();
		}
	}
}
