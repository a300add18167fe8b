/*
 * Shared state for the app. One instance, stored by its own constructor, holds the page view
 * models, the current device and user, the permissions, the sync-time strings, and the DataService
 * and ApiServices that other view models reach through GetInstance. Construction starts an
 * unawaited read of the stored sync time, builds the settings commands and the one-item settings
 * list, and reads the app version. CargaDataLANNETRA downloads everything through
 * UpdateOffLineDB.GetDataAll only when the parameter table has no rows; otherwise it just reloads
 * the stored sync time. Setting FechaSincronizacion or SeguridadOpcionHotel also pushes the change
 * into HomePage when one exists.
 */
using LANNETRA.Common.Models;
using LANNETRA.Common.Models.Local;
using LANNETRA.Helpers;
using LANNETRA.Interfaces;
using LANNETRA.Services;
using Plugin.DeviceInfo;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LANNETRA.ViewModels
{
    /// <summary>
    /// Shared application state: the navigation view models, the current device, the user and the
    /// hotel permissions, reached through GetInstance.
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        public LoginViewModel LoginPage { get; set; }
        public MasterPageViewModel MasterPage { get; set; }
        public HomePageViewModel HomePage { get; set; }
        public OcupacionPageViewModel OcupacionPage { get; set; }
        public FacturadoPageViewModel FacturadoPage { get; set; }
        public TecnicoPageViewModel TecnicoPage { get; set; }
        public DisponibilidadPageViewModel DisponibilidadPage { get; set; }
        public OnlinePageViewModel OnlinePage { get; set; }
        public ComparacionPageViewModel ComparacionPage { get; set; }
        public PreferenciasPageViewModel PreferenciasPage { get; set; }

        /// <summary>
        /// A public field, not a property, so bindings cannot see it; LoginViewModel reads it
        /// directly through GetInstance().DataService.
        /// </summary>
        public LANNETRA.Services.DataService DataService;
        private ApiServices apiService;

        /// <summary>
        /// Base address that LoginViewModel puts in front of the token and permissions paths;
        /// nothing in this class assigns it, so it stays null until set from outside.
        /// </summary>
        public string UrlAPIService { get; set; }

        string fechaSincronizacion;
        public string FechaSincronizacion
        {
            get { return fechaSincronizacion; }
            set 
            { 
                SetValue(ref fechaSincronizacion, value);
                // HomePage is null until the home view model is created, so the sync text is only
                // stored until then; afterwards each new value also updates the home label.
                if (HomePage != null)
                {
                    HomePage.FSincronizacion = value;
                }
            }
        }

        /// <summary>
        /// The per-section sync times below only raise change notification; unlike
        /// FechaSincronizacion, none of them is forwarded to HomePage.
        /// </summary>
        string fechaSincronizacionOcupacion;
        public string FechaSincronizacionOcupacion
        {
            get { return fechaSincronizacionOcupacion; }
            set { SetValue(ref fechaSincronizacionOcupacion, value); }
        }

        string fechaSincronizacionFacturado;
        public string FechaSincronizacionFacturado
        {
            get { return fechaSincronizacionFacturado; }
            set { SetValue(ref fechaSincronizacionFacturado, value); }
        }

        string fechaSincronizacionDetalleTecnico;
        public string FechaSincronizacionDetalleTecnico
        {
            get { return fechaSincronizacionDetalleTecnico; }
            set { SetValue(ref fechaSincronizacionDetalleTecnico, value); }
        }

        string fechaSincronizacionDisponibilidad;
        public string FechaSincronizacionDisponibilidad
        {
            get { return fechaSincronizacionDisponibilidad; }
            set { SetValue(ref fechaSincronizacionDisponibilidad, value); }
        }

        string fechaSincronizacionOnline;
        public string FechaSincronizacionOnline
        {
            get { return fechaSincronizacionOnline; }
            set { SetValue(ref fechaSincronizacionOnline, value); }
        }

        public Command MostrarAjustesCommand { get; set; }
        public Command CargaLANNETRAAllDataCommand { get; set; }

        /// <summary>
        /// Starts with the single "Aggiorna" entry added in the constructor; its visibility follows
        /// IsVisible.
        /// </summary>
        public ObservableCollection<MiLista> Ajustes { get; set; }

        bool isVisible;
        bool isEnabledLayout;
        bool isRunning;

        /// <summary>
        /// Plain auto-property without SetValue, so changing it after binding does not update the
        /// view.
        /// </summary>
        public bool IsPhone { get; set; }
        public bool IsEnabledLayout
        {
            get { return isEnabledLayout; }
            set { SetValue(ref isEnabledLayout, value); }
        }
        public bool IsRunning
        {
            get { return isRunning; }
            set { SetValue(ref isRunning, value); }
        }
        /// <summary>
        /// Shows or hides the settings list; both MostrarAjustes and OcultarListAjustes flip it
        /// instead of setting a fixed value.
        /// </summary>
        public bool IsVisible
        {
            set { SetValue(ref isVisible, value); }
            get { return isVisible; }
        }

        /// <summary>
        /// Null until LoginViewModel's device check assigns the local or server device record;
        /// ChekStatusDeviceAsync stops early while it is null.
        /// </summary>
        public DispositivoLocalModel Dispositivo { get; set; }

        public UsuarioLocalModel Usuario { get; set; }

        /// <summary>
        /// The backing field is public, so writing it directly skips SetValue and the HomePage
        /// refresh done by the property setter.
        /// </summary>
        public ObservableCollection<SeguridadOpcionHotelLocalModel> seguridadOpcionHotel;
        public ObservableCollection<SeguridadOpcionHotelLocalModel> SeguridadOpcionHotel
        {
            get { return seguridadOpcionHotel; }
            set
            {
                SetValue(ref seguridadOpcionHotel, value);
                if (HomePage != null)
                {
                   HomePage.LoadSeguridadOpcionHotel();
                   // SetStyleNoNews is run on the thread pool and blocked on so the setter
                   // completes only after it finishes; it blocks the caller meanwhile.
                   Task.Run(() => { return HomePage.SetStyleNoNews(); }).Wait();
                }
            }
        }

        public string Version { get; set; }

        private static MainViewModel instance;

        /// <summary>
        /// When no instance exists, the constructor itself stores the new object as the instance,
        /// so later calls return the same one.
        /// </summary>
        public static MainViewModel GetInstance()
        {
            if (instance == null)
            {
                return new MainViewModel();
            }
            return instance;
        }

        public MainViewModel()
        {
            // Registered first so that GetInstance calls made during construction, as in
            // GetFechaSincAsync, return this object.
            instance = this;
            apiService = new ApiServices();
            DataService = new LANNETRA.Services.DataService();

            // The spinner starts on here and stays on until CargaDataLANNETRA or
            // CargaLANNETRAAllData clears it.
            IsRunning = true;

            // GetFechaSinc is async void, so the constructor carries on before the stored date is
            // read; FechaSincronizacion may be assigned after construction returns.
            GetFechaSinc();

            MostrarAjustesCommand = new Command(MostrarAjustes);
            CargaLANNETRAAllDataCommand = new Command(ReloadDataLANNETRA);

            Ajustes = new ObservableCollection<MiLista>();
            Ajustes.Add(new MiLista { TipoAjuste = "Aggiorna" });

            // AppVersion comes from the DeviceInfo plugin and is prefixed with the Italian label
            // shown in the view.
            Version = "Versione " + Plugin.DeviceInfo.CrossDeviceInfo.Current.AppVersion;
        }

        private void MostrarAjustes(object obj)
        {
            IsVisible = !IsVisible;
        }

        /// <summary>
        /// Toggles rather than hides, so calling it while the list is already hidden shows it.
        /// </summary>
        public void OcultarListAjustes()
        {
            IsVisible = !IsVisible;
        }

        private async void GetFechaSinc()
        {
            await GetFechaSincAsync();
        }

        private async Task GetFechaSincAsync()
        {
            // Last sync time is kept as the local parameter "FechaSincLANNETRA".
            var parametroLocal = await GetInstance().DataService.GetParametrosLocal("FechaSincLANNETRA");

            if (parametroLocal != null)
            {
                // Valor is copied as stored text without parsing; when the parameter is missing,
                // the previous value is kept.
                FechaSincronizacion = parametroLocal.Valor;
            }
        }
                

        public async Task VolverAtras()
        {
            // Pops the top page of the current MainPage's navigation stack; LoginViewModel
            // installs a NavigationPage as MainPage after sign-in.
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        public async void CargaDataLANNETRA()
        {
            try
            {
                // NoExistenDatos returns true when the parameter table is empty or unreadable, so a
                // full load runs only when no local data is found.
                var noExistenDatos = await NoExistenDatos();
                if (noExistenDatos)
                {
                    // The full load handles IsEnabledLayout and IsRunning itself, so this branch
                    // does not reset them.
                    await CargaLANNETRAAllData();
                }
                else
                {
                    await GetFechaSincAsync();
                    await Task.Delay(1000);
                    IsEnabledLayout = true;
                    IsRunning = false;
                }
            }
            catch (Exception ex)
            {
                // The one-second pause keeps the spinner visible before it is cleared; the error
                // is shown here because this method is async void and no caller can catch it.
                await Task.Delay(1000);
                IsRunning = false;
                IsEnabledLayout = true;
                MessageException.Show(ex);
            }
        }
        
        public async void ReloadDataLANNETRA()
        {
            try
            {
                // Runs from CargaLANNETRAAllDataCommand; the rethrow from CargaLANNETRAAllData
                // ends here and is shown to the user.
                await CargaLANNETRAAllData(); 
            } catch (Exception e) {
                MessageException.Show(e);
            }
        }

        public async Task CargaLANNETRAAllData()
        {
            try
            {
                // The layout is disabled for the whole download, so the user cannot start a second
                // load from the view while one runs.
                IsEnabledLayout = false;
                IsRunning = true;
                // GetDataAll returns the new sync time text; assigning it also pushes it to
                // HomePage.
                FechaSincronizacion = await LANNETRA.Services.UpdateOffLineDB.GetDataAll(false);
                await Task.Delay(1000);
                IsEnabledLayout = true;
                IsRunning = false;
            }
            catch (Exception ex)
            {
                // UI state is restored before rethrowing so that the caller's error message
                // appears over an enabled layout without the spinner.
                await Task.Delay(1000);
                IsRunning = false;
                IsEnabledLayout = true;
                throw ex;
            }
        }

        private async Task<bool> BorrarBase()
        {
            try
            {
                // The platform IPathService deletes the local database, and its boolean result is
                // returned unchanged; errors pass on to the caller.
                return await DependencyService.Get<IPathService>().DropDatabase();
            } catch (Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// True means no local parameters yet; an exception counts as no data
        /// too.
        /// </summary>
        private async Task<bool> NoExistenDatos()
        {
            // Starts as true so that the catch path reports missing data.
            bool sinDatos = true;
            try {

                var todosParametros = await DataService.GetAllParametrosLocal();
                // A null list and an empty list both count as no data: 0 rows keep true, while 3
                // rows set false.
                if (todosParametros != null && todosParametros.Count > 0)
                {
                    sinDatos = false;
                }

                return sinDatos;
            } catch (Exception) {
                return sinDatos;
            }
        }        
    }
}
