/*
 * Builds a tabbed page whose title and highlighted bar follow the selected tab, and whose data can
 * be reloaded by pull-to-refresh. The constructor and tabOnline_SelectionChanged both write the
 * same view model's Titulo from FechaSincronizacion and the per-tab sync values, and colour one of
 * four box views white. PullToRefresh_Refreshing reloads the view model's data and then stops all
 * four refresh spinners.
 */
using LANNETRA.ViewModels;
using Syncfusion.XForms.TabView;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace LANNETRA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnlinePage : ContentPage
    {
        public OnlinePage()
        {
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            // An unparseable FechaSincronizacion makes Convert.ToDateTime throw a FormatException
            // here, and a null one yields DateTime.MinValue.
            System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("es-CL");
            DateTime FechaMsg = Convert.ToDateTime(MainViewModel.GetInstance().OnlinePage.FechaSincronizacion, provider);

            // Only the first tab's title is checked, with an exact, case-sensitive match. If it
            // matches none of the four names, no bar is highlighted and Titulo keeps its previous
            // value. For a date of 5 March, "dd" gives "05", so the title reads "Online del 05 |
            // Ore" followed by the Nord value.
            if (tabOnline.Items[0].Title == "NORD")
            {
                bxvNord.BackgroundColor = Color.White;
                MainViewModel.GetInstance().OnlinePage.Titulo = "Online del " + FechaMsg.ToString("dd") + " | Ore" + MainViewModel.GetInstance().OnlinePage.FechaSincronizacionNord;
            }
            if (tabOnline.Items[0].Title == "OVEST")
            {
                bxvOvest.BackgroundColor = Color.White;
                MainViewModel.GetInstance().OnlinePage.Titulo = "Online del " + FechaMsg.ToString("dd") + " | Ore" + MainViewModel.GetInstance().OnlinePage.FechaSincronizacionOvest;
            }
            if (tabOnline.Items[0].Title == "STADIO")
            {
                bxvStadio.BackgroundColor = Color.White;
                MainViewModel.GetInstance().OnlinePage.Titulo = "Online del " + FechaMsg.ToString("dd") + " | Ore" + MainViewModel.GetInstance().OnlinePage.FechaSincronizacionStadio;
            }
            if (tabOnline.Items[0].Title == "CONS")
            {
                bxvCons.BackgroundColor = Color.White;
                // For CONS, the three sync values are joined directly, with no separator between
                // them.
                MainViewModel.GetInstance().OnlinePage.Titulo = "Online del " + FechaMsg.ToString("dd") + " | Ore" 
                    + MainViewModel.GetInstance().OnlinePage.FechaSincronizacionNord 
                    + MainViewModel.GetInstance().OnlinePage.FechaSincronizacionOvest
                    + MainViewModel.GetInstance().OnlinePage.FechaSincronizacionStadio;
            }

            // All four refresh views share one handler, so a pull on any of them reloads the same
            // view model data.
            RefreshTotale.Refreshing += PullToRefresh_Refreshing;
            RefreshNord.Refreshing += PullToRefresh_Refreshing;
            RefreshOvest.Refreshing += PullToRefresh_Refreshing;
            RefreshStadio.Refreshing += PullToRefresh_Refreshing;
        }

        /// <summary>
        /// The handler does not look at the sender, so it clears every refresh view's IsRefreshing
        /// flag once ReloadDataOnline returns, whichever view started the refresh.
        /// </summary>
        private void PullToRefresh_Refreshing(object sender, EventArgs args)
        {
            MainViewModel.GetInstance().OnlinePage.ReloadDataOnline();
            RefreshTotale.IsRefreshing = false;
            RefreshNord.IsRefreshing = false;
            RefreshOvest.IsRefreshing = false;
            RefreshStadio.IsRefreshing = false;
        }

        private void tabOnline_SelectionChanged(object sender, Syncfusion.XForms.TabView.SelectionChangedEventArgs e)
        {
            // Resetting all four bars first leaves at most one white bar after a tab change.
            bxvNord.BackgroundColor = Color.Transparent;
            bxvOvest.BackgroundColor = Color.Transparent;
            bxvStadio.BackgroundColor = Color.Transparent;
            bxvCons.BackgroundColor = Color.Transparent;
            System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("es-CL");
            DateTime FechaMsg = Convert.ToDateTime(MainViewModel.GetInstance().OnlinePage.FechaSincronizacion, provider);


            // The selected name is matched exactly against the four tab names, using the same
            // title format as the constructor. Any other name leaves every bar transparent and
            // Titulo unchanged.
            if (e.Name == "NORD")
            {
                bxvNord.BackgroundColor = Color.White;
                MainViewModel.GetInstance().OnlinePage.Titulo = "Online del "+ FechaMsg.ToString("dd")+" | Ore"+ MainViewModel.GetInstance().OnlinePage.FechaSincronizacionNord;
            }
            if (e.Name == "OVEST")
            {
                bxvOvest.BackgroundColor = Color.White;
                MainViewModel.GetInstance().OnlinePage.Titulo = "Online del " + FechaMsg.ToString("dd") + " | Ore" + MainViewModel.GetInstance().OnlinePage.FechaSincronizacionOvest;
            }
            if (e.Name == "STADIO")
            {
                bxvStadio.BackgroundColor = Color.White;
                MainViewModel.GetInstance().OnlinePage.Titulo = "Online del " + FechaMsg.ToString("dd") + " | Ore" + MainViewModel.GetInstance().OnlinePage.FechaSincronizacionStadio;
            }
            if (e.Name == "CONS")
            {
                bxvCons.BackgroundColor = Color.White;
                MainViewModel.GetInstance().OnlinePage.Titulo = "Online del " + FechaMsg.ToString("dd") + " | Ore"
                   + MainViewModel.GetInstance().OnlinePage.FechaSincronizacionNord
                   + MainViewModel.GetInstance().OnlinePage.FechaSincronizacionOvest
                   + MainViewModel.GetInstance().OnlinePage.FechaSincronizacionStadio;
            }
        }
    }
}
