/*
 * A content page built from compiled XAML and shown with its navigation bar hidden.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LANNETRA.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PreferenciasPage : ContentPage
	{
		public PreferenciasPage ()
		{
			this.InitializeComponent ();
			// This only takes effect when the page is shown inside a NavigationPage.
			NavigationPage.SetHasNavigationBar (this, false);
		}
	}
}
