/*
 * Flyout menu page that works through the shared MainViewModel. It creates the HomePage view model
 * before building its content. Choosing a setting hides the settings list, closes the flyout and
 * reloads everything through CargaLANNETRAAllDataCommand. Preferencias closes the flyout, sets a
 * new PreferenciasPageViewModel and pushes PreferenciasPage.
 */
using System;
using LANNETRA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LANNETRA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPage : FlyoutPage
    {
        public MasterPage()
        {
            // HomePage binds Main.HomePage once when it is built, so its view model must exist
            // before InitializeComponent creates the page.
            MainViewModel.GetInstance().HomePage = new HomePageViewModel();
            InitializeComponent();
        }

        private void Ajuste_Clicked(object sender, EventArgs e)
        {
            MainViewModel.GetInstance().OcultarListAjustes();
            IsPresented = false;
            MainViewModel.GetInstance().CargaLANNETRAAllDataCommand.Execute(null);
        }

        private async void Preferencias_Clicked(object sender, EventArgs e)
        {
            IsPresented = false;
            MainViewModel.GetInstance().PreferenciasPage = new PreferenciasPageViewModel();
            // PushAsync needs Application.Current.MainPage to be a NavigationPage; on Android,
            // Xamarin.Forms throws otherwise.
            await Application.Current.MainPage.Navigation.PushAsync(new PreferenciasPage());
        }
    }
}
