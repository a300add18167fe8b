/*
 * Drives the start-up login screen: it identifies the device, decides whether it may enter, gets a
 * user session and then replaces the app's main page with the master page. ChekStatusDeviceAsync
 * first runs GetStatusDeviceAsync, which sets PuedeAcceder and may store the device on
 * MainViewModel. It then either reuses a cached local user whose token has not expired, or fetches
 * a token and the user's permissions from the API and saves them locally. Shared state lives on
 * MainViewModel.GetInstance(): Dispositivo, Usuario, SeguridadOpcionHotel and DataService. The
 * failure paths turn the retry flags on so the bound Reintentar command can restart the whole
 * sequence, and EnviarMail lets the user send the device id by mail.
 */
using LANNETRA.Common.Extensions;
using LANNETRA.Common.Helpers;
using LANNETRA.Common.Models;
using LANNETRA.Common.Models.Local;
using LANNETRA.Helpers;
using LANNETRA.Interfaces;
using LANNETRA.Services;
using LANNETRA.Views;
using Plugin.DeviceInfo;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LANNETRA.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        public Command ReintentarCommand { get; set; }

        private ApiServices apiService;
        private DataService dataService;

        public Command SendMailCommand { get; set; }

        private string iMEIDevice;
        /// <summary>
        /// Busy flag: Reintentar sets it true for a retry, and the check paths set it back to false
        /// when they finish.
        /// </summary>
        bool isRunning;
        public bool IsRunning
        {
            get { return isRunning; }
            set { SetValue(ref isRunning, value); }
        }

        /// <summary>
        /// Together with IsVisibleReintentar this controls the retry button: failures set both
        /// true, a successful device check leaves it enabled but hidden, and both are cleared while
        /// a check is in progress.
        /// </summary>
        bool isEnabledReintentar;
        public bool IsEnabledReintentar
        {
            get { return isEnabledReintentar; }
            set { SetValue(ref isEnabledReintentar, value); }
        }

        bool isVisibleReintentar;
        public bool IsVisibleReintentar
        {
            get { return isVisibleReintentar; }
            set { SetValue(ref isVisibleReintentar, value); }
        }

        /// <summary>
        /// Outcome of the device check, which ChekStatusDeviceAsync branches on. Paths of
        /// GetStatusDeviceAsync that return without setting it (empty device id, an exception)
        /// leave the value from the previous attempt in place.
        /// </summary>
        private bool puedeAcceder;
        public bool PuedeAcceder
        {
            get { return puedeAcceder; }
            set { SetValue(ref puedeAcceder, value); }
        }

        /// <summary>
        /// Greeting shown once a user is known, built as "Ciao " followed by the user's Nombre.
        /// </summary>
        private string usuarioNombre;
        public string UsuarioNombre
        {
            get { return usuarioNombre; }
            set { SetValue(ref usuarioNombre, value); }
        }

        public LoginViewModel()
        {
            apiService = new ApiServices();

            // The constructor needs MainViewModel to be available already, because it reads
            // DataService from it.
            dataService = MainViewModel.GetInstance().DataService;

            ReintentarCommand = new Command(Reintentar);
            SendMailCommand = new Command(EnviarMail);
        }

        /// <summary>
        /// Full login sequence, run in this order: device check, optional reuse of a cached
        /// session, connection check, token request, permission request, local save and navigation.
        /// Exceptions from any step, including API failures turned into exceptions, land in the
        /// catch at the end. That catch re-enables retry and reports the error through
        /// MessageException.ShowBackGround.
        /// </summary>
        public async Task ChekStatusDeviceAsync()
        {
            try
            {
                bool pendingCheckDevice = true;
                // Repeats while the device check reports more work pending, and hides the retry
                // controls before each attempt. GetStatusDeviceAsync returns false on each of its
                // paths, so as written one pass is made.
                do
                {
                    IsVisibleReintentar = false;
                    IsEnabledReintentar = false;
                    pendingCheckDevice = await GetStatusDeviceAsync();
                } while (pendingCheckDevice);

                if (PuedeAcceder)
                {
                    // The UpdateOffLineDB path of GetStatusDeviceAsync sets PuedeAcceder without
                    // assigning Dispositivo itself. Every later step needs Dispositivo.IdUsuario,
                    // so with no device the method stops here without touching the flags.
                    if (MainViewModel.GetInstance().Dispositivo == null)
                    {
                        return;
                    }
                    IsEnabledReintentar = false;
                    IsVisibleReintentar = false;

                    // buscar usuario local

                    UsuarioLocalModel usuarioLocal = await MainViewModel.GetInstance().DataService.GetUsuarioLocalModel(MainViewModel.GetInstance().Dispositivo.IdUsuario);
                    // A cached user only counts if it carries a token; otherwise the code falls
                    // through to the online login below.
                    if (usuarioLocal != null && !String.IsNullOrEmpty(usuarioLocal.Token))
                    {        
                        
                        UsuarioNombre = "Ciao " + usuarioLocal.Nombre;

                        // levantar opciones de seguridad

                        await Task.Delay(1000);
                        // Security options come from the local copy saved by the last online
                        // login, so this branch works without a connection.
                        var seguridadLocal = await MainViewModel.GetInstance().DataService.GetAllSeguridadOpcionHotel();
                        MainViewModel.GetInstance().SeguridadOpcionHotel = new System.Collections.ObjectModel.ObservableCollection<SeguridadOpcionHotelLocalModel>(seguridadLocal);

                        // The expiry was saved as text in the "yyyy-MM-dd HH:mm:ss" form written
                        // at the end of the online path, and it is parsed back here.
                        var fecha = Convert.ToDateTime(usuarioLocal.FechaExpiracionToken);

                        // Compared with UTC: a token stored with expiry 10:00:00 is reused at
                        // 09:59 UTC, and at 10:01 the flow goes online instead. An expired token
                        // falls through to the online steps rather than failing.
                        if (DateTime.UtcNow <= fecha)
                        {
                            await Task.Delay(1000);
                            IsVisibleReintentar = false;
                            IsEnabledReintentar = false;
                            IsRunning = false;

                            MainViewModel.GetInstance().Usuario = usuarioLocal;
                            MainViewModel.GetInstance().MasterPage = new MasterPageViewModel();

                            // MainPage is replaced on the UI thread because code after an await is
                            // not guaranteed to run there.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                Application.Current.MainPage = new NavigationPage(new MasterPage());
                            });

                            return;
                        }                       
                    }

                    // validamos conexión a internet

                    var connection = await apiService.CheckConnectionAsync();
                    // Without a connection the online login cannot go on. The message from
                    // CheckConnectionAsync is shown and the retry controls are turned on.
                    if (!connection.IsSuccess)
                    {
                        await Task.Delay(1000);
                        IsEnabledReintentar = true;
                        IsVisibleReintentar = true;
                        IsRunning = false;
                        PuedeAcceder = false;
                        await Application.Current.MainPage.DisplayAlert("ATTENZIONE", connection.Message, "OK");
                        return;
                    }

                    // token de la API Generica

                    var urlAPI = MainViewModel.GetInstance().UrlAPIService;
                    var pmh = "/lannetra";
                    var servicePrefix = "/token";
                    // The token endpoint is the API base URL followed by "/lannetra/token". It is
                    // requested with the device's user id and an empty third argument.
                    var urlToken = urlAPI + pmh + servicePrefix;
                    var token = await apiService.GetToken(urlToken, MainViewModel.GetInstance().Dispositivo.IdUsuario, string.Empty);

                    // A missing token or an empty AccessToken stops login with the
                    // device-not-authorized alert and with retry enabled.
                    if (token == null || string.IsNullOrEmpty(token.AccessToken))
                    {
                        await Task.Delay(1000);
                        IsEnabledReintentar = true;
                        IsVisibleReintentar = true;
                        IsRunning = false;
                        await Application.Current.MainPage.DisplayAlert("ATTENZIONE", "Il Dispositivo NON è autorizzato ad accedere ai dati", "OK");
                        return;
                    }

                    // obtenemos datos de usuario

                    if (!connection.IsSuccess)
                    {
                        await Task.Delay(1000);
                        IsEnabledReintentar = true;
                        IsVisibleReintentar = true;
                        IsRunning = false;
                        PuedeAcceder = false;
                        await Application.Current.MainPage.DisplayAlert("ATTENZIONE", connection.Message, "OK");
                        return;
                    }

                    urlAPI = MainViewModel.GetInstance().UrlAPIService;
                    // Unlike the token URL, the permissions call is passed to PostResponseTO as
                    // separate parts: the base URL, the "UrlPrefix" application resource,
                    // "/lannetra" and "/GetUserPermisos".
                    servicePrefix = Application.Current.Resources["UrlPrefix"].ToString();
                    var servicio = "/lannetra";
                    var controladorApiSeguridad = "/GetUserPermisos";
                    // The permissions lookup is keyed by the user name returned with the token,
                    // not by the device's IdUsuario.
                    var usuarioId = new IdUserModel()
                    {
                        IdUsuario = token.UserName,
                    };

                    // The request is authorised with the token type and access token just
                    // obtained.
                    var response = await apiService.PostResponseTO<IdUserModel, UserResponse>(urlAPI, servicePrefix, servicio, controladorApiSeguridad, usuarioId, token.TokenType, token.AccessToken);

                    // A failed call is turned into an exception, so the outer catch reports it and
                    // leaves retry enabled.
                    if (!response.IsSuccess)
                    {
                        await Task.Delay(1000);
                        IsEnabledReintentar = true;
                        IsVisibleReintentar = true;
                        IsRunning = false;
                        if (!response.IsSuccess)
                        {
                            throw new Exception(response.Message);
                        }
                    }

                    UserResponse uLANNETRA = (UserResponse)response.Result;
                    var usuario = uLANNETRA.AspNetUsersLANNETRA;

                    // IdNetUser is set to the device's user id, the same id the cached-login
                    // branch passes to GetUsuarioLocalModel on the next start.
                    usuario.IdNetUser = MainViewModel.GetInstance().Dispositivo.IdUsuario;
                    usuario.Token = token.AccessToken;
                    usuario.TokenType = token.TokenType;
                    // The expiry is saved as text in a fixed format so the cached-login branch can
                    // parse it with Convert.ToDateTime.
                    usuario.FechaExpiracionToken = token.Expires.ToString("yyyy-MM-dd HH:mm:ss");

                    // Deleting before inserting replaces the whole local set of security options,
                    // so options from an earlier login do not remain beside the new ones. The
                    // in-memory collection is rebuilt from the same list.
                    await MainViewModel.GetInstance().DataService.DeleteSeguridadOpcionHotelLocalModel();
                    await MainViewModel.GetInstance().DataService.Insert<SeguridadOpcionHotelLocalModel>(uLANNETRA.SeguridadOpcionHotel);
                    MainViewModel.GetInstance().SeguridadOpcionHotel = new System.Collections.ObjectModel.ObservableCollection<SeguridadOpcionHotelLocalModel>(uLANNETRA.SeguridadOpcionHotel);

                    UsuarioNombre = "Ciao " + usuario.Nombre;

                    await Task.Delay(500);
                    // The user, with token fields filled in, is saved locally before navigation so
                    // a later start can take the cached-login branch.
                    await MainViewModel.GetInstance().DataService.TransaccionInsertUpdateUsuario(usuario);
                    MainViewModel.GetInstance().Usuario = usuario;
                    MainViewModel.GetInstance().MasterPage = new MasterPageViewModel();
            
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Application.Current.MainPage = new NavigationPage(new MasterPage());
                    });
                    // The flags are reset after the page switch has been queued on the UI thread.
                    await Task.Delay(1000);
                    IsVisibleReintentar = false;
                    IsEnabledReintentar = false;
                    IsRunning = false;
                }
                else
                {           
                    // The device check did not grant access, so the retry controls are shown and
                    // the user can run the whole sequence again.
                    await Task.Delay(1000);
                    IsVisibleReintentar = true;
                    IsEnabledReintentar = true;
                    IsRunning = false;
                }
            }
            catch (Exception e)
            {
                // Catches errors from every step above, including API failures rethrown as
                // exceptions. ShowBackGround reports them and retry is re-enabled.
                await Task.Delay(1000);
                IsVisibleReintentar = true;
                IsEnabledReintentar = true;
                IsRunning = false;
                MessageException.ShowBackGround(e);
            }
        }
        
        /// <summary>
        /// Fire-and-forget wrapper for callers that cannot await. Because this is an async void
        /// method, a caller could not observe an escaping exception, so it is caught and shown
        /// here.
        /// </summary>
        public async void ChekStatusDevice()
        {
            try {
                await ChekStatusDeviceAsync();
            } catch (Exception e) {
                MessageException.Show(e);
            }
        }

        /// <summary>
        /// Decides whether this device may enter, and returns false on every path. With no
        /// connection, a cached device that is active and has a user id and FCM token is accepted
        /// at once. With a connection, that cached record is accepted only if its FechaSolicitud is
        /// more than an hour old; otherwise the device goes to UpdateOffLineDB.UpdateDevice. Errors
        /// are shown to the user and swallowed, not rethrown.
        /// </summary>
        private async Task<bool> GetStatusDeviceAsync()
        {
            try
            {
                // The platform device id is the key for the local device record and is also what
                // EnviarMailAsync sends.
                string idDevice = CrossDeviceInfo.Current.Id;

                // Without an id nothing can be looked up, so the user is warned and retry is
                // offered; PuedeAcceder is left unchanged.
                if (string.IsNullOrEmpty(idDevice))
                {
                    await Application.Current.MainPage.DisplayAlert("ATTENZIONE", "Errore nell'ottenere le informazioni sul dispositivo", "OK");
                    await Task.Delay(1000);
                    IsEnabledReintentar = true;
                    IsVisibleReintentar = true;
                    IsRunning = false;
                    return false;
                }

                // The connection is checked before the local lookup so both the offline and the
                // online branch can use the result.
                var connection = await apiService.CheckConnectionAsync();
                var dispositivoLocal = await MainViewModel.GetInstance().DataService.GetDispositivoLocalModel(idDevice);
                if (dispositivoLocal != null)
                {
                    if (!connection.IsSuccess)
                    {
                        if (dispositivoLocal.Activo && !String.IsNullOrEmpty(dispositivoLocal.IdUsuario) && !String.IsNullOrEmpty(dispositivoLocal.TokenFCM))
                        {
                            MainViewModel.GetInstance().Dispositivo = dispositivoLocal;
                            await Task.Delay(1000);
                            IsEnabledReintentar = true;
                            IsVisibleReintentar = false;
                            IsRunning = false;
                            PuedeAcceder = true;
                            return false;
                        }
                    }
                    else
                    {
                        if (dispositivoLocal.Activo && !String.IsNullOrEmpty(dispositivoLocal.IdUsuario) && !String.IsNullOrEmpty(dispositivoLocal.TokenFCM))
                        {
                            // Example: a record requested at 08:00 is reused online from just
                            // after 09:00. At 08:30 it is not, and the code goes on to update the
                            // device.
                            if ((dispositivoLocal.FechaSolicitud.AddHours(1) < DateTime.Now))
                            {
                                MainViewModel.GetInstance().Dispositivo = dispositivoLocal;
                                await Task.Delay(1000);
                                IsEnabledReintentar = true;
                                IsVisibleReintentar = false;
                                IsRunning = false;
                                PuedeAcceder = true;
                                return false;
                            }
                        }
                    }
                }

                // Reached when there is no usable cached record and no connection. Access is
                // refused and the connection message is shown, or an empty string if that message
                // is null.
                if (!connection.IsSuccess)
                {
                    await Task.Delay(1000);
                    IsEnabledReintentar = true;
                    IsVisibleReintentar = true;
                    IsRunning = false;
                    PuedeAcceder = false;
                    await Application.Current.MainPage.DisplayAlert("ATTENZIONE", connection.Message ?? "", "OK");
                    return false;
                }

                IsEnabledReintentar = false;
                IsVisibleReintentar = false;

                // Online with no usable cached record (missing, inactive, lacking a user id or FCM
                // token, or requested within the last hour). The device is updated before access
                // is granted, and failures land in the catch below.
                await UpdateOffLineDB.UpdateDevice();

                await Task.Delay(1000);
                IsEnabledReintentar = true;
                IsVisibleReintentar = false;
                IsRunning = false;
                PuedeAcceder = true;
                return false;
            }
            catch (Exception ex)
            {
                await Task.Delay(1000);
                IsEnabledReintentar = true;
                IsVisibleReintentar = true;
                IsRunning = false;
                // The alert and the mail that follows run on the UI thread. After the user taps
                // the button labelled "Condividi", EnviarMailAsync opens a mail with the device
                // id. The method returns false before the alert is dismissed.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert("ATTENZIONE", ex.Message, "Condividi");
                    await EnviarMailAsync();
                });
                return false;
            }
        }

        /// <summary>
        /// Variant of the device check that asks the server directly. On Android it uses the IMEI
        /// when phone access is granted. A cached active record with a user id and FCM token that
        /// is older than an hour is accepted without a request. Otherwise it posts the device
        /// details to "/GetStatusDevice", stores the returned record and grants access, and it
        /// rethrows errors after resetting the flags.
        /// </summary>
        private async Task<bool> GetStatusDevice()
        {
            try
            {
                string idDevice = CrossDeviceInfo.Current.Id;
                if (Device.RuntimePlatform == Device.Android)
                {
                    if (await Permisos.AccesoTelefono())
                    {
                        idDevice = DependencyService.Get<IImeiService>(DependencyFetchTarget.GlobalInstance).GetIMEI();
                    }
                    else
                    {
                        // Denied permission leaves the id empty, which the next check turns into
                        // the device-info error.
                        idDevice = string.Empty;
                    }
                }

                if (string.IsNullOrEmpty(idDevice))
                {
                    await Application.Current.MainPage.DisplayAlert("ATTENZIONE", "Errore nell'ottenere le informazioni sul dispositivo", "OK");
                    await Task.Delay(1000);
                    IsEnabledReintentar = true;
                    IsVisibleReintentar = true;
                    IsRunning = false;
                    return false;
                }

                var dispositivoLocal = await MainViewModel.GetInstance().DataService.GetDispositivoLocalModel(idDevice);
                if (dispositivoLocal != null && dispositivoLocal.Activo && !String.IsNullOrEmpty(dispositivoLocal.IdUsuario) && !String.IsNullOrEmpty(dispositivoLocal.TokenFCM))
                {
                    // Same one-hour age rule as the online branch of GetStatusDeviceAsync, but
                    // here it is applied before any connection check.
                    if (dispositivoLocal.FechaSolicitud < DateTime.Now.AddHours(-1))
                    {

                        MainViewModel.GetInstance().Dispositivo = dispositivoLocal;
                        await Task.Delay(1000);
                        IsEnabledReintentar = true;
                        IsVisibleReintentar = false;
                        IsRunning = false;
                        PuedeAcceder = true;
                        return false;
                    }
                }

                var connection = await apiService.CheckConnectionAsync();
                if (!connection.IsSuccess)
                {
                    await Task.Delay(1000);
                    IsEnabledReintentar = true;
                    IsVisibleReintentar = true;
                    IsRunning = false;
                    PuedeAcceder = false;
                    await Application.Current.MainPage.DisplayAlert("ATTENZIONE", connection.Message, "OK");
                    return false;
                }

                IsEnabledReintentar = false;
                IsVisibleReintentar = false;

                // The notification token is sent with the device details so the server record
                // carries the current FCM token.
                var tokenDevice = DependencyService.Get<INotificationService>(DependencyFetchTarget.GlobalInstance).GetTokenNotification();
                var url = MainViewModel.GetInstance().UrlAPIService;
                var urlPrefix = Application.Current.Resources["UrlPrefix"].ToString();
                var service = "/lannetra";

                var controllerApi = "/GetStatusDevice";

                var device = CrossDeviceInfo.Current;

                var dispositivo = new IdDispositivoModel()
                {
                    IdDispositivo = idDevice,                    
                    Marca = device.Manufacturer,
                    Modelo = device.Model,
                    Nombre = device.DeviceName,
                    Version = device.Version,
                    TokenFCM = tokenDevice
                };

                var response = await apiService.PostResponse<IdDispositivoModel, DispositivoLocalModel>(url, urlPrefix, service, controllerApi, dispositivo);

                // The failure becomes an exception that the catch below rethrows to the caller.
                if (!response.IsSuccess)
                {
                    await Task.Delay(1000);
                    IsEnabledReintentar = true;
                    IsVisibleReintentar = true;
                    IsRunning = false;
                    if (!response.IsSuccess)
                    {
                        throw new Exception(response.Message);
                    }
                }

                DispositivoLocalModel data = (DispositivoLocalModel)response.Result;
                // An inactive device is an error, and so is a success response with no record.
                if (data == null || !data.Activo)
                {
                    await Task.Delay(1000);
                    IsEnabledReintentar = true;
                    IsVisibleReintentar = true;
                    IsRunning = false;
                    throw new Exception("Il dispositivo non è attivo.");
                }

                MainViewModel.GetInstance().Dispositivo = data;
                // IdUsuario and Usuario are decrypted in place with KeyEncripter.Key. Dispositivo
                // and data are the same object, so the record inserted below holds the decrypted
                // values.
                MainViewModel.GetInstance().Dispositivo.IdUsuario = MainViewModel.GetInstance().Dispositivo.IdUsuario.DesencriptarCadenaDeCaracteres(KeyEncripter.Key);
                MainViewModel.GetInstance().Dispositivo.Usuario = MainViewModel.GetInstance().Dispositivo.Usuario.DesencriptarCadenaDeCaracteres(KeyEncripter.Key);

                // All local device records are deleted first, so only the latest server record
                // remains.
                await MainViewModel.GetInstance().DataService.DeleteAllDispositivoLocalModel<DispositivoLocalModel>();
                await MainViewModel.GetInstance().DataService.Insert<DispositivoLocalModel>(data);

                await Task.Delay(1000);
                IsEnabledReintentar = true;
                IsVisibleReintentar = false;
                IsRunning = false;
                PuedeAcceder = true;
                return false;
            }
            catch (Exception ex)
            {
                // The flags are reset before rethrowing, so the retry button is available
                // whichever caller handles the error.
                await Task.Delay(1000);
                IsEnabledReintentar = true;
                IsVisibleReintentar = true;
                IsRunning = false;
               throw ex;
            }
        }

        /// <summary>
        /// Command handler for the retry button. IsRunning shows the busy state for the whole
        /// sequence and is cleared one second after it finishes.
        /// </summary>
        public async void Reintentar()
        {
            try
            {
                IsRunning = true;
                await ChekStatusDeviceAsync();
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
        /// Command handler for SendMailCommand. It is async void, so errors are caught and shown
        /// here.
        /// </summary>
        private async void EnviarMail()
        {
            try
            {
                await EnviarMailAsync();
            }
            catch (Exception e) {
                MessageException.Show(e);
            }
        }

        /// <summary>
        /// Passes the subject "Attivazione LANNETRA" and the platform device id to
        /// Utility.SendEmail.
        /// </summary>
        private async Task EnviarMailAsync() 
        {
            await Common.Helpers.Utility.SendEmail("Attivazione LANNETRA", Plugin.DeviceInfo.CrossDeviceInfo.Current.Id);
        }
    }
}
