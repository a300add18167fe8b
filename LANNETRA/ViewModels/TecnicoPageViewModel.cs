/*
 * Loads the daily technical figures stored locally for each hotel and turns them into a fixed set
 * of grid rows for binding, one row per measure with a column for each hotel and one for the
 * consolidated total. The constructor starts a load from the local data service without waiting
 * for it. The sync command first refreshes the local store through UpdateOffLineDB, then reloads
 * the grid, stores a read timestamp and restyles the home page. Every load sets the IsRunning busy
 * flag, waits one extra second and clears it again on both the success path and the error path.
 * All data access and the shared Ajustes collection come from the MainViewModel singleton.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using LANNETRA.Common.Helpers;
using LANNETRA.Common.Models;
using LANNETRA.Common.Models.Local;
using LANNETRA.Helpers;
using LANNETRA.Services;
using Xamarin.Forms;

namespace LANNETRA.ViewModels
{
    public class TecnicoPageViewModel : BaseViewModel
    {
        #region Atributos

        private ApiServices apiService;
        private string fechaSincronizacion;
        /// <summary>
        /// Replaced as a whole collection on each load rather than edited in place, so the SetValue
        /// notification is what refreshes the bound grid.
        /// </summary>
        private ObservableCollection<DayTecniciGridViewModel> dayTecnico;
        /// <summary>
        /// Flipped by OcultarListAjustes and MostrarAjustes; nothing here sets it to a fixed value.
        /// </summary>
        private bool isVisible;
        /// <summary>
        /// Busy flag raised at the start of each load and cleared after a one-second delay, whether
        /// the load succeeds or fails.
        /// </summary>
        private bool isRunning;
        /// <summary>
        /// Set inside ConvertToDayTecnicoGrid, so the title always matches the rows last built.
        /// </summary>
        private string titulo;

        #endregion Atributos

        #region Propiedades

        public string FechaSincronizacion
        {
            get { return fechaSincronizacion; }
            set { SetValue(ref fechaSincronizacion, value); }
        }

        public ObservableCollection<DayTecniciGridViewModel> DayTecnico
        {
            get { return dayTecnico; }
            set { SetValue(ref dayTecnico, value); }
        }

        public bool IsRunning
        {
            get { return isRunning; }
            set { SetValue(ref isRunning, value); }
        }

        public bool IsVisible
        {
            get { return isVisible; }
            set { SetValue(ref isVisible, value); }
        }

        public string Titulo
        {
            get { return titulo; }
            set { SetValue(ref titulo, value); }
        }

        /// <summary>
        /// Holds the same collection reference as MainViewModel's Ajustes, so changes made through
        /// either one show in both.
        /// </summary>
        public ObservableCollection<MiLista> Ajustes { get; set; }

        #endregion Propiedades

        #region Constructores

        public TecnicoPageViewModel()
        {
            apiService = new ApiServices();
            BackCommand = new Command(NavegarAtras);
            CargaOcupacionCommand = new Command(Sincronizar);
            Ajustes = MainViewModel.GetInstance().Ajustes;
            // ConsultaDayTecnico is async void, so the constructor returns before any data is
            // read; the grid fills in only when DayTecnico is assigned later.
            ConsultaDayTecnico();
        }

        #endregion Constructores

        #region Commands

        public Command BackCommand { get; set; }
        public Command CargaOcupacionCommand { get; set; }
        public Command MostrarAjustesCommand { get; set; }

        #endregion Commands

        #region Metodos

        /// <summary>
        /// Toggles visibility the same way OcultarListAjustes does.
        /// </summary>
        private void MostrarAjustes(object obj)
        {
            IsVisible = !IsVisible;
        }

        /// <summary>
        /// Async void so it can be passed straight to a Command; any exception from VolverAtras is
        /// not caught here.
        /// </summary>
        private async void NavegarAtras()
        {
            await MainViewModel.GetInstance().VolverAtras();
        }

        /// <summary>
        /// SincronizarDatoTecnicoAsync already catches and shows its own errors, so this outer
        /// catch only sees exceptions that escape that handler, such as one thrown by
        /// MessageException.Show itself.
        /// </summary>
        public async void ReloadDataTecnico()
        {
            try
            {
                await SincronizarDatoTecnicoAsync();
            }
            catch
            (Exception e)
            {
                MessageException.Show(e);
            }
        }

        /// <summary>
        /// Bound to CargaOcupacionCommand, and unlike ReloadDataTecnico it has no catch of its own.
        /// </summary>
        public async void Sincronizar()
        {
            await SincronizarDatoTecnicoAsync();
        }

        /// <summary>
        /// The order matters: remote data is pulled into the offline DB first, the grid is rebuilt
        /// from it next, and only then is the read time stored. If any step throws, the later steps
        /// are skipped and no timestamp is written.
        /// </summary>
        private async Task SincronizarDatoTecnicoAsync()
        {
            try
            {
                IsRunning = true;
                await UpdateOffLineDB.GetDataDatoTecnico();
                // This inner call clears IsRunning itself after its own one-second delay, so the
                // flag is already false while the remaining steps below run.
                await ConsultaDayTecnicoAsync();

                // Writes the current time under "FechaLecturaDatoTecnico", which is a different
                // key from the "FechaSincDayTecnico" value read back into FechaSincronizacion.
                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaLecturaDatoTecnico", ConvertTo.GetDateString(DateTime.Now));
                await MainViewModel.GetInstance().HomePage.SetStyleNewsDatoTecnico();
                // Keeps the busy indicator on for one more second before it is cleared.
                await Task.Delay(1000);
                IsRunning = false;
            }
            catch
            (Exception ex)
            {
                // The failure path also waits and clears the flag before showing the error, so the
                // indicator never stays on after an exception.
                await Task.Delay(1000);
                IsRunning = false;

                MessageException.Show(ex);
            }
        }

        public void OcultarListAjustes()
        {
            IsVisible = !IsVisible;
        }

        private async void ConsultaDayTecnico()
        {
            await ConsultaDayTecnicoAsync();
        }

        /// <summary>
        /// Rows are sorted newest first by Data, so each FirstOrDefault in ConvertToDayTecnicoGrid
        /// picks the latest row for a hotel. For example, with two Nord rows from consecutive days,
        /// the later day's row is the one used.
        /// </summary>
        private async Task ConsultaDayTecnicoAsync()
        {
            try
            {
                IsRunning = true;
                var dayTecnicoLocal = (await MainViewModel.GetInstance().DataService.GetAllDayTecnicoLocal()).OrderByDescending(o => o.Data)
                    .ToList();
                DayTecnico = await ConvertToDayTecnicoGrid(dayTecnicoLocal);
                // FechaSincronizacion is only overwritten when the parameter row exists; otherwise
                // it keeps its previous value, which is null on the first load.
                var fechaSincronizacionLocal = await MainViewModel.GetInstance().DataService.GetParametrosLocal("FechaSincDayTecnico");
                if (fechaSincronizacionLocal != null)
                {
                    FechaSincronizacion = fechaSincronizacionLocal.Valor;
                }

                await Task.Delay(1000);
                IsRunning = false;
            }
            catch (Exception ex)
            {
                await Task.Delay(1000);
                IsRunning = false;

                MessageException.Show(ex);
            }
        }

        /// <summary>
        /// The access checks decide which hotel columns get filled. Without access to every hotel,
        /// each of Nord, Ovest and Stadio is checked on its own and the consolidated row is never
        /// looked up, so its column stays null. With full access, all four rows are looked up.
        /// </summary>
        public async Task<ObservableCollection<DayTecniciGridViewModel>> ConvertToDayTecnicoGrid(
            System.Collections.Generic.List<DayTecnicoLocalModel> dayTecnicoLocal)
        {
            DayTecnicoLocalModel tecnicoNord = null;
            DayTecnicoLocalModel tecnicoOvest = null;
            DayTecnicoLocalModel tecnicoStadio = null;
            DayTecnicoLocalModel tecnicoCons = null;
            // Stays empty unless a looked-up hotel row exists, which leaves the title ending in
            // "del " with no date.
            string fechaTecnico = string.Empty;

            if (!await MainViewModel.GetInstance().DataService.AccesoPageAll((int)PosiblePage.DatoTecnicoPage))
            {
                if (await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.DatoTecnicoPage, (int)PosibleHotel.Nord))
                {
                    tecnicoNord = dayTecnicoLocal.Where(w => w.NomeHotel == NombreHotel.Nord).FirstOrDefault();
                    // The ?? keeps any date found earlier when this hotel has no row. Hotels are
                    // checked in the order Nord, Ovest, Stadio, so the last granted hotel that has
                    // a row sets the date; with Nord and Stadio both granted, Stadio's date
                    // replaces Nord's.
                    fechaTecnico = tecnicoNord?.Data.ToString("dd/MM/yyyy") ?? fechaTecnico;
                }

                if (await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.DatoTecnicoPage, (int)PosibleHotel.Ovest))
                {
                    tecnicoOvest = dayTecnicoLocal.Where(w => w.NomeHotel == NombreHotel.Ovest).FirstOrDefault();
                    fechaTecnico = tecnicoOvest?.Data.ToString("dd/MM/yyyy") ?? fechaTecnico;
                }

                if (await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.DatoTecnicoPage, (int)PosibleHotel.Stadio))
                {
                    tecnicoStadio = dayTecnicoLocal.Where(w => w.NomeHotel == NombreHotel.Stadio).FirstOrDefault();

                    fechaTecnico = tecnicoStadio?.Data.ToString("dd/MM/yyyy") ?? fechaTecnico;
                }
            }
            else
            {
                // With full access the consolidated row is included as well.
                tecnicoNord = dayTecnicoLocal.Where(w => w.NomeHotel == NombreHotel.Nord).FirstOrDefault();
                tecnicoOvest = dayTecnicoLocal.Where(w => w.NomeHotel == NombreHotel.Ovest).FirstOrDefault();
                tecnicoStadio = dayTecnicoLocal.Where(w => w.NomeHotel == NombreHotel.Stadio).FirstOrDefault();
                tecnicoCons = dayTecnicoLocal.Where(w => w.NomeHotel == NombreHotel.Cons).FirstOrDefault();

                // Here the title date comes from the Nord row only; if Nord has no row, the title
                // has no date even when other hotels do.
                fechaTecnico = tecnicoNord?.Data.ToString("dd/MM/yyyy") ?? fechaTecnico;
            }
            Titulo = "Dati Tecnici del " + fechaTecnico;

            // Builds fifteen rows in a fixed display order. Each cell uses the "n0" format:
            // thousands separators and no decimals, rounded, in the current culture. For example,
            // 12345.6 becomes "12,346" under an English culture. A cell is null when that hotel's
            // row is missing or the field itself is null.
            var gridTecnico = new ObservableCollection<DayTecniciGridViewModel>();

            gridTecnico.Add(
                new DayTecniciGridViewModel
                {
                    Nombre = "CAMERE",
                    TotalNord = tecnicoNord?.NumCam?.ToString("n0"),
                    TotalOvest = tecnicoOvest?.NumCam?.ToString("n0"),
                    TotalStadio = tecnicoStadio?.NumCam?.ToString("n0"),
                    TotalConsolidado = tecnicoCons?.NumCam?.ToString("n0")
                });

            gridTecnico.Add(
                new DayTecniciGridViewModel
                {
                    Nombre = "Prod. Totale",
                    TotalNord = tecnicoNord?.Prod_TOT?.ToString("n0"),
                    TotalOvest = tecnicoOvest?.Prod_TOT?.ToString("n0"),
                    TotalStadio = tecnicoStadio?.Prod_TOT?.ToString("n0"),
                    TotalConsolidado = tecnicoCons?.Prod_TOT?.ToString("n0")
                });

            gridTecnico.Add(
                new DayTecniciGridViewModel
                {
                    Nombre = "Hotel",
                    TotalNord = tecnicoNord?.Prod_HO?.ToString("n0"),
                    TotalOvest = tecnicoOvest?.Prod_HO?.ToString("n0"),
                    TotalStadio = tecnicoStadio?.Prod_HO?.ToString("n0"),
                    TotalConsolidado = tecnicoCons?.Prod_HO?.ToString("n0")
                });

            gridTecnico.Add(
                new DayTecniciGridViewModel
                {
                    Nombre = "Convenz.",
                    TotalNord = tecnicoNord?.Prod_C?.ToString("n0"),
                    TotalOvest = tecnicoOvest?.Prod_C?.ToString("n0"),
                    TotalStadio = tecnicoStadio?.Prod_C?.ToString("n0"),
                    TotalConsolidado = tecnicoCons?.Prod_C?.ToString("n0")
                });

            gridTecnico.Add(
                new DayTecniciGridViewModel
                {
                    Nombre = "Normali",
                    TotalNord = tecnicoNord?.Prod_N?.ToString("n0"),
                    TotalOvest = tecnicoOvest?.Prod_N?.ToString("n0"),
                    TotalStadio = tecnicoStadio?.Prod_N?.ToString("n0"),
                    TotalConsolidado = tecnicoCons?.Prod_N?.ToString("n0")
                });

            gridTecnico.Add(
                new DayTecniciGridViewModel
                {
                    Nombre = "Portali",
                    TotalNord = tecnicoNord?.Prod_P?.ToString("n0"),
                    TotalOvest = tecnicoOvest?.Prod_P?.ToString("n0"),
                    TotalStadio = tecnicoStadio?.Prod_P?.ToString("n0"),
                    TotalConsolidado = tecnicoCons?.Prod_P?.ToString("n0")
                });

            gridTecnico.Add(
                new DayTecniciGridViewModel
                {
                    Nombre = "Work",
                    TotalNord = tecnicoNord?.Prod_W?.ToString("n0"),
                    TotalOvest = tecnicoOvest?.Prod_W?.ToString("n0"),
                    TotalStadio = tecnicoStadio?.Prod_W?.ToString("n0"),
                    TotalConsolidado = tecnicoCons?.Prod_W?.ToString("n0")
                });

            gridTecnico.Add(
                new DayTecniciGridViewModel
                {
                    Nombre = "Gruppi",
                    TotalNord = tecnicoNord?.Prod_G?.ToString("n0"),
                    TotalOvest = tecnicoOvest?.Prod_G?.ToString("n0"),
                    TotalStadio = tecnicoStadio?.Prod_G?.ToString("n0"),
                    TotalConsolidado = tecnicoCons?.Prod_G?.ToString("n0")
                });

            // This row uses Prod_R, while the last row uses Meet; both carry the label "Meeting",
            // so the two can only be told apart by their position in the grid.
            gridTecnico.Add(
                new DayTecniciGridViewModel
                {
                    Nombre = "Meeting",
                    TotalNord = tecnicoNord?.Prod_R?.ToString("n0"),
                    TotalOvest = tecnicoOvest?.Prod_R?.ToString("n0"),
                    TotalStadio = tecnicoStadio?.Prod_R?.ToString("n0"),
                    TotalConsolidado = tecnicoCons?.Prod_R?.ToString("n0")
                });

            gridTecnico.Add(
                new DayTecniciGridViewModel
                {
                    Nombre = "Motel",
                    TotalNord = tecnicoNord?.Prod_M?.ToString("n0"),
                    TotalOvest = tecnicoOvest?.Prod_M?.ToString("n0"),
                    TotalStadio = tecnicoStadio?.Prod_M?.ToString("n0"),
                    TotalConsolidado = tecnicoCons?.Prod_M?.ToString("n0")
                });

            gridTecnico.Add(
                new DayTecniciGridViewModel
                {
                    Nombre = "Ristorazione",
                    TotalNord = tecnicoNord?.Rist?.ToString("n0"),
                    TotalOvest = tecnicoOvest?.Rist?.ToString("n0"),
                    TotalStadio = tecnicoStadio?.Rist?.ToString("n0"),
                    TotalConsolidado = tecnicoCons?.Rist?.ToString("n0")
                });

            gridTecnico.Add(
                new DayTecniciGridViewModel
                {
                    Nombre = "Bar",
                    TotalNord = tecnicoNord?.Bar?.ToString("n0"),
                    TotalOvest = tecnicoOvest?.Bar?.ToString("n0"),
                    TotalStadio = tecnicoStadio?.Bar?.ToString("n0"),
                    TotalConsolidado = tecnicoCons?.Bar?.ToString("n0")
                });

            gridTecnico.Add(
                new DayTecniciGridViewModel
                {
                    Nombre = "Lavanderia",
                    TotalNord = tecnicoNord?.Lav?.ToString("n0"),
                    TotalOvest = tecnicoOvest?.Lav?.ToString("n0"),
                    TotalStadio = tecnicoStadio?.Lav?.ToString("n0"),
                    TotalConsolidado = tecnicoCons?.Lav?.ToString("n0")
                });

            gridTecnico.Add(
                new DayTecniciGridViewModel
                {
                    Nombre = "Trasporti",
                    TotalNord = tecnicoNord?.Trasp?.ToString("n0"),
                    TotalOvest = tecnicoOvest?.Trasp?.ToString("n0"),
                    TotalStadio = tecnicoStadio?.Trasp?.ToString("n0"),
                    TotalConsolidado = tecnicoCons?.Trasp?.ToString("n0")
                });

            // Second row labelled "Meeting", filled from the Meet field rather than Prod_R.
            gridTecnico.Add(
                new DayTecniciGridViewModel
                {
                    Nombre = "Meeting",
                    TotalNord = tecnicoNord?.Meet?.ToString("n0"),
                    TotalOvest = tecnicoOvest?.Meet?.ToString("n0"),
                    TotalStadio = tecnicoStadio?.Meet?.ToString("n0"),
                    TotalConsolidado = tecnicoCons?.Meet?.ToString("n0")
                });

            // A new collection is returned on every call; the caller assigns it to DayTecnico,
            // which replaces the previous grid entirely.
            return gridTecnico;
        }

        #endregion Metodos
    }
}
