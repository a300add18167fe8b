using Plugin.DeviceInfo;
using LANNETRA.Common.Helpers;
using LANNETRA.Common.Models;
using LANNETRA.Common.Models.Local;
using LANNETRA.Helpers;
using LANNETRA.Services;
using LANNETRA.Views;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LANNETRA.ViewModels
{
    /// <summary>
    /// View model for the home screen's six report tiles. Each tile has an enabled flag from hotel
    /// access rights, plus a border colour and badge that mark data synced since the tile was last
    /// opened.
    /// </summary>
    public class HomePageViewModel : BaseViewModel
    {
        #region Services
        private ApiServices apiService;
        #endregion

        #region Atributes
        private string fSincronizacion;

        private Color borderColorNewsFacturado;
        private bool isVisibleNewsFacturado;

        private Color borderColorNewsDatoTecnico;
        private bool isVisibleNewsDatoTecnico;

        private Color borderColorNewsDisponibilidad;
        private bool isVisibleNewsDisponibilidad;

        private Color borderColorNewsOnline;
        private bool isVisibleNewsOnline;

        private Color borderColorNewsOcupacion;
        private bool isVisibleNewsOcupacion;

        private Color borderColorNewsComparacion;
        private bool isVisibleNewsComparacion;

        private bool isEnabledDiaFacturado;
        private bool isEnabledDiaTecnico;
        private bool isEnabledDisponibilidad;
        private bool isEnabledOnline;
        private bool isEnabledPorcentajeOcupacion;
        private bool isEnabledComparacionAnoAnterio;
        #endregion
        #region Properties
        public string FSincronizacion
        {
            get { return this.fSincronizacion; }
            set { SetValue(ref this.fSincronizacion, value); }
        }

        public Color BorderColorNewsFacturado
        {
            get { return this.borderColorNewsFacturado; }
            set { SetValue(ref this.borderColorNewsFacturado, value); }
        }
        public bool IsVisibleNewsFacturado
        {
            get { return this.isVisibleNewsFacturado; }
            set { SetValue(ref this.isVisibleNewsFacturado, value); }
        }

        public Color BorderColorNewsDatoTecnico
        {
            get { return this.borderColorNewsDatoTecnico; }
            set { SetValue(ref this.borderColorNewsDatoTecnico, value); }
        }
        public bool IsVisibleNewsDatoTecnico
        {
            get { return this.isVisibleNewsDatoTecnico; }
            set { SetValue(ref this.isVisibleNewsDatoTecnico, value); }
        }

        public Color BorderColorNewsDisponibilidad
        {
            get { return this.borderColorNewsDisponibilidad; }
            set { SetValue(ref this.borderColorNewsDisponibilidad, value); }
        }
        public bool IsVisibleNewsDisponibilidad
        {
            get { return this.isVisibleNewsDisponibilidad; }
            set { SetValue(ref this.isVisibleNewsDisponibilidad, value); }
        }

        public Color BorderColorNewsOnline
        {
            get { return this.borderColorNewsOnline; }
            set { SetValue(ref this.borderColorNewsOnline, value); }
        }
        public bool IsVisibleNewsOnline
        {
            get { return this.isVisibleNewsOnline; }
            set { SetValue(ref this.isVisibleNewsOnline, value); }
        }

        public Color BorderColorNewsOcupacion
        {
            get { return this.borderColorNewsOcupacion; }
            set { SetValue(ref this.borderColorNewsOcupacion, value); }
        }
        public bool IsVisibleNewsOcupacion
        {
            get { return this.isVisibleNewsOcupacion; }
            set { SetValue(ref this.isVisibleNewsOcupacion, value); }
        }

        public Color BorderColorNewsComparacion
        {
            get { return this.borderColorNewsComparacion; }
            set { SetValue(ref this.borderColorNewsComparacion, value); }
        }
        public bool IsVisibleNewsComparacion
        {
            get { return this.isVisibleNewsComparacion; }
            set { SetValue(ref this.isVisibleNewsComparacion, value); }
        }

        public bool IsEnabledDiaFacturado
        {
            get { return this.isEnabledDiaFacturado; }
            set { SetValue(ref this.isEnabledDiaFacturado, value); }
        }

        public bool IsEnabledDiaTecnico
        {
            get { return this.isEnabledDiaTecnico; }
            set { SetValue(ref this.isEnabledDiaTecnico, value); }
        }

        public bool IsEnabledDisponibilidad
        {
            get { return this.isEnabledDisponibilidad; }
            set { SetValue(ref this.isEnabledDisponibilidad, value); }
        }

        public bool IsEnabledOnline
        {
            get { return this.isEnabledOnline; }
            set { SetValue(ref this.isEnabledOnline, value); }
        }

        public bool IsEnabledPorcentajeOcupacion
        {
            get { return this.isEnabledPorcentajeOcupacion; }
            set { SetValue(ref this.isEnabledPorcentajeOcupacion, value); }
        }

        public bool IsEnabledComparacionAnoAnterio
        {
            get { return this.isEnabledComparacionAnoAnterio; }
            set { SetValue(ref this.isEnabledComparacionAnoAnterio, value); }
        }
        #endregion



        #region Constructors
        public HomePageViewModel()
        {
            this.apiService = new ApiServices();

            CargaFacturacionCommand = new Command(CargaFacturacion);
            CargaDatoTecnicoCommand = new Command(CargaDatoTecnico);
            CargaDisponibilidadCommand = new Command(CargaDisponibilidad);
            CargaOnlineCommand = new Command(CargaOnline);
            CargaOcupacionCommand = new Command(CargaOcupacion);
            CargaComparacionCommand = new Command(CargaComparacion);

            // Taken from the last sync date when the page is built; later syncs push the new date
            // here through MainViewModel.FechaSincronizacion's setter.
            this.FSincronizacion = MainViewModel.GetInstance().FechaSincronizacion;

            // Tile enablement must be set before the news styles run: each SetStyleNews* method
            // returns early with the tile's default border and no badge when its IsEnabled flag is
            // false, so calling SetStyleNoNews first would hide every badge.
            LoadSeguridadOpcionHotel();
            // Blocks the constructor until all six news styles are computed, so the page binds
            // with final border colours and badges. Task.Run moves the awaits off the calling
            // thread before waiting on them.
            Task.Run(() => SetStyleNoNews()).Wait();

            // Started only after the styles are set. The styles computed above reflect the sync
            // dates stored locally at construction time, not any data this call loads.
            MainViewModel.GetInstance().CargaDataLANNETRA();
        }
        #endregion


        #region Commands
        public Xamarin.Forms.Command CargaFacturacionCommand { get; set; }
        public Xamarin.Forms.Command CargaDatoTecnicoCommand { get; set; }
        public Xamarin.Forms.Command CargaDisponibilidadCommand { get; set; }
        public Xamarin.Forms.Command CargaOnlineCommand { get; set; }
        public Xamarin.Forms.Command CargaOcupacionCommand { get; set; }
        public Xamarin.Forms.Command CargaComparacionCommand { get; set; }

        /// <summary>
        /// Shared flow for every tile command: check page access, create the report's view model,
        /// store the read time, refresh this tile's badge, then navigate. The busy indicator is
        /// cleared on every exit path, including the access-denied path and the catch block.
        /// </summary>
        private async void CargaFacturacion(object obj)
        {
            try {
                MainViewModel.GetInstance().IsRunning = true;

                // Access is checked again against the data service on every tap, separately from
                // the IsEnabled flags loaded once when this page was built.
                bool accesoPage = await MainViewModel.GetInstance().DataService.AccesoPage((int)PosiblePage.FacturadoPage);
                if (!accesoPage) {
                    await Application.Current.MainPage.DisplayAlert("LANNETRA", "Senza accesso a questa opzione", "OK");
                    await Task.Delay(1000);
                    MainViewModel.GetInstance().IsRunning = false;
                    return;
                }

                // The target view model is created and stored in MainViewModel before the page is
                // pushed. The new page is constructed with no arguments, so it has to read its
                // view model from there.
                MainViewModel.GetInstance().FacturadoPage = new FacturadoPageViewModel();
                await Task.Delay(100);

                // The read time must be saved before the badge is recomputed. The saved time is
                // now later than any earlier sync time, which clears this tile's badge.
                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaLecturaFacturado", ConvertTo.GetDateString(DateTime.Now));
                await SetStyleNewsFacturado();

                // Only this tile passes the animated flag explicitly. The other tiles use
                // PushAsync's default overload.
                await Application.Current.MainPage.Navigation.PushAsync(new FacturadoPage(), true);
                // Keeps the busy indicator up briefly after navigation. The same delay runs before
                // it is cleared on the denied path and in the catch block.
                await Task.Delay(1000);
                MainViewModel.GetInstance().IsRunning = false;
            }
            catch (Exception ex) {
                await Task.Delay(1000);
                MainViewModel.GetInstance().IsRunning = false;
                MessageException.Show(ex);
            }
        }

        private async void CargaDatoTecnico(object obj)
        {
            try {
                MainViewModel.GetInstance().IsRunning = true;

                bool accesoPage = await MainViewModel.GetInstance().DataService.AccesoPage((int)PosiblePage.DatoTecnicoPage);
                if (!accesoPage) {
                    await Application.Current.MainPage.DisplayAlert("LANNETRA", "Senza accesso a questa opzione", "OK");
                    await Task.Delay(1000);
                    MainViewModel.GetInstance().IsRunning = false;
                    return;
                }

                MainViewModel.GetInstance().TecnicoPage = new TecnicoPageViewModel();
                await Task.Delay(100);

                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaLecturaDatoTecnico", ConvertTo.GetDateString(DateTime.Now));
                await SetStyleNewsDatoTecnico();

                await Application.Current.MainPage.Navigation.PushAsync(new TecnicoPage());
                await Task.Delay(1000);
                MainViewModel.GetInstance().IsRunning = false;
            }
            catch (Exception ex) {
                await Task.Delay(1000);
                MainViewModel.GetInstance().IsRunning = false;
                MessageException.Show(ex);
            }
        }

        private async void CargaDisponibilidad(object obj)
        {
            try {
                MainViewModel.GetInstance().IsRunning = true;

                bool accesoPage = await MainViewModel.GetInstance().DataService.AccesoPage((int)PosiblePage.DisponibilidadPage);
                if (!accesoPage) {
                    await Application.Current.MainPage.DisplayAlert("LANNETRA", "Senza accesso a questa opzione", "OK");
                    await Task.Delay(1000);
                    MainViewModel.GetInstance().IsRunning = false;
                    return;
                }

                MainViewModel.GetInstance().DisponibilidadPage = new DisponibilidadPageViewModel();
                await Task.Delay(100);

                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaLecturaDisponibilidad", ConvertTo.GetDateString(DateTime.Now));
                await SetStyleNewsDisponibilidad();

                await Application.Current.MainPage.Navigation.PushAsync(new DisponibilidadPage());

                await Task.Delay(1000);
                MainViewModel.GetInstance().IsRunning = false;
            }
            catch (Exception ex) {
                await Task.Delay(1000);
                MainViewModel.GetInstance().IsRunning = false;
                MessageException.Show(ex);
            }
        }

        private async void CargaOnline(object obj)
        {
            try {
                MainViewModel.GetInstance().IsRunning = true;

                bool accesoPage = await MainViewModel.GetInstance().DataService.AccesoPage((int)PosiblePage.OnlinePage);
                if (!accesoPage) {
                    await Application.Current.MainPage.DisplayAlert("LANNETRA", "Senza accesso a questa opzione", "OK");
                    await Task.Delay(1000);
                    MainViewModel.GetInstance().IsRunning = false;
                    return;
                }

                MainViewModel.GetInstance().OnlinePage = new OnlinePageViewModel();
                await Task.Delay(100);

                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaLecturaOnline", ConvertTo.GetDateString(DateTime.Now));
                await SetStyleNewsOnline();

                await Application.Current.MainPage.Navigation.PushAsync(new OnlinePage());

                await Task.Delay(1000);
                MainViewModel.GetInstance().IsRunning = false;
            }
            catch (Exception ex) {
                await Task.Delay(1000);
                MainViewModel.GetInstance().IsRunning = false;
                MessageException.Show(ex);
            }
        }

        private async void CargaOcupacion(object obj)
        {
            try {
                MainViewModel.GetInstance().IsRunning = true;

                bool accesoPage = await MainViewModel.GetInstance().DataService.AccesoPage((int)PosiblePage.OcupacionPage);
                if (!accesoPage) {
                    await Application.Current.MainPage.DisplayAlert("LANNETRA", "Senza accesso a questa opzione", "OK");
                    await Task.Delay(1000);
                    MainViewModel.GetInstance().IsRunning = false;
                    return;
                }

                MainViewModel.GetInstance().OcupacionPage = new OcupacionPageViewModel();
                await Task.Delay(100);

                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaLecturaOcupacion", ConvertTo.GetDateString(DateTime.Now));
                await SetStyleNewsOcupacion();

                await Application.Current.MainPage.Navigation.PushAsync(new OcupacionPage());

                await Task.Delay(1000);
                MainViewModel.GetInstance().IsRunning = false;
            }
            catch (Exception ex) {
                await Task.Delay(1000);
                MainViewModel.GetInstance().IsRunning = false;
                MessageException.Show(ex);
            }
        }

        private async void CargaComparacion(object obj)
        {
            try {
                MainViewModel.GetInstance().IsRunning = true;

                bool accesoPage = await MainViewModel.GetInstance().DataService.AccesoPage((int)PosiblePage.ComparacionPage);
                if (!accesoPage) {
                    await Application.Current.MainPage.DisplayAlert("LANNETRA", "Senza accesso a questa opzione", "OK");
                    await Task.Delay(1000);
                    MainViewModel.GetInstance().IsRunning = false;
                    return;
                }

                MainViewModel.GetInstance().ComparacionPage = new ComparacionPageViewModel();
                await Task.Delay(100);

                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaLecturaComparacion", ConvertTo.GetDateString(DateTime.Now));
                await SetStyleNewsComparacion();

                await Application.Current.MainPage.Navigation.PushAsync(new ComparacionPage());

                await Task.Delay(1000);
                MainViewModel.GetInstance().IsRunning = false;
            }
            catch (Exception ex) {
                await Task.Delay(1000);
                MainViewModel.GetInstance().IsRunning = false;
                MessageException.Show(ex);
            }
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Starts all six style updates before awaiting any of them, so their local lookups can
        /// overlap. Each method catches its own exceptions, so WhenAll here never faults because
        /// one tile failed.
        /// </summary>
        public async System.Threading.Tasks.Task SetStyleNoNews()
        {
            var taskFacturado = SetStyleNewsFacturado();
            var taskTecnico = SetStyleNewsDatoTecnico();
            var taskDisponibilidad = SetStyleNewsDisponibilidad();
            var taskOnline = SetStyleNewsOnline();
            var taskOcupacion = SetStyleNewsOcupacion();
            var taskComparacion = SetStyleNewsComparacion();

            await Task.WhenAll(
                taskFacturado,
                taskTecnico,
                taskDisponibilidad,
                taskOnline,
                taskOcupacion,
                taskComparacion
            );
        }
        /// <summary>
        /// Flags the billing tile as new when it has never been read, or when its last read time is
        /// earlier than the last billing sync time. The orange border and the visible badge always
        /// change together.
        /// </summary>
        public async Task SetStyleNewsFacturado()
        {
            try {
                // The default border is reset before any lookup. A disabled tile, or an exception
                // from the lookups or date parsing, therefore leaves the tile unflagged rather
                // than showing a stale badge. This tile and the comparison tile use a different
                // default colour than the other four.
                this.BorderColorNewsFacturado = Color.FromHex("#B89748");
                this.IsVisibleNewsFacturado = false;
                // This reads the backing field, while the other five style methods read the
                // IsEnabled property. Both return the same value because the property getter
                // returns the field unchanged.
                if (!this.isEnabledDiaFacturado) { return; }

                var infoLectura = await MainViewModel.GetInstance().DataService.GetParametrosLocal("FechaLecturaFacturado");
                var infoActualizacion = await MainViewModel.GetInstance().DataService.GetParametrosLocal("FechaSincDayFatt");

                // No read date stored means the tile has never been opened, so it is flagged as
                // new even when no sync date exists yet.
                if (infoLectura == null) {
                    this.BorderColorNewsFacturado = Color.FromHex("#E66000");
                    this.IsVisibleNewsFacturado = true;
                    return;
                }

                // A missing sync date leaves the tile in its default style. A date that is not
                // exactly in the "dd-MM-yyyy HH:mm:ss" form throws, and the catch keeps the
                // default style. Example: read "05-03-2024 10:00:00" and sync "05-03-2024
                // 10:30:00" flag the tile as new.
                if (infoLectura != null && infoActualizacion != null) {
                    if (DateTime.ParseExact(infoLectura.Valor, "dd-MM-yyyy HH:mm:ss", null) < DateTime.ParseExact(infoActualizacion.Valor, "dd-MM-yyyy HH:mm:ss", null)) {
                        this.BorderColorNewsFacturado = Color.FromHex("#E66000");
                        this.IsVisibleNewsFacturado = true;
                    }
                }
            }
            catch (Exception ex) {
            }
        }
        public async Task SetStyleNewsDatoTecnico()
        {
            try {
                this.BorderColorNewsDatoTecnico = Color.FromHex("#C6C6C6");
                this.IsVisibleNewsDatoTecnico = false;
                if (!this.IsEnabledDiaTecnico) { return; }

                var infoLectura = await MainViewModel.GetInstance().DataService.GetParametrosLocal("FechaLecturaDatoTecnico");
                var infoActualizacion = await MainViewModel.GetInstance().DataService.GetParametrosLocal("FechaSincDayTecnico");

                if (infoLectura == null) {
                    this.BorderColorNewsDatoTecnico = Color.FromHex("#E66000");
                    this.IsVisibleNewsDatoTecnico = true;
                    return;
                }

                if (infoLectura != null && infoActualizacion != null) {
                    if (DateTime.ParseExact(infoLectura.Valor, "dd-MM-yyyy HH:mm:ss", null) < DateTime.ParseExact(infoActualizacion.Valor, "dd-MM-yyyy HH:mm:ss", null)) {
                        this.BorderColorNewsDatoTecnico = Color.FromHex("#E66000");
                        this.IsVisibleNewsDatoTecnico = true;
                    }
                }
            }
            catch (Exception ex) {
            }
        }
        public async Task SetStyleNewsDisponibilidad()
        {
            try {
                this.BorderColorNewsDisponibilidad = Color.FromHex("#C6C6C6");
                this.IsVisibleNewsDisponibilidad = false;
                if (!this.IsEnabledDisponibilidad) { return; }

                var infoLectura = await MainViewModel.GetInstance().DataService.GetParametrosLocal("FechaLecturaDisponibilidad");
                var infoActualizacion = await MainViewModel.GetInstance().DataService.GetParametrosLocal("FechaSincDisponibilita");

                if (infoLectura == null) {
                    this.BorderColorNewsDisponibilidad = Color.FromHex("#E66000");
                    this.IsVisibleNewsDisponibilidad = true;
                    return;
                }

                if (infoLectura != null && infoActualizacion != null) {
                    if (DateTime.ParseExact(infoLectura.Valor, "dd-MM-yyyy HH:mm:ss", null) < DateTime.ParseExact(infoActualizacion.Valor, "dd-MM-yyyy HH:mm:ss", null)) {
                        this.BorderColorNewsDisponibilidad = Color.FromHex("#E66000");
                        this.IsVisibleNewsDisponibilidad = true;
                    }
                }
            }
            catch (Exception ex) {
            }
        }
        public async Task SetStyleNewsOnline()
        {
            try {
                this.BorderColorNewsOnline = Color.FromHex("#C6C6C6");
                this.IsVisibleNewsOnline = false;
                if (!this.IsEnabledOnline) { return; }

                var infoLectura = await MainViewModel.GetInstance().DataService.GetParametrosLocal("FechaLecturaOnline");
                var infoActualizacion = await MainViewModel.GetInstance().DataService.GetParametrosLocal("FechaSincOnlineHotel");

                if (infoLectura == null) {
                    this.BorderColorNewsOnline = Color.FromHex("#E66000");
                    this.IsVisibleNewsOnline = true;
                    return;
                }

                if (infoLectura != null && infoActualizacion != null) {
                    if (DateTime.ParseExact(infoLectura.Valor, "dd-MM-yyyy HH:mm:ss", null) < DateTime.ParseExact(infoActualizacion.Valor, "dd-MM-yyyy HH:mm:ss", null)) {
                        this.BorderColorNewsOnline = Color.FromHex("#E66000");
                        this.IsVisibleNewsOnline = true;
                    }
                }
            }
            catch (Exception ex) {
            }
        }
        public async Task SetStyleNewsOcupacion()
        {
            try {
                this.BorderColorNewsOcupacion = Color.FromHex("#C6C6C6");
                this.IsVisibleNewsOcupacion = false;
                if (!this.IsEnabledPorcentajeOcupacion) { return; }

                var infoLectura = await MainViewModel.GetInstance().DataService.GetParametrosLocal("FechaLecturaOcupacion");
                var infoActualizacion = await MainViewModel.GetInstance().DataService.GetParametrosLocal("FechaSincPercOcc");

                if (infoLectura == null) {
                    this.BorderColorNewsOcupacion = Color.FromHex("#E66000");
                    this.IsVisibleNewsOcupacion = true;
                    return;
                }

                if (infoLectura != null && infoActualizacion != null) {
                    if (DateTime.ParseExact(infoLectura.Valor, "dd-MM-yyyy HH:mm:ss", null) < DateTime.ParseExact(infoActualizacion.Valor, "dd-MM-yyyy HH:mm:ss", null)) {
                        this.BorderColorNewsOcupacion = Color.FromHex("#E66000");
                        this.IsVisibleNewsOcupacion = true;
                    }
                }
            }
            catch (Exception ex) {
            }
        }
        public async Task SetStyleNewsComparacion()
        {
            try {
                this.BorderColorNewsComparacion = Color.FromHex("#B89748");
                this.IsVisibleNewsComparacion = false;
                if (!this.IsEnabledComparacionAnoAnterio) { return; }

                var infoLectura = await MainViewModel.GetInstance().DataService.GetParametrosLocal("FechaLecturaComparacion");
                var infoActualizacion = await MainViewModel.GetInstance().DataService.GetParametrosLocal("FechaSincCompAnnoPrec");

                if (infoLectura == null) {
                    this.BorderColorNewsComparacion = Color.FromHex("#E66000");
                    this.IsVisibleNewsComparacion = true;
                    return;
                }

                if (infoLectura != null && infoActualizacion != null) {
                    if (DateTime.ParseExact(infoLectura.Valor, "dd-MM-yyyy HH:mm:ss", null) < DateTime.ParseExact(infoActualizacion.Valor, "dd-MM-yyyy HH:mm:ss", null)) {
                        this.BorderColorNewsComparacion = Color.FromHex("#E66000");
                        this.IsVisibleNewsComparacion = true;
                    }
                }
            }
            catch (Exception ex) {
            }
        }
        /// <summary>
        /// A tile is enabled only when the hotel's security list holds at least one entry for that
        /// page option with access granted. Each flag is cleared before its check, so an option
        /// missing from the list ends up disabled.
        /// </summary>
        public void LoadSeguridadOpcionHotel()
        {
            try {
                int opcion = 0;

                //Facturacion
                opcion = (int)PosiblePage.FacturadoPage;
                // Any number of matching entries counts as access, so duplicate entries for the
                // same option do no harm.
                var valida1 = MainViewModel.GetInstance().SeguridadOpcionHotel.Where(w => w.SOH_OPCION == opcion && w.SOH_ACCESO).ToList();
                this.IsEnabledDiaFacturado = false;
                if (valida1.Count > 0) { this.IsEnabledDiaFacturado = true; }

                //Dato Tecnico
                opcion = (int)PosiblePage.DatoTecnicoPage;
                var valida2 = MainViewModel.GetInstance().SeguridadOpcionHotel.Where(w => w.SOH_OPCION == opcion && w.SOH_ACCESO).ToList();
                this.IsEnabledDiaTecnico = false;
                if (valida2.Count > 0) { this.IsEnabledDiaTecnico = true; }

                //Disponibilidad
                opcion = (int)PosiblePage.DisponibilidadPage;
                var valida3 = MainViewModel.GetInstance().SeguridadOpcionHotel.Where(w => w.SOH_OPCION == opcion && w.SOH_ACCESO).ToList();
                this.IsEnabledDisponibilidad = false;
                if (valida3.Count > 0) { this.IsEnabledDisponibilidad = true; }

                //Online
                opcion = (int)PosiblePage.OnlinePage;
                var valida4 = MainViewModel.GetInstance().SeguridadOpcionHotel.Where(w => w.SOH_OPCION == opcion && w.SOH_ACCESO).ToList();
                this.IsEnabledOnline = false;
                if (valida4.Count > 0) { this.IsEnabledOnline = true; }

                //Porcentaje de ocupación
                opcion = (int)PosiblePage.OcupacionPage;
                var valida5 = MainViewModel.GetInstance().SeguridadOpcionHotel.Where(w => w.SOH_OPCION == opcion && w.SOH_ACCESO).ToList();
                this.IsEnabledPorcentajeOcupacion = false;
                if (valida5.Count > 0) { this.IsEnabledPorcentajeOcupacion = true; }

                //Comparación año anterior
                opcion = (int)PosiblePage.ComparacionPage;
                var valida6 = MainViewModel.GetInstance().SeguridadOpcionHotel.Where(w => w.SOH_OPCION == opcion && w.SOH_ACCESO).ToList();
                this.IsEnabledComparacionAnoAnterio = false;
                if (valida6.Count > 0) { this.IsEnabledComparacionAnoAnterio = true; }
            }
            catch (Exception) {
            }
        }
        #endregion
    }
}
