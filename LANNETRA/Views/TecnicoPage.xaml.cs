/*
 * Code-behind for a page with no navigation bar, whose handlers all act on the shared
 * MainViewModel's TecnicoPage view model. The settings menu button hides the settings list.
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
    public partial class TecnicoPage : ContentPage
    {
        public TecnicoPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private void MenuAjustes_Clicked(object sender, EventArgs e)
        {
            MainViewModel.GetInstance().TecnicoPage.OcultarListAjustes();
        }

        private void Ajuste_Clicked(object sender, EventArgs e)
        {
            MainViewModel.GetInstance().TecnicoPage.OcultarListAjustes();
            MainViewModel.GetInstance().TecnicoPage.ReloadDataTecnico();
        }

        private void PullToRefresh_Refreshing(object sender, EventArgs args)
        {
            MainViewModel.GetInstance().TecnicoPage.CargaOcupacionCommand.Execute(null);
            // The page clears the spinner itself, as soon as Execute returns.
            pullToRefresh.IsRefreshing = false;
        }
    }
}
