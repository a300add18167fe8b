/*
 * Builds the online occupancy page from the local data store: it reads per-hotel and aggregate
 * figures, filters them by page and hotel access, and turns them into bindable row collections,
 * short time labels and a title. The constructor wires the commands, loads the theme colors and
 * starts a first load through ConsultaOnline without waiting for it. CargaOnlineCommand and
 * ReloadDataOnline go through SincronizarOnlineAsync. That method awaits
 * UpdateOffLineDB.GetDataOnline, then ConsultaOnlineAsync, then stores a read timestamp and calls
 * the home page's SetStyleNewsOnline. ConsultaOnlineAsync replaces all six collections on each run
 * and fills them through the AddData helpers, which turn a missing hotel record into rows of
 * nulls. IsRunning is set while a load runs and cleared after a fixed delay, on failure as well.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using LANNETRA.Services;
using LANNETRA.Views;
using static LANNETRA.ViewModels.OnlineViewModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using LANNETRA.Common.Models;
using System.Linq;
using LANNETRA.Common.Models.Local;
using LANNETRA.Helpers;
using LANNETRA.Common.Helpers;

namespace LANNETRA.ViewModels
{
    /// <summary>
    /// Every figure shown comes from MainViewModel.GetInstance().DataService. Between loads the
    /// view model keeps only the last built collections, labels, title and colors.
    /// </summary>
    public class OnlinePageViewModel : BaseViewModel
    {
        #region Attributes
        private ApiServices apiService;
        /// <summary>
        /// Holds the Valor string of the FechaSincOnlineHotel parameter exactly as stored, with no
        /// parsing or formatting.
        /// </summary>
        private string fechaSincronizacion;
        /// <summary>
        /// Holds a time suffix such as " - N: 09:15". It is assigned only when the Nord record
        /// exists, so if the record is missing the text from the previous load stays.
        /// </summary>
        private string fechaSincronizacionNord;
        private string fechaSincronizacionOvest;
        private string fechaSincronizacionStadio;
        /// <summary>
        /// Flipped by both MostrarAjustes and OcultarListAjustes. Nothing in this class sets it to
        /// a fixed value.
        /// </summary>
        private bool isVisible;
        /// <summary>
        /// Busy flag for the loading indicator. Each load sets it true at the start and false after
        /// a fixed delay, whether the load succeeds or fails.
        /// </summary>
        private bool isRunning;
        /// <summary>
        /// Built in ConsultaOnlineAsync from the synchronization day and the per-hotel record
        /// times. It is left unchanged when the FechaSincOnlineHotel parameter is missing.
        /// </summary>
        private string titulo;
        /// <summary>
        /// Each hotel has a seven-row table, one row per room category. The rows go in the same
        /// order for all three hotels.
        /// </summary>
        private ObservableCollection<OnlineTables> nord;
        private ObservableCollection<OnlineTables> ovest;
        private ObservableCollection<OnlineTables> stadio;
        /// <summary>
        /// Each of these four colors comes from the application resource dictionary through
        /// CambiarColores.
        /// </summary>
        private Color colorTabNord;
        private Color colorTabOvest;
        private Color colorTabStadio;
        private Color colorTabCons;
        /// <summary>
        /// Summary tables. TotalMotel fills only the Nord column. TotalHotel has eight rows and
        /// TotalAlbergo two, each with three hotel columns.
        /// </summary>
        private ObservableCollection<OnlineTotale> totalMotel;
        private ObservableCollection<OnlineTotale> totalHotel;
        private ObservableCollection<OnlineTotale> totalAlbergo;
        #endregion

        #region Properties
        /// <summary>
        /// ConsultaOnlineAsync assigns a new collection here on every run, so the old instance is
        /// replaced, not cleared. Rows therefore never pile up across refreshes.
        /// </summary>
        public ObservableCollection<OnlineTables> Nord
        {
            get { return this.nord; }
            set { this.SetValue(ref this.nord, value); }
        }

        public ObservableCollection<OnlineTables> Ovest
        {
            get { return this.ovest; }
            set { this.SetValue(ref this.ovest, value); }
        }

        public ObservableCollection<OnlineTables> Stadio
        {
            get { return this.stadio; }
            set { this.SetValue(ref this.stadio, value); }
        }

        /// <summary>
        /// Only DataNord is set on these rows. DataOvest and DataStadio keep their default values.
        /// </summary>
        public ObservableCollection<OnlineTotale> TotalMotel
        {
            get { return this.totalMotel; }
            set { this.SetValue(ref this.totalMotel, value); }
        }

        public ObservableCollection<OnlineTotale> TotalHotel
        {
            get { return this.totalHotel; }
            set { this.SetValue(ref this.totalHotel, value); }
        }

        /// <summary>
        /// Mixes two sources. The Nord column comes from the aggregate total record, while the
        /// Ovest and Stadio columns reuse the per-hotel values also shown in TotalHotel.
        /// </summary>
        public ObservableCollection<OnlineTotale> TotalAlbergo
        {
            get { return this.totalAlbergo; }
            set { this.SetValue(ref this.totalAlbergo, value); }
        }

        public string FechaSincronizacion
        {
            get { return this.fechaSincronizacion; }
            set { this.SetValue(ref this.fechaSincronizacion, value); }
        }

        /// <summary>
        /// For example " - N: 09:15", formatted as HH:mm from the Nord record's Data.
        /// </summary>
        public string FechaSincronizacionNord
        {
            get { return this.fechaSincronizacionNord; }
            set { this.SetValue(ref this.fechaSincronizacionNord, value); }
        }

        public string FechaSincronizacionOvest
        {
            get { return this.fechaSincronizacionOvest; }
            set { this.SetValue(ref this.fechaSincronizacionOvest, value); }
        }

        public string FechaSincronizacionStadio
        {
            get { return this.fechaSincronizacionStadio; }
            set { this.SetValue(ref this.fechaSincronizacionStadio, value); }
        }

        public bool IsRunning
        {
            get { return this.isRunning; }
            set { this.SetValue(ref this.isRunning, value); }
        }

        public bool IsVisible
        {
            get { return this.isVisible; }
            set { this.SetValue(ref this.isVisible, value); }
        }

        /// <summary>
        /// With records for Nord at 09:15 and Stadio at 09:18 and none for Ovest, the result is
        /// "Online del dd | Ore - N: 09:15 - S: 09:18". If Nord is missing the "Ore" text is
        /// dropped too, because it is appended only together with the Nord time.
        /// </summary>
        public string Titulo
        {
            get { return this.titulo; }
            set { this.SetValue(ref this.titulo, value); }
        }

        /// <summary>
        /// Holds the collection object that MainViewModel.GetInstance().Ajustes returned when this
        /// view model was built. It is not refreshed afterwards.
        /// </summary>
        public ObservableCollection<MiLista> Ajustes { get; set; }

        public Color ColorTabNord
        {
            get { return this.colorTabNord; }
            set { this.SetValue(ref this.colorTabNord, value); }
        }

        public Color ColorTabOvest
        {
            get { return this.colorTabOvest; }
            set { this.SetValue(ref this.colorTabOvest, value); }
        }

        public Color ColorTabStadio
        {
            get { return this.colorTabStadio; }
            set { this.SetValue(ref this.colorTabStadio, value); }
        }

        public Color ColorTabCons
        {
            get { return this.colorTabCons; }
            set { this.SetValue(ref this.colorTabCons, value); }
        }
        #endregion

        #region Constructores
        /// <summary>
        /// The constructor returns before any data is loaded. ConsultaOnline is async void and is
        /// not awaited, so the six collections stay null until ConsultaOnlineAsync reaches its
        /// assignments after the first awaited query.
        /// </summary>
        public OnlinePageViewModel()
        {
            apiService = new ApiServices();

            #region Commands
            // MostrarAjustes takes an object parameter, so this uses the Command overload that
            // passes the command parameter through. The other two use the parameterless one.
            BackCommand = new Command(NavegarAtras);
            CargaOnlineCommand = new Command(Sincronizar);
            MostrarAjustesCommand = new Command(MostrarAjustes);
            #endregion

            // The colors are read before the load starts, so the tab colors are in place while the
            // data is still on its way.
            Ajustes = MainViewModel.GetInstance().Ajustes;
            CambiarColores();
            ConsultaOnline();
        }
        #endregion

        #region Commands

        public Command BackCommand { get; set; }

        public Command CargaOnlineCommand { get; set; }

        public Command MostrarAjustesCommand { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Public entry for a full reload. Being async void, it catches here anything that escapes
        /// SincronizarOnlineAsync instead of letting it reach the synchronization context.
        /// </summary>
        public async void ReloadDataOnline()
        {
            try
            {
                await SincronizarOnlineAsync();
            }
            catch (Exception ex)
            {
                MessageException.Show(ex);
            }
        }

        /// <summary>
        /// Delegates back navigation to MainViewModel. Since this is async void, the command
        /// returns before the navigation completes.
        /// </summary>
        private async void NavegarAtras()
        {
            await MainViewModel.GetInstance().VolverAtras();
        }

        /// <summary>
        /// Flips IsVisible rather than setting it. Repeated taps alternate between showing and
        /// hiding the settings list.
        /// </summary>
        private void MostrarAjustes(object obj)
        {
            IsVisible = !this.IsVisible;
        }

        /// <summary>
        /// Flips IsVisible exactly as MostrarAjustes does. Whether it hides or shows the list
        /// depends on the state at the moment of the call.
        /// </summary>
        public void OcultarListAjustes()
        {
            IsVisible = !this.IsVisible;
        }

        /// <summary>
        /// An async void wrapper, so CargaOnlineCommand can take it as a plain action. Errors are
        /// handled inside SincronizarOnlineAsync.
        /// </summary>
        public async void Sincronizar()
        {
            await SincronizarOnlineAsync();
        }

        /// <summary>
        /// Runs a full refresh: remote fetch, rebuild of the page from the local store, then the
        /// read timestamp and the home page style update. The steps are awaited one after another
        /// in that order.
        /// </summary>
        private async Task SincronizarOnlineAsync()
        {
            try
            {
                this.IsRunning = true;

                // Awaited first because ConsultaOnlineAsync reads only through DataService's local
                // queries. Rebuilding the page before this returns would show the previous
                // figures.
                await UpdateOffLineDB.GetDataOnline();
                // ConsultaOnlineAsync catches and reports its own exceptions, so a failure while
                // rebuilding the page does not stop the timestamp steps below.
                await ConsultaOnlineAsync();

                #region Fecha Sincronizacion
                // Saves the current local time under the key FechaLecturaOnline, formatted by
                // ConvertTo.GetDateString. The home page style call runs only after this write
                // completes.
                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaLecturaOnline", LANNETRA.Common.Helpers.ConvertTo.GetDateString(DateTime.Now));
                await MainViewModel.GetInstance().HomePage.SetStyleNewsOnline();
                #endregion
                // Keeps the busy indicator visible for one more second before clearing it.
                await Task.Delay(1000);
                this.IsRunning = false;
            }
            catch (Exception ex)
            {
                // On failure the flag is still cleared after the same one-second delay, and only
                // then is the exception shown.
                await Task.Delay(1000);
                this.IsRunning = false;
                LANNETRA.Helpers.MessageException.Show(ex);
            }
        }

        /// <summary>
        /// An async void wrapper so the constructor can start the load without awaiting it.
        /// </summary>
        private async void ConsultaOnline()
        {
            await ConsultaOnlineAsync();
        }

        /// <summary>
        /// Rebuilds every table and label from local data. It reads the hotel records and checks
        /// access, replaces and fills the collections, sets the per-hotel time suffixes and the
        /// title, then raises change notifications. Any exception is shown to the user, and
        /// whatever was built before the failure stays bound.
        /// </summary>
        private async Task ConsultaOnlineAsync()
        {
            try
            {
                this.IsRunning = true;
                // Holds one record per hotel, told apart by NomeHotel. Each lookup below takes the
                // first match, so duplicate names resolve to the first record returned.
                var data = await MainViewModel.GetInstance().DataService.GetAllOnlineHotelLocal();
                // These three stay null when the access check denies the hotel or no record
                // matches. Every later step treats null as "no data" rather than failing.
                OnlineHotelLocalModel dataNord = null;
                OnlineHotelLocalModel dataOvest = null;
                OnlineHotelLocalModel dataStadio = null;
                OnlineHotelTotalLocalModel dataTotaleNord = null;

                // Full page access loads all three hotels and the Nord aggregate. Otherwise each
                // hotel is loaded only if its own access check passes.
                if (!await MainViewModel.GetInstance().DataService.AccesoPageAll((int)PosiblePage.OnlinePage))
                {
                    // The aggregate total record is fetched only inside the Nord check. Without
                    // Nord access, TotalMotel and the Nord column of TotalAlbergo stay empty.
                    if (await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.OnlinePage, (int)PosibleHotel.Nord))
                    {
                        dataNord = data.Where(w => w.NomeHotel == "Nord").FirstOrDefault();
                        var resultTotaleNord = await MainViewModel.GetInstance().DataService.GetAllOnlineHotelTotalLocal();
                        // This lookup trims NomeHotel before comparing. The per-hotel lookups
                        // compare the name exactly as stored.
                        dataTotaleNord = resultTotaleNord.Where(w => w.NomeHotel.Trim() == "Nord").FirstOrDefault();
                    }
                    if (await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.OnlinePage, (int)PosibleHotel.Ovest))
                    {
                        dataOvest = data.Where(w => w.NomeHotel == "Ovest").FirstOrDefault();
                    }
                    if (await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.OnlinePage, (int)PosibleHotel.Stadio))
                    {
                        // Matches the Stadio record by the name text "Stadi", in both branches.
                        dataStadio = data.Where(w => w.NomeHotel == "Stadi").FirstOrDefault();
                    }
                }
                else
                {
                    // Same lookups as the restricted branch, with no per-hotel checks.
                    var resultTotaleNord = await MainViewModel.GetInstance().DataService.GetAllOnlineHotelTotalLocal();
                    dataTotaleNord = resultTotaleNord.Where(w => w.NomeHotel.Trim() == "Nord").FirstOrDefault();
                    dataNord = data.Where(w => w.NomeHotel == "Nord").FirstOrDefault();
                    dataOvest = data.Where(w => w.NomeHotel == "Ovest").FirstOrDefault();
                    dataStadio = data.Where(w => w.NomeHotel == "Stadi").FirstOrDefault();
                }

                #region Lista
                // New instances on every run. The AddData helpers below rely on these being
                // non-null before they call Add.
                this.Nord = new ObservableCollection<OnlineTables>();
                this.Ovest = new ObservableCollection<OnlineTables>();
                this.Stadio = new ObservableCollection<OnlineTables>();


                this.TotalMotel = new ObservableCollection<OnlineTotale>();
                this.TotalHotel = new ObservableCollection<OnlineTotale>();
                this.TotalAlbergo = new ObservableCollection<OnlineTotale>();

                #region TOTALES
                // Runs after the six assignments above. Both totals helpers add to TotalMotel,
                // TotalHotel and TotalAlbergo and would fail on null collections.
                AddDataTotaleNord(dataTotaleNord);
                AddDataTotaleHotel(dataNord, dataOvest, dataStadio, dataTotaleNord);
                #endregion

                #region PRENOTAZIONI
                #region NORD
                // Rows are added even when dataNord is null, so the table always has its seven
                // rows, holding null values in that case.
                AddDataNord(dataNord);
                if (dataNord != null)
                {
                    // Formats only hours and minutes. A record from another day shows the same
                    // kind of label.
                    this.FechaSincronizacionNord = " - N: " + dataNord.Data.ToString("HH:mm");
                }
                #endregion
                #region OVEST
                AddDataOvest(dataOvest);
                if (dataOvest != null)
                {
                    this.FechaSincronizacionOvest = " - O: " + dataOvest.Data.ToString("HH:mm");
                }
                #endregion
                #region STADIO
                AddDataStadio(dataStadio);
                if (dataStadio != null)
                {
                    this.FechaSincronizacionStadio = " - S: " + dataStadio.Data.ToString("HH:mm");
                }
                #endregion
                #endregion

                // The title is rebuilt only when this parameter exists. Otherwise Titulo and
                // FechaSincronizacion keep their previous values.
                var resultOnline = await MainViewModel.GetInstance().DataService.GetParametrosLocal("FechaSincOnlineHotel");
                if (resultOnline != null)
                {
                    this.FechaSincronizacion = resultOnline.Valor;
                    
                    // The stored value is parsed under the es-CL culture, whose default short date
                    // puts the day before the month. A value that does not parse throws a
                    // FormatException here, which goes to the catch below after the tables are
                    // already filled.
                    var dtFormat = new System.Globalization.CultureInfo("es-CL");
                    DateTime date = Convert.ToDateTime(resultOnline.Valor, dtFormat);

                    // Starts from a fresh string each run, so suffixes from earlier loads do not
                    // accumulate. Only the two-digit day of the synchronization date is shown.
                    this.Titulo = "Online del " + date.ToString("dd") + " | ";

                    if (dataNord != null)
                    {
                        if (dataNord.Data != null)
                        {
                            // Only this suffix carries the "Ore" prefix. The Ovest and Stadio
                            // suffixes start with " - ", which gives a result such as "Ore - N:
                            // 09:15 - O: 09:20".
                            this.Titulo = this.Titulo + "Ore - N: " + dataNord.Data.ToString("HH:mm");
                        }
                    }

                    if (dataOvest != null)
                    {
                        if (dataOvest.Data != null)
                        {
                            this.Titulo = this.Titulo + " - O: " + dataOvest.Data.ToString("HH:mm");
                        }
                    }

                    if (dataStadio != null)
                    {
                        if (dataStadio.Data != null)
                        {
                            this.Titulo = this.Titulo + " - S: " + dataStadio.Data.ToString("HH:mm");
                        }
                    }
                }
                #endregion

                // Raises PropertyChanged for all six collection properties once every row is in
                // place, so bindings read the completed lists.
                OnPropertyChanged("TotalMotel");
                OnPropertyChanged("TotalHotel");
                OnPropertyChanged("TotalAlbergo");
                OnPropertyChanged("Nord");
                OnPropertyChanged("Ovest");
                OnPropertyChanged("Stadio");

                // Keeps the busy indicator up for two seconds after loading finishes.
                await Task.Delay(2000);
                this.IsRunning = false;
            }
            catch (Exception ex)
            {
                // Clears the busy flag after one second before showing the error, so the indicator
                // does not stay on after a failure.
                await Task.Delay(1000);
                this.IsRunning = false;
                LANNETRA.Helpers.MessageException.Show(ex);
            }
        }

        /// <summary>
        /// Fills TotalHotel with eight rows and TotalAlbergo with two, in display order. Each cell
        /// is null when the hotel record is null or the field has no value. Counts use the n0
        /// format, so 1234 shows as "1,234" under an English culture. Any exception propagates to
        /// ConsultaOnlineAsync's handler.
        /// </summary>
        private void AddDataTotaleHotel(OnlineHotelLocalModel dataNord, OnlineHotelLocalModel dataOvest, OnlineHotelLocalModel dataStadio, OnlineHotelTotalLocalModel dataTotaleNord)
        {
            try
            {
                #region Totali Hotel
                #region Cam.Fermata.
                // The n0 format gives whole numbers with the current culture's group separator and
                // no decimals. It is applied only after the HasValue check done through != null.
                this.TotalHotel.Add(new OnlineTotale
                {
                    Descripcion = "In Fermata",
                    DataNord = dataNord != null && dataNord.CamFerm_HO != null ? dataNord.CamFerm_HO.Value.ToString("n0") : null,
                    DataOvest = dataOvest != null && dataOvest.CamFerm_HO != null ? dataOvest.CamFerm_HO.Value.ToString("n0") : null,
                    DataStadio = dataStadio != null && dataStadio.CamFerm_HO != null ? dataStadio.CamFerm_HO.Value.ToString("n0") : null,
                });
                #endregion

                #region Cam.Prenotate
                this.TotalHotel.Add(new OnlineTotale
                {
                    Descripcion = "Prenotate",
                    DataNord = dataNord != null && dataNord.CamPren_HO != null ? dataNord.CamPren_HO.Value.ToString("n0") : null,
                    DataOvest = dataOvest != null && dataOvest.CamPren_HO != null ? dataOvest.CamPren_HO.Value.ToString("n0") : null,
                    DataStadio = dataStadio != null && dataStadio.CamPren_HO != null ? dataStadio.CamPren_HO.Value.ToString("n0") : null,
                });
                #endregion

                #region Cam.Arrivate
                this.TotalHotel.Add(new OnlineTotale
                {
                    Descripcion = "Arrivate",
                    DataNord = dataNord != null && dataNord.CamArr_HO != null ? dataNord.CamArr_HO.Value.ToString("n0") : null,
                    DataOvest = dataOvest != null && dataOvest.CamArr_HO != null ? dataOvest.CamArr_HO.Value.ToString("n0") : null,
                    DataStadio = dataStadio != null && dataStadio.CamArr_HO != null ? dataStadio.CamArr_HO.Value.ToString("n0") : null,
                });
                #endregion

                #region Cam.Rimanenti
                this.TotalHotel.Add(new OnlineTotale
                {
                    Descripcion = "Rimanenti",
                    DataNord = dataNord != null && dataNord.CamRim_HO != null ? dataNord.CamRim_HO.Value.ToString("n0") : null,
                    DataOvest = dataOvest != null && dataOvest.CamRim_HO != null ? dataOvest.CamRim_HO.Value.ToString("n0") : null,
                    DataStadio = dataStadio != null && dataStadio.CamRim_HO != null ? dataStadio.CamRim_HO.Value.ToString("n0") : null,
                });
                #endregion

                #region WalkIn
                this.TotalHotel.Add(new OnlineTotale
                {
                    Descripcion = "WalkIn",
                    DataNord = dataNord != null && dataNord.CamWalk_HO != null ? dataNord.CamWalk_HO.Value.ToString("n0") : null,
                    DataOvest = dataOvest != null && dataOvest.CamWalk_HO != null ? dataOvest.CamWalk_HO.Value.ToString("n0") : null,
                    DataStadio = dataStadio != null && dataStadio.CamWalk_HO != null ? dataStadio.CamWalk_HO.Value.ToString("n0") : null,
                });
                #endregion

                #region Cam.Occup.
                this.TotalHotel.Add(new OnlineTotale
                {
                    Descripcion = "Cam. Occupate",
                    DataNord = dataNord != null && dataNord.CamOcc_HO != null ? dataNord.CamOcc_HO.Value.ToString("n0") : null,
                    DataOvest = dataOvest != null && dataOvest.CamOcc_HO != null ? dataOvest.CamOcc_HO.Value.ToString("n0") : null,
                    DataStadio = dataStadio != null && dataStadio.CamOcc_HO != null ? dataStadio.CamOcc_HO.Value.ToString("n0") : null,
                });
                #endregion

                #region Tot.Cam.Gg
                this.TotalHotel.Add(new OnlineTotale
                {
                    Descripcion = "Tot. Cam. Giorno",
                    DataNord = dataNord != null && dataNord.CamTot_HO != null ? dataNord.CamTot_HO.Value.ToString("n0") : null,
                    DataOvest = dataOvest != null && dataOvest.CamTot_HO != null ? dataOvest.CamTot_HO.Value.ToString("n0") : null,
                    DataStadio = dataStadio != null && dataStadio.CamTot_HO != null ? dataStadio.CamTot_HO.Value.ToString("n0") : null,
                });
                #endregion

                #region OccPerc.	
                // P1 multiplies by 100 and keeps one decimal, so a stored 0.857 shows as about
                // "85.7%" with the current culture's symbols.
                this.TotalHotel.Add(new OnlineTotale
                {
                    Descripcion = "% Occupazione",
                    DataNord = dataNord != null && dataNord.OccPerc_HO != null ? dataNord.OccPerc_HO.Value.ToString("P1") : null,
                    DataOvest = dataOvest != null && dataOvest.OccPerc_HO != null ? dataOvest.OccPerc_HO.Value.ToString("P1") : null,
                    DataStadio = dataStadio != null && dataStadio.OccPerc_HO != null ? dataStadio.OccPerc_HO.Value.ToString("P1") : null,
                });
                #endregion
                #endregion

                #region Totali Albergo
                #region Tot.Cam.Gg
                // Only the Nord column reads the aggregate CamTot_AL. Ovest and Stadio repeat
                // their per-hotel CamTot_HO, so those two cells match the "Tot. Cam. Giorno" row
                // of TotalHotel.
                this.TotalAlbergo.Add(new OnlineTotale
                {
                    Descripcion = "Tot. Cam. Giorno",
                    DataNord = dataTotaleNord != null && dataTotaleNord.CamTot_AL != null ? dataTotaleNord.CamTot_AL.Value.ToString("n0") : null,
                    DataOvest = dataOvest != null && dataOvest.CamTot_HO != null ? dataOvest.CamTot_HO.Value.ToString("n0") : null,
                    DataStadio = dataStadio != null && dataStadio.CamTot_HO != null ? dataStadio.CamTot_HO.Value.ToString("n0") : null,
                });
                #endregion

                #region % Occupazione	
                // Same pattern as the row above. The Nord column uses OccPerc_AL from the
                // aggregate record, the others reuse OccPerc_HO.
                this.TotalAlbergo.Add(new OnlineTotale
                {
                    Descripcion = "% Occupazione",
                    DataNord = dataTotaleNord != null && dataTotaleNord.OccPerc_AL != null ? dataTotaleNord.OccPerc_AL.Value.ToString("P1") : null,
                    DataOvest = dataOvest != null && dataOvest.OccPerc_HO != null ? dataOvest.OccPerc_HO.Value.ToString("P1") : null,
                    DataStadio = dataStadio != null && dataStadio.OccPerc_HO != null ? dataStadio.OccPerc_HO.Value.ToString("P1") : null,
                });
                #endregion
                #endregion
            }
            catch (Exception ex)
            {
                // Passes the exception on to ConsultaOnlineAsync, whose catch shows it and clears
                // IsRunning.
                throw ex;
            }
        }

        /// <summary>
        /// Adds four rows to TotalMotel, all read from the aggregate Nord record. With a null
        /// record, each row keeps its label and has a null DataNord.
        /// </summary>
        private void AddDataTotaleNord(OnlineHotelTotalLocalModel dataTotaleNord)
        {
            try
            {
                #region Cam.Occup.
                // Only DataNord is assigned, so the other two columns of every TotalMotel row stay
                // at their defaults.
                this.TotalMotel.Add(new OnlineTotale
                {
                    Descripcion = "Cam. Occupate",
                    DataNord = dataTotaleNord != null && dataTotaleNord.CamOcc_M != null ? dataTotaleNord.CamOcc_M.Value.ToString("n0") : null
                });
                #endregion

                #region Cam.Pass
                this.TotalMotel.Add(new OnlineTotale
                {
                    Descripcion = "Passaggi",
                    DataNord = dataTotaleNord != null && dataTotaleNord.CamPass_M != null ? dataTotaleNord.CamPass_M.Value.ToString("n0") : null
                });
                #endregion

                #region Cam.Gg
                this.TotalMotel.Add(new OnlineTotale
                {
                    Descripcion = "Tot. Cam. Giorno",
                    DataNord = dataTotaleNord != null && dataTotaleNord.CamTot_MO != null ? dataTotaleNord.CamTot_MO.Value.ToString("n0") : null
                });
                #endregion

                #region OccPerc.
                // Uses P1, so a stored 0.62 shows as about "62.0%".
                this.TotalMotel.Add(new OnlineTotale
                {
                    Descripcion = "% Occupazione",
                    DataNord = dataTotaleNord != null && dataTotaleNord.OccPerc_MO != null ? dataTotaleNord.OccPerc_MO.Value.ToString("P1") : null
                });
                #endregion
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Adds seven rows to Stadio in the fixed order shared with Nord and Ovest. The six C to R
        /// values are copied unformatted from the matching fields, and all are null when the record
        /// is null.
        /// </summary>
        private void AddDataStadio(OnlineHotelLocalModel dataStadio)
        {
            try
            {
                #region Cam.Fermata.
                // Each row takes one field family (CamFerm, CamPren and so on) and spreads its six
                // suffixed fields across the C, N, P, W, G and R columns.
                this.Stadio.Add(new OnlineTables
                {
                    Descripcion = "In Fermata",
                    C = dataStadio != null ? dataStadio.CamFerm_C : null,
                    N = dataStadio != null ? dataStadio.CamFerm_N : null,
                    P = dataStadio != null ? dataStadio.CamFerm_P : null,
                    W = dataStadio != null ? dataStadio.CamFerm_W : null,
                    G = dataStadio != null ? dataStadio.CamFerm_G : null,
                    R = dataStadio != null ? dataStadio.CamFerm_R : null
                });
                #endregion

                #region Cam.Prenotate
                this.Stadio.Add(new OnlineTables
                {
                    Descripcion = "Prenotate",
                    C = dataStadio != null ? dataStadio.CamPren_C : null,
                    N = dataStadio != null ? dataStadio.CamPren_N : null,
                    P = dataStadio != null ? dataStadio.CamPren_P : null,
                    W = dataStadio != null ? dataStadio.CamPren_W : null,
                    G = dataStadio != null ? dataStadio.CamPren_G : null,
                    R = dataStadio != null ? dataStadio.CamPren_R : null
                });
                #endregion

                #region Cam.Arrivate
                this.Stadio.Add(new OnlineTables
                {
                    Descripcion = "Arrivate",
                    C = dataStadio != null ? dataStadio.CamArr_C : null,
                    N = dataStadio != null ? dataStadio.CamArr_N : null,
                    P = dataStadio != null ? dataStadio.CamArr_P : null,
                    W = dataStadio != null ? dataStadio.CamArr_W : null,
                    G = dataStadio != null ? dataStadio.CamArr_G : null,
                    R = dataStadio != null ? dataStadio.CamArr_R : null
                });
                #endregion

                #region Cam.Rimanenti
                this.Stadio.Add(new OnlineTables
                {
                    Descripcion = "Rimanenti",
                    C = dataStadio != null ? dataStadio.CamRim_C : null,
                    N = dataStadio != null ? dataStadio.CamRim_N : null,
                    P = dataStadio != null ? dataStadio.CamRim_P : null,
                    W = dataStadio != null ? dataStadio.CamRim_W : null,
                    G = dataStadio != null ? dataStadio.CamRim_G : null,
                    R = dataStadio != null ? dataStadio.CamRim_R : null
                });
                #endregion

                #region WalkIn
                this.Stadio.Add(new OnlineTables
                {
                    Descripcion = "WalkIn",
                    C = dataStadio != null ? dataStadio.CamWalk_C : null,
                    N = dataStadio != null ? dataStadio.CamWalk_N : null,
                    P = dataStadio != null ? dataStadio.CamWalk_P : null,
                    W = dataStadio != null ? dataStadio.CamWalk_W : null,
                    G = dataStadio != null ? dataStadio.CamWalk_G : null,
                    R = dataStadio != null ? dataStadio.CamWalk_R : null
                });
                #endregion

                #region Cam.Occup.
                // The labels of the last two rows differ in spelling from the TotalHotel labels
                // ("Cam.Occup." against "Cam. Occupate").
                this.Stadio.Add(new OnlineTables
                {
                    Descripcion = "Cam.Occup.",
                    C = dataStadio != null ? dataStadio.CamOcc_C : null,
                    N = dataStadio != null ? dataStadio.CamOcc_N : null,
                    P = dataStadio != null ? dataStadio.CamOcc_P : null,
                    W = dataStadio != null ? dataStadio.CamOcc_W : null,
                    G = dataStadio != null ? dataStadio.CamOcc_G : null,
                    R = dataStadio != null ? dataStadio.CamOcc_R : null
                });
                #endregion

                #region Cam.Gg
                this.Stadio.Add(new OnlineTables
                {
                    Descripcion = "Tot.Cam.GG",
                    C = dataStadio != null ? dataStadio.CamTot_C : null,
                    N = dataStadio != null ? dataStadio.CamTot_N : null,
                    P = dataStadio != null ? dataStadio.CamTot_P : null,
                    W = dataStadio != null ? dataStadio.CamTot_W : null,
                    G = dataStadio != null ? dataStadio.CamTot_G : null,
                    R = dataStadio != null ? dataStadio.CamTot_R : null
                });
                #endregion
            }
            catch (Exception ex)
            {
                // Passes the exception on to ConsultaOnlineAsync's handler.
                throw ex;
            }
        }

        /// <summary>
        /// Builds the same seven rows as AddDataStadio, from the Ovest record. A null record gives
        /// seven labelled rows with null values.
        /// </summary>
        private void AddDataOvest(OnlineHotelLocalModel dataOvest)
        {
            try
            {
                #region Cam.Fermata.
                
                this.Ovest.Add(new OnlineTables
                {
                    Descripcion = "In Fermata",
                    C = dataOvest != null ? dataOvest.CamFerm_C : null,
                    N = dataOvest != null ? dataOvest.CamFerm_N : null,
                    P = dataOvest != null ? dataOvest.CamFerm_P : null,
                    W = dataOvest != null ? dataOvest.CamFerm_W : null,
                    G = dataOvest != null ? dataOvest.CamFerm_G : null,
                    R = dataOvest != null ? dataOvest.CamFerm_R : null
                });
                #endregion

                #region Cam.Prenotate
                
                this.Ovest.Add(new OnlineTables
                {
                    Descripcion = "Prenotate",
                    C = dataOvest != null ? dataOvest.CamPren_C : null,
                    N = dataOvest != null ? dataOvest.CamPren_N : null,
                    P = dataOvest != null ? dataOvest.CamPren_P : null,
                    W = dataOvest != null ? dataOvest.CamPren_W : null,
                    G = dataOvest != null ? dataOvest.CamPren_G : null,
                    R = dataOvest != null ? dataOvest.CamPren_R : null
                });
                #endregion

                #region Cam.Arrivate
                
                this.Ovest.Add(new OnlineTables
                {
                    Descripcion = "Arrivate",
                    C = dataOvest != null ? dataOvest.CamArr_C : null,
                    N = dataOvest != null ? dataOvest.CamArr_N : null,
                    P = dataOvest != null ? dataOvest.CamArr_P : null,
                    W = dataOvest != null ? dataOvest.CamArr_W : null,
                    G = dataOvest != null ? dataOvest.CamArr_G : null,
                    R = dataOvest != null ? dataOvest.CamArr_R : null
                });
                #endregion

                #region Cam.Rimanenti
                
                this.Ovest.Add(new OnlineTables
                {
                    Descripcion = "Rimanenti",
                    C = dataOvest != null ? dataOvest.CamRim_C : null,
                    N = dataOvest != null ? dataOvest.CamRim_N : null,
                    P = dataOvest != null ? dataOvest.CamRim_P : null,
                    W = dataOvest != null ? dataOvest.CamRim_W : null,
                    G = dataOvest != null ? dataOvest.CamRim_G : null,
                    R = dataOvest != null ? dataOvest.CamRim_R : null
                });
                #endregion

                #region WalkIn
                
                this.Ovest.Add(new OnlineTables
                {
                    Descripcion = "WalkIn",
                    C = dataOvest != null ? dataOvest.CamWalk_C : null,
                    N = dataOvest != null ? dataOvest.CamWalk_N : null,
                    P = dataOvest != null ? dataOvest.CamWalk_P : null,
                    W = dataOvest != null ? dataOvest.CamWalk_W : null,
                    G = dataOvest != null ? dataOvest.CamWalk_G : null,
                    R = dataOvest != null ? dataOvest.CamWalk_R : null
                });
                #endregion

                #region Cam.Occup.
                
                this.Ovest.Add(new OnlineTables
                {
                    Descripcion = "Cam.Occup.",
                    C = dataOvest != null ? dataOvest.CamOcc_C : null,
                    N = dataOvest != null ? dataOvest.CamOcc_N : null,
                    P = dataOvest != null ? dataOvest.CamOcc_P : null,
                    W = dataOvest != null ? dataOvest.CamOcc_W : null,
                    G = dataOvest != null ? dataOvest.CamOcc_G : null,
                    R = dataOvest != null ? dataOvest.CamOcc_R : null
                });
                #endregion

                #region Cam.Gg
                
                this.Ovest.Add(new OnlineTables
                {
                    Descripcion = "Tot.Cam.GG",
                    C = dataOvest != null ? dataOvest.CamTot_C : null,
                    N = dataOvest != null ? dataOvest.CamTot_N : null,
                    P = dataOvest != null ? dataOvest.CamTot_P : null,
                    W = dataOvest != null ? dataOvest.CamTot_W : null,
                    G = dataOvest != null ? dataOvest.CamTot_G : null,
                    R = dataOvest != null ? dataOvest.CamTot_R : null
                });
                #endregion
            }
            catch (Exception ex)
            {
                // Passes the exception on to ConsultaOnlineAsync's handler.
                throw ex;
            }
        }

        /// <summary>
        /// Builds the same seven rows as the other per-hotel helpers, from the Nord record.
        /// </summary>
        private void AddDataNord(OnlineHotelLocalModel dataNord)
        {
            try
            {
                #region Cam.Fermata.
                this.Nord.Add(new OnlineTables
                {
                    Descripcion = "In Fermata",
                    C = dataNord != null ? dataNord.CamFerm_C : null,
                    N = dataNord != null ? dataNord.CamFerm_N : null,
                    P = dataNord != null ? dataNord.CamFerm_P : null,
                    W = dataNord != null ? dataNord.CamFerm_W : null,
                    G = dataNord != null ? dataNord.CamFerm_G : null,
                    R = dataNord != null ? dataNord.CamFerm_R : null
                });
                #endregion

                #region Cam.Prenotate
                this.Nord.Add(new OnlineTables
                {
                    Descripcion = "Prenotate",
                    C = dataNord != null ? dataNord.CamPren_C : null,
                    N = dataNord != null ? dataNord.CamPren_N : null,
                    P = dataNord != null ? dataNord.CamPren_P : null,
                    W = dataNord != null ? dataNord.CamPren_W : null,
                    G = dataNord != null ? dataNord.CamPren_G : null,
                    R = dataNord != null ? dataNord.CamPren_R : null
                });
                #endregion

                #region Cam.Arrivate
                this.Nord.Add(new OnlineTables
                {
                    Descripcion = "Arrivate",
                    C = dataNord != null ? dataNord.CamArr_C : null,
                    N = dataNord != null ? dataNord.CamArr_N : null,
                    P = dataNord != null ? dataNord.CamArr_P : null,
                    W = dataNord != null ? dataNord.CamArr_W : null,
                    G = dataNord != null ? dataNord.CamArr_G : null,
                    R = dataNord != null ? dataNord.CamArr_R : null
                });
                #endregion

                #region Cam.Rimanenti
                this.Nord.Add(new OnlineTables
                {
                    Descripcion = "Rimanenti",
                    C = dataNord != null ? dataNord.CamRim_C : null,
                    N = dataNord != null ? dataNord.CamRim_N : null,
                    P = dataNord != null ? dataNord.CamRim_P : null,
                    W = dataNord != null ? dataNord.CamRim_W : null,
                    G = dataNord != null ? dataNord.CamRim_G : null,
                    R = dataNord != null ? dataNord.CamRim_R : null
                });
                #endregion

                #region WalkIn
                this.Nord.Add(new OnlineTables
                {
                    Descripcion = "WalkIn",
                    C = dataNord != null ? dataNord.CamWalk_C : null,
                    N = dataNord != null ? dataNord.CamWalk_N : null,
                    P = dataNord != null ? dataNord.CamWalk_P : null,
                    W = dataNord != null ? dataNord.CamWalk_W : null,
                    G = dataNord != null ? dataNord.CamWalk_G : null,
                    R = dataNord != null ? dataNord.CamWalk_R : null
                });
                #endregion

                #region Cam.Occup.
                this.Nord.Add(new OnlineTables
                {
                    Descripcion = "Cam.Occup.",
                    C = dataNord != null ? dataNord.CamOcc_C : null,
                    N = dataNord != null ? dataNord.CamOcc_N : null,
                    P = dataNord != null ? dataNord.CamOcc_P : null,
                    W = dataNord != null ? dataNord.CamOcc_W : null,
                    G = dataNord != null ? dataNord.CamOcc_G : null,
                    R = dataNord != null ? dataNord.CamOcc_R : null
                });
                #endregion

                #region Cam.Gg
                this.Nord.Add(new OnlineTables
                {
                    Descripcion = "Tot.Cam.GG",
                    C = dataNord != null ? dataNord.CamTot_C : null,
                    N = dataNord != null ? dataNord.CamTot_N : null,
                    P = dataNord != null ? dataNord.CamTot_P : null,
                    W = dataNord != null ? dataNord.CamTot_W : null,
                    G = dataNord != null ? dataNord.CamTot_G : null,
                    R = dataNord != null ? dataNord.CamTot_R : null
                });
                #endregion
            }
            catch (Exception ex)
            {
                // Passes the exception on to ConsultaOnlineAsync's handler.
                throw ex;
            }
        }

        /// <summary>
        /// Reads four entries from Application.Current.Resources. Each key must exist and must hold
        /// a Color, or the lookup or the cast throws, and since nothing here catches it the
        /// constructor fails.
        /// </summary>
        public void CambiarColores()
        {
            // Assigning through the properties raises change notification, so this can be called
            // again later to pick up new resource values.
            this.ColorTabNord = (Color)Application.Current.Resources["ColorNord"];
            this.ColorTabOvest = (Color)Application.Current.Resources["ColorOvest"];
            this.ColorTabStadio = (Color)Application.Current.Resources["ColorStadio"];
            this.ColorTabCons = (Color)Application.Current.Resources["ColorCons"];
        }
        #endregion
    }
}
