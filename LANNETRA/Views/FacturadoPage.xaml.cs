/*
 * Code-behind for a page with no navigation bar, whose handlers all act on the shared
 * MainViewModel's FacturadoPage view model. The settings menu button hides the settings list.
 * Choosing a setting hides the list and then reloads the data. Pull-to-refresh runs
 * CargaOcupacionCommand.
 */
using System;
using LANNETRA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LANNETRA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FacturadoPage : ContentPage
    {
        public FacturadoPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private void MenuAjustes_Clicked(object sender, EventArgs e)
        {
            MainViewModel.GetInstance().FacturadoPage.OcultarListAjustes();
        }

        private void Ajuste_Clicked(object sender, EventArgs e)
        {
            MainViewModel.GetInstance().FacturadoPage.OcultarListAjustes();
            MainViewModel.GetInstance().FacturadoPage.ReloadDataFacturado();
        }

        private void PullToRefresh_Refreshing(object sender, EventArgs args)
        {
            MainViewModel.GetInstance().FacturadoPage.CargaOcupacionCommand.Execute(null);
            // The page clears the spinner itself, as soon as Execute returns.
            pullToRefresh.IsRefreshing = false;
        }
    }
}
