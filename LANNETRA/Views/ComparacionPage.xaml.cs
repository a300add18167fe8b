/*
 * Shows a four-tab comparison page (CONS, NORD, OVEST, STADIO), each tab with its own
 * pull-to-refresh control, under a header label that shows the selected tab's title. The titles
 * come from the ComparacionPage view model held by the MainViewModel singleton, so this page and
 * that view model share state. The constructor shows the CONS title, starts the access-based
 * choice of the first tab, hooks the refresh controls and listens for title changes. After that,
 * switching tabs keeps the header text and the white underline bars in step with the selection.
 */
#pragma warning disable CS0108 // novo membro oculta um membro existente herdado; palavra-chave new ausente
#pragma warning disable CS0114 // novo membro oculta um membro existente herdado; palavra-chave new ausente

using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LANNETRA.Helpers;
using LANNETRA.Common.Helpers;
using LANNETRA.ViewModels;
using Color = Xamarin.Forms.Color;
using Syncfusion.XForms.TabView;
using System.Threading.Tasks;

namespace LANNETRA.Views 
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComparacionPage : ContentPage
    {
        public ComparacionPage ()
		{
            InitializeComponent ();
            // Hides the navigation bar for this page only.
            NavigationPage.SetHasNavigationBar(this, false);

            // CONS is the header until the access checks below pick another tab.
            this.headerLabel.Text = MainViewModel.GetInstance().ComparacionPage.TituloCons;
            // The starting tab and title are chosen on the UI thread once the access checks
            // return; the constructor does not wait for them.
            this.SetFirstTab();

            //Configurando refreshnig
            pullToRefreshCONS.Refreshing += PullToRefresh_Refreshing;
            pullToRefreshNORD.Refreshing += PullToRefresh_Refreshing;
            pullToRefreshOVEST.Refreshing += PullToRefresh_Refreshing;
            pullToRefreshSTADIO.Refreshing += PullToRefresh_Refreshing;
            // A load that sets the titles later, or a refresh, updates the selected tab's title.
            MainViewModel.GetInstance().ComparacionPage.PropertyChanged += ComparacionPage_PropertyChanged;

        }

        /// <summary>
        /// Rewrites the header whenever a view model property whose name starts with "Titulo"
        /// changes. The title comes from the array below, indexed by the selected tab.
        /// </summary>
        private void ComparacionPage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.StartsWith("Titulo"))
            {
                var viewModel = (ComparacionPageViewModel)sender;
                // Tab indexes 0 to 3 are CONS, NORD, OVEST and STADIO.
                string[] titulos = { viewModel.TituloCons, viewModel.TituloNord, viewModel.TituloOvest, viewModel.TituloStadio };
                this.headerLabel.Text = titulos[this.tabComparacion.SelectedIndex];
            }
        }

        /// <summary>
        /// Wraps the task so that any failure in the access checks or tab setup is shown through
        /// MessageException. Without the catch, an exception in this async void method would not be
        /// caught here.
        /// </summary>
        private async void SetFirstTab()
        {
            try
            {
                await this.SetFirstTabAsync();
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
                // The four access checks run one after another. The result of the all-hotels check
                // decides whether the per-hotel results are used at all.
                bool accesoAll = await MainViewModel.GetInstance().DataService.AccesoPageAll((int)PosiblePage.ComparacionPage);
                bool accesoNord = await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.ComparacionPage, (int)PosibleHotel.Nord);
                bool accesoOvest = await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.ComparacionPage, (int)PosibleHotel.Ovest);
                bool accesoStadio = await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.ComparacionPage, (int)PosibleHotel.Stadio);
                // With full access, the tab selected at that point is kept. Otherwise the checks
                // run in the order Stadio, Ovest, Nord, and each later match overwrites the
                // earlier one, so Nord wins over Ovest and Ovest wins over Stadio. For example,
                // access to Ovest and Stadio only ends on index 2 with the Ovest title. With no
                // access at all, the current tab stays selected.
                if (!accesoAll)
                {
                    if (accesoStadio)
                    {
                        this.tabComparacion.SelectedIndex = 3;
                        this.headerLabel.Text = MainViewModel.GetInstance().ComparacionPage.TituloStadio;
                    }
                    if (accesoOvest)
                    {
                        this.tabComparacion.SelectedIndex = 2;
                        this.headerLabel.Text = MainViewModel.GetInstance().ComparacionPage.TituloOvest;
                    }
                    if (accesoNord)
                    {
                        this.tabComparacion.SelectedIndex = 1;
                        this.headerLabel.Text = MainViewModel.GetInstance().ComparacionPage.TituloNord;
                    }
                }
                // Exactly one bar is whitened. It is chosen by the title of the selected tab,
                // compared by exact upper-case string.
                if(this.tabComparacion.Items[this.tabComparacion.SelectedIndex].Title == "NORD")
                {
                    this.bxvNord.BackgroundColor = Color.White;
                }
                if (this.tabComparacion.Items[this.tabComparacion.SelectedIndex].Title == "OVEST")
                {
                    this.bxvOvest.BackgroundColor = Color.White;
                }
                if (this.tabComparacion.Items[this.tabComparacion.SelectedIndex].Title == "STADIO")
                {
                    this.bxvStadio.BackgroundColor = Color.White;
                }
                if (this.tabComparacion.Items[this.tabComparacion.SelectedIndex].Title == "CONS")
                {
                    this.bxvCons.BackgroundColor = Color.White;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// One handler serves all four refresh controls. After asking the view model to reload, it
        /// clears the spinner on every control, not just the one that was pulled.
        /// </summary>
        private void PullToRefresh_Refreshing(object sender, EventArgs args)
        {
            MainViewModel.GetInstance().ComparacionPage.ReloadDataComparacion();
            pullToRefreshCONS.IsRefreshing = false;
            pullToRefreshNORD.IsRefreshing = false;
            pullToRefreshOVEST.IsRefreshing = false;
            pullToRefreshSTADIO.IsRefreshing = false;
        }

        /// <summary>
        /// Every bar is made transparent first so that only the newly selected tab's bar ends up
        /// white. The tab is matched by its exact name. A name that matches none of the four leaves
        /// every bar transparent and the header unchanged.
        /// </summary>
        private void tabComparacion_SelectionChanged(object sender, Syncfusion.XForms.TabView.SelectionChangedEventArgs e)
        {
            this.bxvCons.BackgroundColor = Color.Transparent;
            this.bxvNord.BackgroundColor = Color.Transparent;
            this.bxvOvest.BackgroundColor = Color.Transparent;
            this.bxvStadio.BackgroundColor = Color.Transparent;

            
            if (e.Name == "CONS")
            {
                this.bxvCons.BackgroundColor = Color.White; 
                this.headerLabel.Text = MainViewModel.GetInstance().ComparacionPage.TituloCons;
            }
            
            else if (e.Name == "NORD")
            {
                this.bxvNord.BackgroundColor = Color.White;
                this.headerLabel.Text = MainViewModel.GetInstance().ComparacionPage.TituloNord;
            }

            else if (e.Name == "OVEST")
            {
                this.bxvOvest.BackgroundColor = Color.White;
                this.headerLabel.Text = MainViewModel.GetInstance().ComparacionPage.TituloOvest;
            }

            else if (e.Name == "STADIO")
            {
                this.bxvStadio.BackgroundColor = Color.White;
                this.headerLabel.Text = MainViewModel.GetInstance().ComparacionPage.TituloStadio;
            }
        }
    }
}
