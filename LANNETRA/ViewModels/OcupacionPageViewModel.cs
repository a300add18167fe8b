/*
 * Loads locally stored occupancy rows and turns them into three chart series (Nord, Ovest, Stadio)
 * and a table list, masking each hotel's figures according to access flags read from the data
 * service. The constructor wires the commands and starts a load that it does not wait for.
 * Sincronizar and ReloadDataOcupacion run SincronizarOcupacionAsync, which refreshes the offline
 * database and then repeats the same local query. Both async paths share the IsRunning busy flag:
 * they set it at the start and clear it after a one-second delay, whether they succeed or fail.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using LANNETRA.Common.Models.Local;
using LANNETRA.Common.Helpers;
using Xamarin.Forms;
using LANNETRA.Services;
using System.Runtime.CompilerServices;
using LANNETRA.Helpers;

namespace LANNETRA.ViewModels
{
    public class OcupacionPageViewModel : BaseViewModel
    {
        #region Services 
        ApiServices apiService;
        #endregion

        #region Attributes
        /// <summary>
        /// Shown sync date, copied from the "FechaSincPercOcc" local parameter; it keeps its old
        /// value when that parameter is missing.
        /// </summary>
        private string fechaSincronizacion;
        /// <summary>
        /// Table rows, newest first, with fractions already scaled to percentages and unauthorized
        /// columns set to null.
        /// </summary>
        private ObservableCollection<PercOccLocalModel> percOcc;
        /// <summary>
        /// Toggled by both MostrarAjustes and OcultarListAjustes; nothing else sets it.
        /// </summary>
        private bool isVisible;
        private bool isRunning;

        /// <summary>
        /// Each series is rebuilt on every query, so replacing the object raises one property
        /// change instead of many collection changes.
        /// </summary>
        private ChartDataViewModel nordOcupacionData;
        private ChartDataViewModel ovestOcupacionData;
        private ChartDataViewModel stadioOcupacionData;

        /// <summary>
        /// Legend flags follow the same access rules as the chart series, so a hidden hotel also
        /// loses its legend entry.
        /// </summary>
        private bool isVisibleLegendNord;
        private bool isVisibleLegendOvest;
        private bool isVisibleLegendStadio;
        #endregion Attributes
        #region Properties
        public string FechaSincronizacion { get => fechaSincronizacion; set => SetValue(ref fechaSincronizacion, value); }
        public ObservableCollection<PercOccLocalModel> PercOcc { get => percOcc; set => SetValue(ref percOcc, value); }
        public bool IsRunning { get => isRunning; set => SetValue(ref isRunning, value); }
        public bool IsVisible { get => isVisible; set => SetValue(ref isVisible, value); }
        public ObservableCollection<MiLista> Ajustes { get; set; }

        public ChartDataViewModel NordOcupacionData { get => nordOcupacionData; set => SetValue(ref nordOcupacionData, value); }
        public ChartDataViewModel OvestOcupacionData { get => ovestOcupacionData; set => SetValue(ref ovestOcupacionData, value); }
        public ChartDataViewModel StadioOcupacionData { get => stadioOcupacionData; set => SetValue(ref stadioOcupacionData, value); }

        public bool IsVisibleLegendNord { get => isVisibleLegendNord; set => SetValue(ref isVisibleLegendNord, value); }
        public bool IsVisibleLegendOvest { get => isVisibleLegendOvest; set => SetValue(ref isVisibleLegendOvest, value); }
        public bool IsVisibleLegendStadio { get => isVisibleLegendStadio; set => SetValue(ref isVisibleLegendStadio, value); }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// ConsultaOcupacion is async void, so the constructor returns before any data is loaded;
        /// errors are shown by the catch in ConsultaOcupacionAsync.
        /// </summary>
        public OcupacionPageViewModel()
        {
            apiService = new ApiServices();
           
            BackCommand = new Command(NavegarAtras);
            CargaOcupacionCommand = new Command(Sincronizar);
            MostrarAjustesCommand = new Command(MostrarAjustes);

            
            Ajustes = MainViewModel.GetInstance().Ajustes;
            ConsultaOcupacion();
        }
        #endregion Constructor

        #region Commands
        public Command BackCommand { get; set; }
        public Command CargaOcupacionCommand { get; set; }

        public Command MostrarAjustesCommand { get; set; }


        #endregion

        #region Methods

        /// <summary>
        /// Command handler; the parameter is ignored and the flag is simply inverted.
        /// </summary>
        private void MostrarAjustes(object obj)
        {
            IsVisible = !IsVisible;
        }

        private async void NavegarAtras()
        {
            await MainViewModel.GetInstance().VolverAtras();
        }

        /// <summary>
        /// Public entry point for callers outside the command bindings; it adds a catch around a
        /// method that already handles its own exceptions.
        /// </summary>
        public async void ReloadDataOcupacion()
        {
            try
            {
                await SincronizarOcupacionAsync();
            }
            catch (Exception ex)
            {
                MessageException.Show(ex);
            }
        }

        public async void Sincronizar()
        {
            await SincronizarOcupacionAsync();
        }

        /// <summary>
        /// Step order matters: the offline database is refreshed first, so the query reads new
        /// rows. The read timestamp and home page style are updated only after both succeed. An
        /// exception at any step skips the rest and shows the error.
        /// </summary>
        private async Task SincronizarOcupacionAsync()
        {
            try
            {
                IsRunning = true;
                await Services.UpdateOffLineDB.GetDataOcupacion();
                
                await ConsultaOcupacionAsync();
                // Records the moment of this successful read under the "FechaLecturaOcupacion"
                // key, formatted by ConvertTo.GetDateString.
                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaLecturaOcupacion", ConvertTo.GetDateString(DateTime.Now));
                await MainViewModel.GetInstance().HomePage.SetStyleNewsOcupacion();

                // Keeps the busy indicator visible for at least a second after the work ends.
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

        public void OcultarListAjustes()
        {
            IsVisible = !IsVisible;
        }

        private async void ConsultaOcupacion()
        {
            await ConsultaOcupacionAsync();
        }

        private async Task ConsultaOcupacionAsync()
        {
            try
            {
                IsRunning = true;
                var datos = await MainViewModel.GetInstance().DataService.GetAllPercOccLocal();
                // Descending by date, so PercOcc shows the newest day first; the chart loop below
                // re-sorts ascending.
                datos = datos.OrderByDescending(o => o.Data).ToList();

                var listTemp = new ObservableCollection<PercOccLocalModel>(datos);

                // Fresh series objects on each call stop points from earlier loads piling up.
                NordOcupacionData = new ChartDataViewModel
                {
                    SerieLabel = "Nord",
                    Data = new ObservableCollection<ChartDataModel>()
                };
                OvestOcupacionData = new ChartDataViewModel
                {
                    SerieLabel = "Ovest",
                    Data = new ObservableCollection<ChartDataModel>()
                };
                StadioOcupacionData = new ChartDataViewModel
                {
                    SerieLabel = "Stadio",
                    Data = new ObservableCollection<ChartDataModel>()
                };

                // accesoAll grants every hotel and overrides the three per-hotel flags, which only
                // matter when it is false.
                var accesoAll = await MainViewModel.GetInstance().DataService.AccesoPageAll((int)PosiblePage.OcupacionPage);
                var accesoNord = await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.OcupacionPage, (int)PosibleHotel.Nord);
                var accesoOvest = await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.OcupacionPage, (int)PosibleHotel.Ovest);
                var accesoStadio = await MainViewModel.GetInstance().DataService.AccesoHotelPage((int)PosiblePage.OcupacionPage, (int)PosibleHotel.Stadio);

                // Ascending order plots oldest to newest. The "dd-MM" label drops the year, so the
                // same day in different years gets the same label.
                foreach (var item in listTemp.OrderBy(a => a.Data).ToList())
                {
                    var fecha = item.Data.ToString("dd-MM");

                    if (!accesoAll)
                    {
                        if (accesoNord)
                        {
                            // A stored fraction becomes a percentage, for example 0.853 → 85.3; a
                            // null fraction is plotted as 0.
                            NordOcupacionData.Data.Add(new ChartDataModel(fecha, item.N_OccPerc_AL == null ? 0 : Convert.ToDouble(item.N_OccPerc_AL * 100)));
                        }
                        else
                        {
                            // A null point instead of skipping the row keeps all three series the
                            // same length with matching x labels.
                            NordOcupacionData.Data.Add(new ChartDataModel(fecha, (double?)null));
                        }

                        if (accesoOvest)
                        {
                            OvestOcupacionData.Data.Add(new ChartDataModel(fecha, item.O_OccPerc_AL == null ? 0 : Convert.ToDouble(item.O_OccPerc_AL * 100)));
                        }
                        else
                        {
                            OvestOcupacionData.Data.Add(new ChartDataModel(fecha, (double?)null));
                        }
                        if (accesoStadio)
                        {
                            StadioOcupacionData.Data.Add(new ChartDataModel(fecha, item.S_OccPerc_AL == null ? 0 : Convert.ToDouble(item.S_OccPerc_AL * 100)));
                        }
                        else
                        {
                            StadioOcupacionData.Data.Add(new ChartDataModel(fecha, (double?)null));
                        }
                    }
                    else
                    {
                        NordOcupacionData.Data.Add(new ChartDataModel(fecha, item.N_OccPerc_AL == null ? 0 : Convert.ToDouble(item.N_OccPerc_AL*100)));
                        OvestOcupacionData.Data.Add(new ChartDataModel(fecha, item.O_OccPerc_AL == null ? 0 : Convert.ToDouble(item.O_OccPerc_AL*100)));
                        StadioOcupacionData.Data.Add(new ChartDataModel(fecha, item.S_OccPerc_AL == null ? 0 : Convert.ToDouble(item.S_OccPerc_AL*100)));
                    }
                }

                // Select changes each row in place and returns it. The chart points were already
                // computed from the unscaled values, so this scaling is not applied twice to them.
                // Nulls stay null because nullable multiplication lifts null.
                listTemp = new ObservableCollection<PercOccLocalModel>(listTemp.Select(c =>
                {                    
                    if (!accesoAll)
                    {
                        // The C column is hidden whenever full access is missing, even if all
                        // three hotel flags are true.
                        c.C_OccPerc_AL = null;
                        if (accesoNord)
                        {
                            // Only Nord has the HO and MO columns, so only those are scaled or
                            // cleared alongside its AL value.
                            c.N_OccPerc_AL = c.N_OccPerc_AL * 100;
                            c.N_OccPerc_HO = c.N_OccPerc_HO * 100;
                            c.N_OccPerc_MO = c.N_OccPerc_MO * 100;
                        } else
                        {
                            c.N_OccPerc_AL = null;
                            c.N_OccPerc_HO = null;
                            c.N_OccPerc_MO = null;
                        }

                        if (accesoOvest)
                        {
                            // Example: 0.72 becomes 72; a stored null stays null.
                            c.O_OccPerc_AL = c.O_OccPerc_AL * 100;
                        }
                        else
                        {
                            c.O_OccPerc_AL = null;
                        }
                        if (accesoStadio)
                        {
                            c.S_OccPerc_AL = c.S_OccPerc_AL * 100;
                        }
                        else
                        {
                            c.S_OccPerc_AL = null;
                        }
                    }
                    else
                    {
                        c.N_OccPerc_AL = c.N_OccPerc_AL * 100;
                        c.N_OccPerc_HO = c.N_OccPerc_HO * 100;
                        c.N_OccPerc_MO = c.N_OccPerc_MO * 100;
                        c.O_OccPerc_AL = c.O_OccPerc_AL * 100;
                        c.S_OccPerc_AL = c.S_OccPerc_AL * 100;
                        c.C_OccPerc_AL = c.C_OccPerc_AL * 100;
                    }

                    return c;
                }).ToList());
                // Legends follow the same rule as the series: all visible with full access,
                // otherwise each follows its own hotel flag.
                if (!accesoAll)
                {
                    IsVisibleLegendNord = accesoNord;
                    IsVisibleLegendOvest = accesoOvest;
                    IsVisibleLegendStadio = accesoStadio;
                }
                else
                {
                    IsVisibleLegendNord = true;
                    IsVisibleLegendOvest = true;
                    IsVisibleLegendStadio = true;
                }

                var param = await MainViewModel.GetInstance().DataService.GetParametrosLocal("FechaSincPercOcc");
                // A missing parameter leaves the previous date on screen rather than clearing it.
                if(param != null)
                {
                    FechaSincronizacion = param.Valor;
                }

                // Assigned last, after the scaling and masking, so bindings never see raw
                // fractions or unauthorized values.
                PercOcc = listTemp;

                await Task.Delay(1000);
                IsRunning = false;
            }
            catch (Exception ex)
            {
                // On failure the series assigned above may be only partly filled, and PercOcc
                // keeps its previous list.
                await Task.Delay(1000);
                IsRunning = false;
                MessageException.Show(ex);
            }
        }
        #endregion
    }
}
