/*
 * Builds the year-on-year comparison screen for four hotel entries (Nord, Ovest, Stadio and Cons)
 * from records in the local store. ConsultaComparacionAsync reads the stored comparison records
 * and the user's page and hotel access flags. It fills a four-row grid and two bar-chart series
 * per hotel, sets an up or down arrow from the total-production difference, and then raises change
 * notifications so the bound view rebuilds. SincronizarComparacionAsync first downloads fresh data
 * through UpdateOffLineDB, then runs the same local read and records when it was read. The
 * constructor starts the local read as soon as the view model exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using LANNETRA.Services;
using LANNETRA.Common.Helpers;
using LANNETRA.Common.Models;
using LANNETRA.Common.Models.Local;
using LANNETRA.Helpers;

namespace LANNETRA.ViewModels
{
    public class ComparacionPageViewModel : BaseViewModel
    {
        #region Atributos
        /// <summary>
        /// Assigned once in the constructor; the members below reach data through MainViewModel's
        /// DataService and UpdateOffLineDB instead.
        /// </summary>
        private ApiServices apiService;
        #endregion

        #region Propiedades
        public Command BackCommand { get; set; }
        /// <summary>
        /// Bound to the full path: download, rebuild from the local store, store the read date and
        /// restyle the home page.
        /// </summary>
        public Command CargaOcupacionCommand { get; set; }
        public Command MostrarAjustesCommand { get; set; }
        /// <summary>
        /// Bound to ConsultaComparacion, which only rereads the local store and downloads nothing.
        /// </summary>
        public Command RefrescarCommand { get; set; }

        /// <summary>
        /// Shown as the last synchronisation time, taken from the stored "FechaSincCompAnnoPrec"
        /// parameter; if that parameter is missing, the previous value stays.
        /// </summary>
        private string fechaSincronizacion;
        public string FechaSincronizacion
        {
            get { return this.fechaSincronizacion; }
            set { SetValue(ref this.fechaSincronizacion, value); }
        }

        /// <summary>
        /// Busy indicator: ConsultaComparacionAsync and SincronizarComparacionAsync set it true
        /// when they start and false after a one-second pause, on both the success and the error
        /// path.
        /// </summary>
        private bool isRunning;
        public bool IsRunning
        {
            get { return this.isRunning; }
            set { SetValue(ref this.isRunning, value); }
        }

        /// <summary>
        /// Visibility of the settings list; both MostrarAjustes and OcultarListAjustes flip it
        /// rather than setting a fixed value.
        /// </summary>
        private bool isVisible;
        public bool IsVisible
        {
            get { return this.isVisible; }
            set { SetValue(ref this.isVisible, value); }
        }

        private string titulo;
        public string Titulo
        {
            get { return this.titulo; }
            set { SetValue(ref this.titulo, value); }
        }

        /// <summary>
        /// Holds the same collection object as MainViewModel's Ajustes, so items added or removed
        /// on either side show up in both.
        /// </summary>
        public ObservableCollection<MiLista> Ajustes { get; set; }

        /// <summary>
        /// Grid rows for one hotel, always four after a load: current year at index 0, previous
        /// year at 1, absolute difference at 2, percentage difference at 3. The chart series read
        /// indices 0 and 1, so that order must be kept.
        /// </summary>
        private List<ComparacionGridViewModel> nordData;
        public List<ComparacionGridViewModel> NordData
        {
            get { return this.nordData; }
            set { SetValue(ref this.nordData, value); }
        }

        private List<ComparacionGridViewModel> ovestData;
        public List<ComparacionGridViewModel> OvestData
        {
            get { return this.ovestData; }
            set { SetValue(ref this.ovestData, value); }
        }

        private List<ComparacionGridViewModel> stadioData;
        public List<ComparacionGridViewModel> StadioData
        {
            get { return this.stadioData; }
            set { SetValue(ref this.stadioData, value); }
        }

        private List<ComparacionGridViewModel> consData;
        public List<ComparacionGridViewModel> ConsData
        {
            get { return this.consData; }
            set { SetValue(ref this.consData, value); }
        }

        /// <summary>
        /// Tab colours come from application resources through CambiarColores, not from the data.
        /// </summary>
        private Color colorTabNord;
        public Color ColorTabNord
        {
            get { return this.colorTabNord; }
            set { SetValue(ref this.colorTabNord, value); }
        }

        private Color colorTabOvest;
        public Color ColorTabOvest
        {
            get { return this.colorTabOvest; }
            set { SetValue(ref this.colorTabOvest, value); }
        }

        private Color colorTabStadio;
        public Color ColorTabStadio
        {
            get { return this.colorTabStadio; }
            set { SetValue(ref this.colorTabStadio, value); }
        }

        private Color colorTabCons;
        public Color ColorTabCons
        {
            get { return this.colorTabCons; }
            set { SetValue(ref this.colorTabCons, value); }
        }

        /// <summary>
        /// Auto-property without its own notification; ConsultaComparacionAsync replaces it and
        /// then raises OnPropertyChanged for it by name. The same holds for every AnoActualData and
        /// AnoAnteriorData pair below.
        /// </summary>
        public ChartDataViewModel NordAnoActualData { get; set; }
        public ChartDataViewModel NordAnoAnteriorData { get; set; }

        /// <summary>
        /// Holds the text "ArrowUp" or "ArrowDown", chosen from the sign of the hotel's
        /// total-production difference.
        /// </summary>
        private string arrowNord;
        public string ArrowNord
        {
            get { return this.arrowNord; }
            set { SetValue(ref this.arrowNord, value); }
        }

        public ChartDataViewModel OvestAnoActualData { get; set; }
        public ChartDataViewModel OvestAnoAnteriorData { get; set; }

        private string arrowOvest;
        public string ArrowOvest
        {
            get { return this.arrowOvest; }
            set { SetValue(ref this.arrowOvest, value); }
        }

        public ChartDataViewModel StadioAnoActualData { get; set; }
        public ChartDataViewModel StadioAnoAnteriorData { get; set; }

        private string arrowStadio;
        public string ArrowStadio
        {
            get { return this.arrowStadio; }
            set { SetValue(ref this.arrowStadio, value); }
        }

        public ChartDataViewModel ConsAnoActualData { get; set; }
        public ChartDataViewModel ConsAnoAnteriorData { get; set; }

        private string arrowCons;
        public string ArrowCons
        {
            get { return this.arrowCons; }
            set { SetValue(ref this.arrowCons, value); }
        }

        /// <summary>
        /// Assigned only in the branch where the user has access to the whole page, so a user with
        /// per-hotel access never gets a Cons title.
        /// </summary>
        private string tituloCons;
        public string TituloCons
        {
            get { return this.tituloCons; }
            set { SetValue(ref this.tituloCons, value); }
        }

        /// <summary>
        /// Set to "Comparazione al " plus the record date as dd/MM/yyyy, and only when a Nord
        /// record is found; with no record, the earlier title stays.
        /// </summary>
        private string tituloNord;
        public string TituloNord
        {
            get { return this.tituloNord; }
            set { SetValue(ref this.tituloNord, value); }
        }

        private string tituloOvest;
        public string TituloOvest
        {
            get { return this.tituloOvest; }
            set { SetValue(ref this.tituloOvest, value); }
        }

        private string tituloStadio;
        public string TituloStadio
        {
            get { return this.tituloStadio; }
            set { SetValue(ref this.tituloStadio, value); }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// The order matters: the colours are set before the load starts. ConsultaComparacion is
        /// async void, so the constructor returns while the store is still being read and the grids
        /// are empty until it finishes.
        /// </summary>
        public ComparacionPageViewModel()
        {
            this.apiService = new ApiServices();

            this.BackCommand = new Command(NavegarAtras);
            this.CargaOcupacionCommand = new Command(Sincronizar);
            this.MostrarAjustesCommand = new Command(MostrarAjustes);
            this.RefrescarCommand = new Command(ConsultaComparacion);

            // GetInstance returns the shared MainViewModel, so this view model depends on it
            // already holding Ajustes and a DataService.
            this.Ajustes = MainViewModel.GetInstance().Ajustes;

            this.CambiarColores();
            ConsultaComparacion();
        }

        /// <summary>
        /// Public entry point for a full resync. The catch here only covers what escapes
        /// SincronizarComparacionAsync, which already handles its own exceptions.
        /// </summary>
        public async void ReloadDataComparacion()
        {
            try
            {
                await SincronizarComparacionAsync();
            }
            catch (Exception ex)
            {
                MessageException.Show(ex);
            }
        }

        #endregion

        #region Métodos
        /// <summary>
        /// Command handler; the parameter is ignored and the list visibility is simply flipped.
        /// </summary>
        private void MostrarAjustes(object obj)
        {
            this.IsVisible = !this.IsVisible;
        }

        /// <summary>
        /// Flips IsVisible exactly like MostrarAjustes, so it hides the list only when the list is
        /// currently shown.
        /// </summary>
        public void OcultarListAjustes()
        {
            this.IsVisible = !this.IsVisible;
        }

        private async void NavegarAtras()
        {
            await MainViewModel.GetInstance().VolverAtras();
        }

        /// <summary>
        /// Async void wrapper so the method can serve as a Command target; errors are handled
        /// inside SincronizarComparacionAsync.
        /// </summary>
        public async void Sincronizar()
        {
            await this.SincronizarComparacionAsync();
        }

        /// <summary>
        /// Full refresh. It downloads comparison data into the local store, rebuilds this page from
        /// that store, saves the current time as the read date and updates the home page's news
        /// styling. ConsultaComparacionAsync catches its own exceptions, so the read date is stored
        /// even if the rebuild failed. Only errors from the download, the date write or the
        /// home-page call reach this catch.
        /// </summary>
        private async Task SincronizarComparacionAsync()
        {
            try
            {
                this.IsRunning = true;
                // Must run before ConsultaComparacionAsync, because the rebuild reads only what is
                // already in the local store.
                await UpdateOffLineDB.GetDataComparacion();
                await ConsultaComparacionAsync();
                // Stored through TransaccionInsertUpdate, so the "FechaLecturaComparacion" entry
                // is updated if present and inserted otherwise. The value is DateTime.Now turned
                // into text by ConvertTo.GetDateString.
                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaLecturaComparacion", ConvertTo.GetDateString(DateTime.Now));
                await MainViewModel.GetInstance().HomePage.SetStyleNewsComparacion();
                // The one-second pause keeps the busy indicator visible before it is cleared.
                await Task.Delay(1000);
                this.IsRunning = false;
            }
            catch (Exception ex)
            {
                await Task.Delay(1000);
                this.IsRunning = false;
                MessageException.Show(ex);
            }
        }

        /// <summary>
        /// Async void adapter used by the constructor and RefrescarCommand;
        /// ConsultaComparacionAsync catches its own errors.
        /// </summary>
        private async void ConsultaComparacion()
        {
            await ConsultaComparacionAsync();
        }

        /// <summary>
        /// Rebuilds every grid, chart, arrow and title from the local comparison records. Any
        /// exception, including an empty or missing list, ends in the catch: the busy flag is
        /// cleared after the pause and the error is shown. The notifications at the end are then
        /// skipped, so the view keeps its previous data.
        /// </summary>
        private async Task ConsultaComparacionAsync()
        {
            try
            {
                this.IsRunning = true;
                // One record per hotel is expected, keyed by NomeHotel; the lookups below match
                // names exactly and take the first record when there are duplicates.
                var listaLocal = await MainViewModel.GetInstance().DataService.GetAllCompAnnoPrecLocal();
                CompAnnoPrecLocalModel dataNord = null;
                CompAnnoPrecLocalModel dataOvest = null;
                CompAnnoPrecLocalModel dataStadio = null;
                CompAnnoPrecLocalModel dataCons = null;

                // Access flags are awaited one after another. AccesoPageAll grants every hotel,
                // including Cons; otherwise each hotel needs its own AccesoHotelPage flag. No
                // per-hotel flag is read for Cons.
                var accesoAll = await MainViewModel.GetInstance().DataService.AccesoPageAll((int)PosiblePage.ComparacionPage);
                var accesoNord = await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.ComparacionPage, (int)PosibleHotel.Nord);
                var accesoOvest = await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.ComparacionPage, (int)PosibleHotel.Ovest);
                var accesoStadio = await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.ComparacionPage, (int)PosibleHotel.Stadio);

                // Restricted branch: a hotel without access keeps a null record, and its grid is
                // later filled with empty rows and its arrow defaults to up.
                if (!accesoAll)
                {
                    if (accesoNord)
                    {
                        dataNord = listaLocal.Where(w => w.NomeHotel == "Nord").FirstOrDefault();
                        if (dataNord != null)
                        {
                            TituloNord = "Comparazione al " + dataNord.Data.ToString("dd/MM/yyyy");
                        }
                    }
                    if (accesoOvest)
                    {
                        dataOvest = listaLocal.Where(w => w.NomeHotel == "Ovest").FirstOrDefault();
                        if (dataOvest != null)
                        {
                            TituloOvest = "Comparazione al " + dataOvest.Data.ToString("dd/MM/yyyy");
                        }
                    }
                    if (accesoStadio)
                    {
                        dataStadio = listaLocal.Where(w => w.NomeHotel == "Stadio").FirstOrDefault();
                        if (dataStadio != null)
                        {
                            TituloStadio = "Comparazione al " + dataStadio.Data.ToString("dd/MM/yyyy");
                        }
                    }
                }
                else
                {
                    // Full-access branch: all four records are looked up, and any hotel missing
                    // from the store also stays null.
                    dataNord = listaLocal.Where(w => w.NomeHotel == "Nord").FirstOrDefault();
                    dataOvest = listaLocal.Where(w => w.NomeHotel == "Ovest").FirstOrDefault();
                    dataStadio = listaLocal.Where(w => w.NomeHotel == "Stadio").FirstOrDefault();
                    dataCons = listaLocal.Where(w => w.NomeHotel == "Cons").FirstOrDefault();

                    if (dataNord != null)
                    {
                        TituloNord = "Comparazione al " + dataNord.Data.ToString("dd/MM/yyyy");    
                    }
                    if (dataOvest != null)
                    {
                        TituloOvest = "Comparazione al " + dataOvest.Data.ToString("dd/MM/yyyy");
                    }
                    if (dataStadio != null)
                    {
                        TituloStadio = "Comparazione al " + dataStadio.Data.ToString("dd/MM/yyyy");
                    }
                    if (dataCons != null)
                    {
                        TituloCons = "Comparazione al " + dataCons.Data.ToString("dd/MM/yyyy");
                    }
                }

                // Fresh lists go into the fields without notification. The rows are added
                // afterwards, so the explicit OnPropertyChanged calls near the end hand the bound
                // grids a new, filled list; a grid given the same list again does not rebuild.
                this.nordData = new List<ComparacionGridViewModel>();
                this.ovestData = new List<ComparacionGridViewModel>();
                this.stadioData = new List<ComparacionGridViewModel>();
                this.consData = new List<ComparacionGridViewModel>();

                // AddDataNord always appends four rows, even for a null record, so NordData[0] and
                // NordData[1] exist below. With no record, Campo is null and both bars become 0.
                AddDataNord(dataNord);
                this.NordAnoActualData = new ChartDataViewModel
                {
                    SerieLabel = this.NordData[0].Campo,
                    Data =
                    new ObservableCollection<ChartDataModel>
                    {
                            new ChartDataModel("Prod. Tot.", Convert.ToDouble(dataNord == null ? "0" : this.NordData[0].ProdTot)),
                            new ChartDataModel("Prod.Alb", Convert.ToDouble(dataNord == null ? "0" : this.NordData[0].ProdAlbCol)),
                    }
                };
                this.NordAnoAnteriorData = new ChartDataViewModel
                {
                    SerieLabel = this.NordData[1].Campo,
                    Data =
                    new ObservableCollection<ChartDataModel>
                    {
                            new ChartDataModel("Prod. Tot.", Convert.ToDouble(dataNord == null ? "0" : this.NordData[1].ProdTot)),
                            new ChartDataModel("Prod.Alb", Convert.ToDouble(dataNord == null ? "0" : this.NordData[1].ProdAlbCol)),
                    }
                };

                // Up is the default, and it covers a zero difference and a missing record; down is
                // chosen only for a strictly negative ProdTot_Diff, e.g. -1500.
                ArrowNord = "ArrowUp";
                if (dataNord != null && dataNord.ProdTot_Diff < 0)
                {
                    ArrowNord = "ArrowDown";
                }

                AddDataOvest(dataOvest);
                this.OvestAnoActualData = new ChartDataViewModel
                {
                    SerieLabel = this.OvestData[0].Campo,
                    Data =
                    new ObservableCollection<ChartDataModel>
                    {
                            new ChartDataModel("Prod. Tot.", Convert.ToDouble(this.OvestData == null ? "0" : this.OvestData[0].ProdTot)),
                            new ChartDataModel("Prod.Alb", Convert.ToDouble(this.OvestData == null ? "0" : this.OvestData[0].ProdAlbCol)),
                    }
                };
                this.OvestAnoAnteriorData = new ChartDataViewModel
                {
                    SerieLabel = this.OvestData[1].Campo,
                    Data =
                    new ObservableCollection<ChartDataModel>
                    {
                            new ChartDataModel("Prod. Tot.", Convert.ToDouble(this.OvestData == null ? "0" : this.OvestData[1].ProdTot)),
                            new ChartDataModel("Prod.Alb", Convert.ToDouble(this.OvestData == null ? "0" : this.OvestData[1].ProdAlbCol)),
                    }
                };

                ArrowOvest = "ArrowUp";
                if (dataOvest != null && dataOvest.ProdTot_Diff < 0)
                {
                    ArrowOvest = "ArrowDown";
                }

                // Same shape as Ovest: four rows appended, then two series built from rows 0 and
                // 1.
                AddDataStadio(dataStadio);
                this.StadioAnoActualData = new ChartDataViewModel
                {
                    SerieLabel = this.StadioData[0].Campo,
                    Data =
                    new ObservableCollection<ChartDataModel>
                    {
                            new ChartDataModel("Prod. Tot.", Convert.ToDouble(this.StadioData == null ? "0" : this.StadioData[0].ProdTot)),
                            new ChartDataModel("Prod.Alb", Convert.ToDouble(this.StadioData == null ? "0" : this.StadioData[0].ProdAlbCol)),
                    }
                };
                this.StadioAnoAnteriorData = new ChartDataViewModel
                {
                    SerieLabel = this.StadioData[1].Campo,
                    Data =
                    new ObservableCollection<ChartDataModel>
                    {
                            new ChartDataModel("Prod. Tot.", Convert.ToDouble(this.StadioData == null ? "0" : this.StadioData[1].ProdTot)),
                            new ChartDataModel("Prod.Alb", Convert.ToDouble(this.StadioData == null ? "0" : this.StadioData[1].ProdAlbCol)),
                    }
                };

                ArrowStadio = "ArrowUp";
                if (dataStadio != null && dataStadio.ProdTot_Diff < 0)
                {
                    ArrowStadio = "ArrowDown";
                }

                // In the restricted branch dataCons is always null, so the Cons grid gets four
                // rows with only their labels ("Diff." and "%") filled, and the Cons charts show
                // zeros.
                AddDataCons(dataCons);
                this.ConsAnoActualData = new ChartDataViewModel
                {
                    SerieLabel = this.ConsData[0].Campo,
                    Data =
                    new ObservableCollection<ChartDataModel>
                    {
                            new ChartDataModel("Prod. Tot.", Convert.ToDouble(this.ConsData == null ? "0" : this.ConsData[0].ProdTot)),
                            new ChartDataModel("Prod.Alb", Convert.ToDouble(this.ConsData == null ? "0" : this.ConsData[0].ProdAlbCol)),
                    }
                };
                this.ConsAnoAnteriorData = new ChartDataViewModel
                {
                    SerieLabel = this.ConsData[1].Campo,
                    Data =
                    new ObservableCollection<ChartDataModel>
                    {
                            new ChartDataModel("Prod. Tot.", Convert.ToDouble(this.ConsData == null ? "0" : this.ConsData[1].ProdTot)),
                            new ChartDataModel("Prod.Alb", Convert.ToDouble(this.ConsData == null ? "0" : this.ConsData[1].ProdAlbCol)),
                    }
                };

                ArrowCons = "ArrowUp";
                if (dataCons != null && dataCons.ProdTot_Diff < 0)
                {
                    ArrowCons = "ArrowDown";
                }

                // Read from the local parameters, not from the clock; a missing parameter leaves
                // FechaSincronizacion unchanged.
                var fecha = await MainViewModel.GetInstance().DataService.GetParametrosLocal("FechaSincCompAnnoPrec");
                if (fecha != null)
                {
                    FechaSincronizacion = fecha.Valor;
                }

                // Raised only after all four lists are full. The fields were replaced without
                // notification, so these calls are what hand the new lists to the view.
                OnPropertyChanged("NordData");
                OnPropertyChanged("OvestData");
                OnPropertyChanged("StadioData");
                OnPropertyChanged("ConsData");

                // The chart properties are auto-properties with no notification of their own, so
                // each one has to be named here for the charts to redraw.
                OnPropertyChanged("NordAnoActualData");
                OnPropertyChanged("NordAnoAnteriorData");
                OnPropertyChanged("OvestAnoActualData");
                OnPropertyChanged("OvestAnoAnteriorData");
                OnPropertyChanged("StadioAnoActualData");
                OnPropertyChanged("StadioAnoAnteriorData");
                OnPropertyChanged("ConsAnoActualData");
                OnPropertyChanged("ConsAnoAnteriorData");

                // The pause sits after the notifications, so the indicator stays up for one second
                // after the view receives the new data.
                await Task.Delay(1000);
                this.IsRunning = false;
            }
            catch (Exception ex)
            {
                await Task.Delay(1000);
                this.IsRunning = false;
                MessageException.Show(ex);
            }
        }

        
        /// <summary>
        /// Appends the four Cons rows in fixed order. For a record whose date falls in year N, the
        /// first two rows are labelled N and N-1. The next row holds the differences formatted like
        /// the yearly rows. The last row is formatted with "p1", which multiplies by 100 and keeps
        /// one decimal, e.g. 0.125 becomes about "12.5 %". Counts and totals use "n0" (no decimals,
        /// group separators); PrMed uses "n1" (one decimal). A null record still produces all four
        /// rows, with null values.
        /// </summary>
        private void AddDataCons(CompAnnoPrecLocalModel dataCons)
        {
            #region Ago   
            this.ConsData.Add(new ComparacionGridViewModel
            {
                Campo = dataCons == null ? null : dataCons.Data.Year.ToString(),
                ProdTot = dataCons == null ? null : dataCons.ProdTot_AnnoNow.ToString("n0"),
                ProdAlbCol = dataCons == null ? null : dataCons.ProdAlbCol_AnnoNow.ToString("n0"),
                NumCam = dataCons == null ? null : dataCons.NumCam_AnnoNow.ToString("n0"),
                PrMed = dataCons == null ? null : dataCons.PrMed_AnnoNow.ToString("n1")
            });
            #endregion

            #region Anno Ant
            this.ConsData.Add(new ComparacionGridViewModel
            {
                Campo = dataCons == null ? null : dataCons.Data.AddYears(-1).Year.ToString(),
                ProdTot = dataCons == null ? null : dataCons.ProdTot_AnnoPrec.ToString("n0"),
                ProdAlbCol = dataCons == null ? null : dataCons.ProdAlbCol_AnnoPrec.ToString("n0"),
                NumCam = dataCons == null ? null : dataCons.NumCam_AnnoPrec.ToString("n0"),
                PrMed = dataCons == null ? null : dataCons.PrMed_AnnoPrec.ToString("n1")
            });
            #endregion

            #region Diff  
            this.ConsData.Add(new ComparacionGridViewModel
            {
                Campo = "Diff.",
                ProdTot = dataCons == null ? null : dataCons.ProdTot_Diff.ToString("n0"),
                ProdAlbCol = dataCons == null ? null : dataCons.ProdAlbCol_Diff.ToString("n0"),
                NumCam = dataCons == null ? null : dataCons.NumCam_Diff.ToString("n0"),
                PrMed = dataCons == null ? null : dataCons.PrMed_Diff.ToString("n1")
            });
            #endregion

            #region Diff Percentuale
            this.ConsData.Add(new ComparacionGridViewModel
            {
                Campo = "%",
                ProdTot = dataCons == null ? null : dataCons.ProdTot_DiffPerc.ToString("p1"),
                ProdAlbCol = dataCons == null ? null : dataCons.ProdAlbCol_DiffPerc.ToString("p1"),
                NumCam = dataCons == null ? null : dataCons.NumCam_DiffPerc.ToString("p1"),
                PrMed = dataCons == null ? null : dataCons.PrMed_DiffPerc.ToString("p1")
            });
            #endregion
        }

        /// <summary>
        /// Same four-row layout and formats as AddDataCons, applied to StadioData; the caller must
        /// have given StadioData a fresh list first, or rows pile up after the old ones.
        /// </summary>
        private void AddDataStadio(CompAnnoPrecLocalModel dataStadio)
        {
            #region Ago   
            this.StadioData.Add(new ComparacionGridViewModel
            {
                Campo = dataStadio == null ? null : dataStadio.Data.Year.ToString(),
                ProdTot = dataStadio == null ? null : dataStadio.ProdTot_AnnoNow.ToString("n0"),
                ProdAlbCol = dataStadio == null ? null : dataStadio.ProdAlbCol_AnnoNow.ToString("n0"),
                NumCam = dataStadio == null ? null : dataStadio.NumCam_AnnoNow.ToString("n0"),
                PrMed = dataStadio == null ? null : dataStadio.PrMed_AnnoNow.ToString("n1")
            });
            #endregion

            #region Anno Ant
            this.StadioData.Add(new ComparacionGridViewModel
            {
                Campo = dataStadio == null ? null : dataStadio.Data.AddYears(-1).Year.ToString(),
                ProdTot = dataStadio == null ? null : dataStadio.ProdTot_AnnoPrec.ToString("n0"),
                ProdAlbCol = dataStadio == null ? null : dataStadio.ProdAlbCol_AnnoPrec.ToString("n0"),
                NumCam = dataStadio == null ? null : dataStadio.NumCam_AnnoPrec.ToString("n0"),
                PrMed = dataStadio == null ? null : dataStadio.PrMed_AnnoPrec.ToString("n1")
            });
            #endregion

            #region Diff  
            this.StadioData.Add(new ComparacionGridViewModel
            {
                Campo = "Diff.",
                ProdTot = dataStadio == null ? null : dataStadio.ProdTot_Diff.ToString("n0"),
                ProdAlbCol = dataStadio == null ? null : dataStadio.ProdAlbCol_Diff.ToString("n0"),
                NumCam = dataStadio == null ? null : dataStadio.NumCam_Diff.ToString("n0"),
                PrMed = dataStadio == null ? null : dataStadio.PrMed_Diff.ToString("n1")
            });
            #endregion

            #region Diff Percentuale
            this.StadioData.Add(new ComparacionGridViewModel
            {
                Campo = "%",
                ProdTot = dataStadio == null ? null : dataStadio.ProdTot_DiffPerc.ToString("p1"),
                ProdAlbCol = dataStadio == null ? null : dataStadio.ProdAlbCol_DiffPerc.ToString("p1"),
                NumCam = dataStadio == null ? null : dataStadio.NumCam_DiffPerc.ToString("p1"),
                PrMed = dataStadio == null ? null : dataStadio.PrMed_DiffPerc.ToString("p1")
            });
            #endregion
        }

        /// <summary>
        /// Same four-row layout as the other hotels, written to OvestData; the caller's chart code
        /// reads indices 0 and 1, so no row may be inserted before them.
        /// </summary>
        private void AddDataOvest(CompAnnoPrecLocalModel dataOvest)
        {
            #region Ago   
            this.OvestData.Add(new ComparacionGridViewModel
            {
                Campo = dataOvest == null ? null : dataOvest.Data.Year.ToString(),
                ProdTot = dataOvest == null ? null : dataOvest.ProdTot_AnnoNow.ToString("n0"),
                ProdAlbCol = dataOvest == null ? null : dataOvest.ProdAlbCol_AnnoNow.ToString("n0"),
                NumCam = dataOvest == null ? null : dataOvest.NumCam_AnnoNow.ToString("n0"),
                PrMed = dataOvest == null ? null : dataOvest.PrMed_AnnoNow.ToString("n1")
            });
            #endregion

            #region Anno Ant
            this.OvestData.Add(new ComparacionGridViewModel
            {
                Campo = dataOvest == null ? null : dataOvest.Data.AddYears(-1).Year.ToString(),
                ProdTot = dataOvest == null ? null : dataOvest.ProdTot_AnnoPrec.ToString("n0"),
                ProdAlbCol = dataOvest == null ? null : dataOvest.ProdAlbCol_AnnoPrec.ToString("n0"),
                NumCam = dataOvest == null ? null : dataOvest.NumCam_AnnoPrec.ToString("n0"),
                PrMed = dataOvest == null ? null : dataOvest.PrMed_AnnoPrec.ToString("n1")
            });
            #endregion

            #region Diff  
            this.OvestData.Add(new ComparacionGridViewModel
            {
                Campo = "Diff.",
                ProdTot = dataOvest == null ? null : dataOvest.ProdTot_Diff.ToString("n0"),
                ProdAlbCol = dataOvest == null ? null : dataOvest.ProdAlbCol_Diff.ToString("n0"),
                NumCam = dataOvest == null ? null : dataOvest.NumCam_Diff.ToString("n0"),
                PrMed = dataOvest == null ? null : dataOvest.PrMed_Diff.ToString("n1")
            });
            #endregion

            #region Diff Percentuale
            this.OvestData.Add(new ComparacionGridViewModel
            {
                Campo = "%",
                ProdTot = dataOvest == null ? null : dataOvest.ProdTot_DiffPerc.ToString("p1"),
                ProdAlbCol = dataOvest == null ? null : dataOvest.ProdAlbCol_DiffPerc.ToString("p1"),
                NumCam = dataOvest == null ? null : dataOvest.NumCam_DiffPerc.ToString("p1"),
                PrMed = dataOvest == null ? null : dataOvest.PrMed_DiffPerc.ToString("p1")
            });
            #endregion
        }

        /// <summary>
        /// Same layout for NordData. The percentage row uses "p1", so a stored fraction such as
        /// -0.042 shows as about "-4.2 %", while "Diff." shows the raw difference with the yearly
        /// row formats.
        /// </summary>
        private void AddDataNord(CompAnnoPrecLocalModel dataNord)
        {
            #region Ago   
            this.NordData.Add(new ComparacionGridViewModel
            {
                Campo = dataNord == null ? null : dataNord.Data.Year.ToString(),
                ProdTot = dataNord == null ? null : dataNord.ProdTot_AnnoNow.ToString("n0"),
                ProdAlbCol = dataNord == null ? null : dataNord.ProdAlbCol_AnnoNow.ToString("n0"),
                NumCam = dataNord == null ? null : dataNord.NumCam_AnnoNow.ToString("n0"),
                PrMed = dataNord == null ? null : dataNord.PrMed_AnnoNow.ToString("n1")
            });
            #endregion

            #region Anno Ant
            this.NordData.Add(new ComparacionGridViewModel
            {
                Campo = dataNord == null ? null : dataNord.Data.AddYears(-1).Year.ToString(),
                ProdTot = dataNord == null ? null : dataNord.ProdTot_AnnoPrec.ToString("n0"),
                ProdAlbCol = dataNord == null ? null : dataNord.ProdAlbCol_AnnoPrec.ToString("n0"),
                NumCam = dataNord == null ? null : dataNord.NumCam_AnnoPrec.ToString("n0"),
                PrMed = dataNord == null ? null : dataNord.PrMed_AnnoPrec.ToString("n1")
            });
            #endregion

            #region Diff  
            this.NordData.Add(new ComparacionGridViewModel
            {
                Campo = "Diff.",
                ProdTot = dataNord == null ? null : dataNord.ProdTot_Diff.ToString("n0"),
                ProdAlbCol = dataNord == null ? null : dataNord.ProdAlbCol_Diff.ToString("n0"),
                NumCam = dataNord == null ? null : dataNord.NumCam_Diff.ToString("n0"),
                PrMed = dataNord == null ? null : dataNord.PrMed_Diff.ToString("n1")
            });
            #endregion

            #region Diff Percentuale
            this.NordData.Add(new ComparacionGridViewModel
            {
                Campo = "%",
                ProdTot = dataNord == null ? null : dataNord.ProdTot_DiffPerc.ToString("p1"),
                ProdAlbCol = dataNord == null ? null : dataNord.ProdAlbCol_DiffPerc.ToString("p1"),
                NumCam = dataNord == null ? null : dataNord.NumCam_DiffPerc.ToString("p1"),
                PrMed = dataNord == null ? null : dataNord.PrMed_DiffPerc.ToString("p1")
            });
            #endregion
        }

        /// <summary>
        /// Reads the four tab colours from the application resource dictionary. Each key must exist
        /// and hold a Color value, or the indexer or the cast throws. The constructor calls this,
        /// so a missing key stops the view model from being created.
        /// </summary>
        public void CambiarColores()
        {
            ColorTabNord = (Color)Application.Current.Resources["ColorNord"];
            ColorTabOvest = (Color)Application.Current.Resources["ColorOvest"];
            ColorTabStadio = (Color)Application.Current.Resources["ColorStadio"];
            ColorTabCons = (Color)Application.Current.Resources["ColorCons"];
        }
        #endregion
    }
}
