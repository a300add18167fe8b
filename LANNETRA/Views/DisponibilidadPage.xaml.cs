/*
 * Code-behind for a three-tab availability page, one tab per hotel (Nord, Ovest, Stadio), each
 * with its own list, row template and pull-to-refresh control. The constructor wires templates and
 * refresh handlers, then starts an asynchronous access check that may move the tab view to a
 * permitted hotel. Loading and month queries go through the shared DisponibilidadPage view model
 * from MainViewModel.GetInstance(); the page only forwards events and clears its busy flag. The
 * header button colors and toggles the date picker to match the selected tab.
 */
using System;
using LANNETRA.Helpers;
using LANNETRA.Common.Helpers;
using LANNETRA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.TabView;
using System.Threading.Tasks;

namespace LANNETRA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisponibilidadPage : ContentPage
    {
        public DisponibilidadPage()
        {
            // InitializeComponent must run first, because it creates the named controls used
            // below.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Each hotel fills its own columns (DisponibilidadPageViewModel), so each tab gets its
            // own row layout.
            listNord.ItemTemplate = new DataTemplate(LoadDataTemplateNord);
            listOvest.ItemTemplate = new DataTemplate(LoadDataTemplateOvest);
            listStadio.ItemTemplate = new DataTemplate(new StadioRowTemplate().LoadDataTemplate);

            //Seleccionar el primer hotel que este permitido

            pullToRefreshNord.Refreshing += PullToRefresh_Refreshing;
            pullToRefreshOvest.Refreshing += PullToRefresh_Refreshing;
            pullToRefreshStadio.Refreshing += PullToRefresh_Refreshing;

            // The starting tab is chosen on the UI thread once the access checks return; the
            // constructor does not wait for them.
            SetFirstTab();

        }

        /// <summary>
        /// Nothing awaits this async void call, so any exception from SetFirstTabAsync, including
        /// the one it rethrows, is shown through MessageException here.
        /// </summary>
        private async void SetFirstTab()
        {
            try
            {
                await SetFirstTabAsync();
            }
            catch (Exception ex)
            {
                MessageException.Show(ex);
            }
        }

        private async Task SetFirstTabAsync()
        {
            try
            {
                // The four access queries run one after another, each awaited before the next
                // starts.
                var accesoAll = await MainViewModel.GetInstance().DataService.AccesoPageAll((int)PosiblePage.DisponibilidadPage); // 3 es la id de la page disponibilidad
                var accesoHotelNord = await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.DisponibilidadPage, (int)PosibleHotel.Nord);  // 1 es el hotel de nord
                var accesoHotelOvest = await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.DisponibilidadPage, (int)PosibleHotel.Ovest);  // 2 es el hotel de ovest
                var accesoHotelStadio = await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.DisponibilidadPage, (int)PosibleHotel.Stadio);  // 3 es el hotel de stadio

                // With access to the whole page, the tab view keeps its default selection.
                // Otherwise the checks run from Stadio to Nord, so the last granted one wins. For
                // example, if Ovest and Stadio are allowed, index 1 is selected; if only Stadio is
                // allowed, index 2; if no hotel is allowed, the selection is unchanged.
                if (accesoAll == false)
                {
                    if (accesoHotelStadio) tabDisponibilidad.SelectedIndex = 2;
                    if (accesoHotelOvest)  tabDisponibilidad.SelectedIndex = 1;
                    if (accesoHotelNord)   tabDisponibilidad.SelectedIndex = 0;
                }
            }
            catch (Exception e) { throw e; }
        }

        #region Botones de la cabecera

        private void Button_Clicked(object sender, EventArgs e)
        {
            // Gives the picker header and its Cancel and OK buttons the resource color of the
            // selected hotel tab; an index outside 0 to 2 keeps the previous colors.
            if (tabDisponibilidad.SelectedIndex == 0)
            {
                date.HeaderBackgroundColor = (Color)Application.Current.Resources["ColorNord"];
                date.CancelButtonBackgroundColor = (Color)Application.Current.Resources["ColorNord"];
                date.OKButtonBackgroundColor = (Color)Application.Current.Resources["ColorNord"];
            }

            if (tabDisponibilidad.SelectedIndex == 1)
            {
                date.HeaderBackgroundColor = (Color)Application.Current.Resources["ColorOvest"];
                date.CancelButtonBackgroundColor = (Color)Application.Current.Resources["ColorOvest"];
                date.OKButtonBackgroundColor = (Color)Application.Current.Resources["ColorOvest"];
            }

            if (tabDisponibilidad.SelectedIndex == 2)
            {
                date.HeaderBackgroundColor = (Color)Application.Current.Resources["ColorStadio"];
                date.CancelButtonBackgroundColor = (Color)Application.Current.Resources["ColorStadio"];
                date.OKButtonBackgroundColor = (Color)Application.Current.Resources["ColorStadio"];
            }

            // Toggling lets the same button both open and close the picker.
            date.IsOpen = !date.IsOpen;
        }

        #endregion

        /// <summary>
        /// All three pull-to-refresh controls share this handler, so after the reload it clears
        /// every spinner, not only the one that fired. The spinners are cleared as soon as
        /// ReloadDataDisponibilidad returns.
        /// </summary>
        private void PullToRefresh_Refreshing(object sender, EventArgs args)
        {
            MainViewModel.GetInstance().DisponibilidadPage.ReloadDataDisponibilidad();

            pullToRefreshNord.IsRefreshing = false;
            pullToRefreshOvest.IsRefreshing = false;
            pullToRefreshStadio.IsRefreshing = false;
        }

        #region tab view
        
        private void TabDisponibilidad_SelectionChanged(object sender, Syncfusion.XForms.TabView.SelectionChangedEventArgs e)
        {
            // Clearing all three first leaves only one white bar, under the newly selected tab; an
            // index outside 0 to 2 leaves none highlighted.
            bxvNord.BackgroundColor   = Color.Transparent;
            bxvOvest.BackgroundColor  = Color.Transparent;
            bxvStadio.BackgroundColor = Color.Transparent;

            if(e.Index == 0) bxvNord.BackgroundColor = Color.White;
            if(e.Index == 1) bxvOvest.BackgroundColor = Color.White;
            if(e.Index == 2) bxvStadio.BackgroundColor = Color.White;
        }

        #endregion
        
        #region Calendario
        //Aceptar la fecha seleccionada
        private async void Date_OkButtonClicked(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            try
            {
                MainViewModel.GetInstance().DisponibilidadPage.ConsulaMesSeleccionado();
            }
            catch (Exception ex)
            {
                // On failure, the view model's busy flag is cleared only after a one-second pause,
                // and then the error is shown.
                await Task.Delay(1000);
                MainViewModel.GetInstance().DisponibilidadPage.IsRunning = false;
                MessageException.Show(ex);
            }
        }

        private async void Date_CancelButtonClicked(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            // Cancelling runs no query; it clears IsRunning after the same one-second pause used
            // on the error path.
            await Task.Delay(1000);
            MainViewModel.GetInstance().DisponibilidadPage.IsRunning = false;
        }

        #endregion
    }
}
