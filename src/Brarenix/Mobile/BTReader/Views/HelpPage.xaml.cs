/*
 * Code-behind for a XAML-defined page whose markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace Brarenix.Mobile.BTReader.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HelpPage
	{
		public HelpPage()
		{
			// Builds the page from its XAML; named elements are unset before this.
			InitializeComponent();
		}
	}
}
