/*
 * Loads the locally stored daily billing records and turns them into a fixed grid: one row per
 * revenue category, one column per hotel plus a consolidated column. It also exposes a title and
 * the last sync date. The constructor starts a local read without awaiting it. Sincronizar and
 * ReloadDataFacturado run UpdateOffLineDB.GetDataFacturado first, then re-read the local data,
 * save the read time and update the home page styling. Each load sets IsRunning while it works and
 * clears it one second after finishing, whether it succeeded or failed. Page and hotel access
 * checks decide which columns get values.
 */
using LANNETRA.Common.Helpers;
using LANNETRA.Common.Models;
using LANNETRA.Common.Models.Local;
using LANNETRA.Helpers;
using LANNETRA.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LANNETRA.ViewModels
{
    public class FacturadoPageViewModel : BaseViewModel
    {
        #region Attributes
        private ApiServices apiService;

        /// <summary>
        /// Filled only from the local "FechaSincDayFatt" parameter; it keeps its previous value
        /// when that parameter is missing.
        /// </summary>
        private string fechaSincronizacion;
        
        /// <summary>
        /// Replaced with a new collection on every load instead of being changed in place, so
        /// bindings see a single property change.
        /// </summary>
        private ObservableCollection<DayFattGridViewModel> dayFatt;
        private bool isVisible;
        /// <summary>
        /// Busy flag for the page. Every load path sets it to true and clears it after a one-second
        /// delay, on both the success and the exception path.
        /// </summary>
        private bool isRunning;
        private string titulo;

        #endregion

        #region Properties
        public string FechaSincronizacion
        {
            get => fechaSincronizacion;
            set => SetValue(ref fechaSincronizacion, value);
        }

        public ObservableCollection<DayFattGridViewModel> DayFatt
        {
            get => this.dayFatt;
            set => SetValue(ref dayFatt, value);
        }

        public bool IsRunning
        {
            get => isRunning;
            set => SetValue(ref isRunning, value);
        }

        public bool IsVisible
        {
            get => this.isVisible;
            set => SetValue(ref isVisible, value);
        }

        public string Titulo
        {
            get => this.titulo;
            set => SetValue(ref titulo, value);
        }

        /// <summary>
        /// Holds whatever collection MainViewModel.GetInstance().Ajustes returns when this view
        /// model is constructed.
        /// </summary>
        public ObservableCollection<MiLista> Ajustes { get; set; }

        #endregion

        #region Constructors
        /// <summary>
        /// The commands are assigned before the first load starts. Because ConsultaFacturado is
        /// async void, the constructor returns before any data arrives, and load errors are
        /// reported inside ConsultaFacturadoAsync rather than thrown here.
        /// </summary>
        public FacturadoPageViewModel()
        {
            apiService = new ApiServices();
            this.BackCommand = new Command(NavegarAtras);
            // Despite its name, this command runs the full sync (update, re-read, stamp, restyle),
            // not just a local read.
            this.CargaOcupacionCommand = new Command(Sincronizar);
            Ajustes = MainViewModel.GetInstance().Ajustes;
            ConsultaFacturado();
        }
        #endregion

        #region Commands
        public Command BackCommand { get; set; }
        public Command CargaOcupacionCommand { get; set; }
        private async void NavegarAtras()
        {
            await MainViewModel.GetInstance().VolverAtras();
        }

        /// <summary>
        /// Async void wrapper so a Command can start the sync. Errors are handled inside
        /// SincronizarFacturadoAsync.
        /// </summary>
        public async void Sincronizar()
        {
            await SincronizarFacturadoAsync();
        }

        /// <summary>
        /// The steps run in order. If the update or a later step throws, the remaining steps are
        /// skipped, so the FechaLecturaFacturado stamp and the home page style stay unchanged.
        /// </summary>
        private async Task SincronizarFacturadoAsync()
        {
            try
            {
                IsRunning = true;
                await UpdateOffLineDB.GetDataFacturado();
                // This call sets IsRunning to true again and back to false when it finishes, so
                // the stamp and restyle below run with IsRunning already cleared. It catches its
                // own errors, so a failed re-read does not stop the steps below.
                await ConsultaFacturadoAsync();
                // Stores the current time as a string under FechaLecturaFacturado through the data
                // service's insert-or-update call.
                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaLecturaFacturado", ConvertTo.GetDateString(DateTime.Now));
                await MainViewModel.GetInstance().HomePage.SetStyleNewsFacturado();
                await Task.Delay(1000);
                IsRunning = false;
            }
            catch (Exception ex)
            {
                // Waits the same one second as the success path before clearing IsRunning, then
                // shows the error.
                await Task.Delay(1000);
                IsRunning = false;
                MessageException.Show(ex);
            }
        }

        /// <summary>
        /// Toggles visibility of the settings list, so each call flips the current state.
        /// </summary>
        public void OcultarListAjustes()
        {
            IsVisible = !IsVisible;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Async void bridge that lets the constructor start the asynchronous load, since a
        /// constructor cannot await.
        /// </summary>
        private async void ConsultaFacturado()
        {
            await ConsultaFacturadoAsync();
        }

        private async Task ConsultaFacturadoAsync()
        {
            try
            {
                IsRunning = true;

                // Sorting newest first by Data makes each per-hotel FirstOrDefault in
                // ConvertToDayFattGrid pick that hotel's latest record. For example, Nord records
                // dated 01/03 and 02/03 yield the 02/03 one.
                List<DayFattLocalModel> dayFat = (await MainViewModel.GetInstance().DataService.GetAllDayFattLocal()).OrderByDescending(o => o.Data).ToList();
                DayFatt =  await ConvertToDayFattGrid(dayFat);

                ParametrosLocalModel parametros = await MainViewModel.GetInstance().DataService.GetParametrosLocal("FechaSincDayFatt");
                if (parametros != null)
                {
                    FechaSincronizacion = parametros.Valor;
                }

                await Task.Delay(1000);
                IsRunning = false;

            }
            catch(Exception ex)
            {
                await Task.Delay(1000);
                IsRunning = false;
                MessageException.Show(ex);
            }
            
        }

        /// <summary>
        /// Public entry point for a full sync. The outer catch reports anything that escapes the
        /// inner handler, for example an exception thrown from MessageException.Show itself.
        /// </summary>
        public async void ReloadDataFacturado()
        {
            try
            {
                await SincronizarFacturadoAsync();
            }
            catch (Exception e)
            {
                MessageException.Show(e);
            }
        }

        /// <summary>
        /// Pivots the per-hotel records into category rows and, as a side effect, sets Titulo.
        /// Missing records or null fields give null cells rather than errors.
        /// </summary>
        public async Task<ObservableCollection<DayFattGridViewModel>> ConvertToDayFattGrid(List<DayFattLocalModel> dayFac)
        {
            DayFattLocalModel DayFacNord = null;
            DayFattLocalModel DayFacOvest = null;
            DayFattLocalModel DayFacStadio = null;
            DayFattLocalModel DayFacCons = null;

            // Stays empty when no allowed hotel has a record, which gives the title "Fatturato del
            // " with no date.
            var fechaFacturado = string.Empty;


            // A user with access to the whole page gets every column, including the consolidated
            // one. Otherwise each hotel is checked on its own, and the consolidated column is
            // never filled in that branch.
            if (!await MainViewModel.GetInstance().DataService.AccesoPageAll((int)PosiblePage.FacturadoPage))
            {
                if (await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.FacturadoPage, (int)PosibleHotel.Nord))
                {
                    DayFacNord = dayFac.Where(w => w.NomeHotel == NombreHotel.Nord).FirstOrDefault();
                    // Each later allowed hotel that has a record overwrites the date, so the title
                    // shows the last match in the order Nord, Ovest, Stadio. For example, with
                    // Nord allowed at 05/03 and Stadio allowed at 04/03, the title reads 04/03.
                    fechaFacturado = DayFacNord?.Data.ToString("dd/MM/yyyy") ?? fechaFacturado;
                }

                if (await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.FacturadoPage, (int)PosibleHotel.Ovest))
                {
                    DayFacOvest = dayFac.Where(w => w.NomeHotel == NombreHotel.Ovest).FirstOrDefault();
                    fechaFacturado = DayFacOvest?.Data.ToString("dd/MM/yyyy") ?? fechaFacturado;
                }

                if (await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.FacturadoPage, (int)PosibleHotel.Stadio))
                {
                    DayFacStadio = dayFac.Where(w => w.NomeHotel == NombreHotel.Stadio).FirstOrDefault();
                    fechaFacturado = DayFacStadio?.Data.ToString("dd/MM/yyyy") ?? fechaFacturado;
                }

            }
            else
            {
                DayFacNord = dayFac.Where(w => w.NomeHotel == NombreHotel.Nord).FirstOrDefault();
                DayFacOvest = dayFac.Where(w => w.NomeHotel == NombreHotel.Ovest).FirstOrDefault();
                DayFacStadio = dayFac.Where(w => w.NomeHotel == NombreHotel.Stadio).FirstOrDefault();
                DayFacCons = dayFac.Where(w => w.NomeHotel == NombreHotel.Cons).FirstOrDefault();

                // With full access, only the Nord record sets the title date. If Nord has no
                // record, the date stays empty even when the other hotels have data.
                fechaFacturado = DayFacNord?.Data.ToString("dd/MM/yyyy") ?? fechaFacturado;
            }

            Titulo = "Fatturato del " + fechaFacturado;

            // Sixteen rows are always added in this fixed order, whatever data exists. Only the
            // cell values vary.
            var GridFactLoc = new ObservableCollection<DayFattGridViewModel>();

            // The "n0" format adds culture-dependent group separators and rounds to no decimals.
            // For example, 12345.6 becomes "12,346" under en-US. A missing record or a null field
            // leaves the cell null.
            GridFactLoc.Add(new DayFattGridViewModel
            {
                Nombre = "Prod. Totale",
                TotalNord = DayFacNord?.Prod_TOT?.ToString("n0"),
                TotalOvest = DayFacOvest?.Prod_TOT?.ToString("n0"),
                TotalStadio = DayFacStadio?.Prod_TOT?.ToString("n0"),
                TotalConsolidado = DayFacCons?.Prod_TOT?.ToString("n0")
            });
            GridFactLoc.Add(new DayFattGridViewModel
            {
                Nombre = "Hotel",
                TotalNord = DayFacNord?.Prod_HO?.ToString("n0"),
                TotalOvest = DayFacOvest?.Prod_HO?.ToString("n0"),
                TotalStadio = DayFacStadio?.Prod_HO?.ToString("n0"),
                TotalConsolidado = DayFacCons?.Prod_HO?.ToString("n0")
            });
            GridFactLoc.Add(new DayFattGridViewModel
            {
                Nombre = "Convenz.",
                TotalNord = DayFacNord?.Prod_C?.ToString("n0"),
                TotalOvest = DayFacOvest?.Prod_C?.ToString("n0"),
                TotalStadio = DayFacStadio?.Prod_C?.ToString("n0"),
                TotalConsolidado = DayFacCons?.Prod_C?.ToString("n0")
            });
            GridFactLoc.Add(new DayFattGridViewModel
            {
                Nombre = "Normali",
                TotalNord = DayFacNord?.Prod_N?.ToString("n0"),
                TotalOvest = DayFacOvest?.Prod_N?.ToString("n0"),
                TotalStadio = DayFacStadio?.Prod_N?.ToString("n0"),
                TotalConsolidado = DayFacCons?.Prod_N?.ToString("n0")
            });
            GridFactLoc.Add(new DayFattGridViewModel
            {
                Nombre = "Portali",
                TotalNord = DayFacNord?.Prod_P?.ToString("n0"),
                TotalOvest = DayFacOvest?.Prod_P?.ToString("n0"),
                TotalStadio = DayFacStadio?.Prod_P?.ToString("n0"),
                TotalConsolidado = DayFacCons?.Prod_P?.ToString("n0")
            });
            GridFactLoc.Add(new DayFattGridViewModel
            {
                Nombre = "Work",
                TotalNord = DayFacNord?.Prod_W?.ToString("n0"),
                TotalOvest = DayFacOvest?.Prod_W?.ToString("n0"),
                TotalStadio = DayFacStadio?.Prod_W?.ToString("n0"),
                TotalConsolidado = DayFacCons?.Prod_W?.ToString("n0")
            });
            GridFactLoc.Add(new DayFattGridViewModel
            {
                Nombre = "Gruppi",
                TotalNord = DayFacNord?.Prod_G?.ToString("n0"),
                TotalOvest = DayFacOvest?.Prod_G?.ToString("n0"),
                TotalStadio = DayFacStadio?.Prod_G?.ToString("n0"),
                TotalConsolidado = DayFacCons?.Prod_G?.ToString("n0")
            });
            // This first "Meeting" row reads Prod_R. A second row with the same label further down
            // reads Meet.
            GridFactLoc.Add(new DayFattGridViewModel
            {
                Nombre = "Meeting",
                TotalNord = DayFacNord?.Prod_R?.ToString("n0"),
                TotalOvest = DayFacOvest?.Prod_R?.ToString("n0"),
                TotalStadio = DayFacStadio?.Prod_R?.ToString("n0"),
                TotalConsolidado = DayFacCons?.Prod_R?.ToString("n0")
            });
            GridFactLoc.Add(new DayFattGridViewModel
            {
                Nombre = "Motel",
                TotalNord = DayFacNord?.Prod_M?.ToString("n0"),
                TotalOvest = DayFacOvest?.Prod_M?.ToString("n0"),
                TotalStadio = DayFacStadio?.Prod_M?.ToString("n0"),
                TotalConsolidado = DayFacCons?.Prod_M?.ToString("n0")
            });
            // From here on, the rows read the non-Prod fields of each record instead of the Prod_
            // fields.
            GridFactLoc.Add(new DayFattGridViewModel
            {
                Nombre = "Alberghiera",
                TotalNord = DayFacNord?.Alberghiera?.ToString("n0"),
                TotalOvest = DayFacOvest?.Alberghiera?.ToString("n0"),
                TotalStadio = DayFacStadio?.Alberghiera?.ToString("n0"),
                TotalConsolidado = DayFacCons?.Alberghiera?.ToString("n0")
            });
            GridFactLoc.Add(new DayFattGridViewModel
            {
                Nombre = "Ristorazione",
                TotalNord = DayFacNord?.Rist?.ToString("n0"),
                TotalOvest = DayFacOvest?.Rist?.ToString("n0"),
                TotalStadio = DayFacStadio?.Rist?.ToString("n0"),
                TotalConsolidado = DayFacCons?.Rist?.ToString("n0")
            });
            GridFactLoc.Add(new DayFattGridViewModel
            {
                Nombre = "Bar",
                TotalNord = DayFacNord?.Bar?.ToString("n0"),
                TotalOvest = DayFacOvest?.Bar?.ToString("n0"),
                TotalStadio = DayFacStadio?.Bar?.ToString("n0"),
                TotalConsolidado = DayFacCons?.Bar?.ToString("n0")
            });
            GridFactLoc.Add(new DayFattGridViewModel
            {
                Nombre = "Lavanderia",
                TotalNord = DayFacNord?.Lav?.ToString("n0"),
                TotalOvest = DayFacOvest?.Lav?.ToString("n0"),
                TotalStadio = DayFacStadio?.Lav?.ToString("n0"),
                TotalConsolidado = DayFacCons?.Lav?.ToString("n0")
            });
            GridFactLoc.Add(new DayFattGridViewModel
            {
                Nombre = "Trasporti",
                TotalNord = DayFacNord?.Trasp?.ToString("n0"),
                TotalOvest = DayFacOvest?.Trasp?.ToString("n0"),
                TotalStadio = DayFacStadio?.Trasp?.ToString("n0"),
                TotalConsolidado = DayFacCons?.Trasp?.ToString("n0")
            });
            // Same label as the Prod_R row above, but this row reads the Meet field, so the two
            // rows can show different values.
            GridFactLoc.Add(new DayFattGridViewModel
            {
                Nombre = "Meeting",
                TotalNord = DayFacNord?.Meet?.ToString("n0"),
                TotalOvest = DayFacOvest?.Meet?.ToString("n0"),
                TotalStadio = DayFacStadio?.Meet?.ToString("n0"),
                TotalConsolidado = DayFacCons?.Meet?.ToString("n0")
            });
            GridFactLoc.Add(new DayFattGridViewModel
            {
                Nombre = "Varie",
                TotalNord = DayFacNord?.Varie?.ToString("n0"),
                TotalOvest = DayFacOvest?.Varie?.ToString("n0"),
                TotalStadio = DayFacStadio?.Varie?.ToString("n0"),
                TotalConsolidado = DayFacCons?.Varie?.ToString("n0")
            });

            // Returns a new collection. The caller assigns it to DayFatt, which replaces the
            // previous grid.
            return GridFactLoc;
        }

        #endregion
    }
}
