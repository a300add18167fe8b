/*
 * Refreshes the app's local database from the LANNETRA server and keeps the shared MainViewModel
 * in step with it. GetDataAll runs the full sequence. It checks the connection, confirms device
 * activation through UpdateDevice, makes a status call when the login token has expired, and
 * refreshes permissions through UpdateUser. It then sends one request whose result replaces eight
 * local tables, stamping a sync date for each section. The methods in the Subtablas region each
 * repeat the connection and token steps for a single section and then call that section's style
 * method on the home page. Every method reads or writes the MainViewModel singleton, and
 * DeleteAllTables clears the store and returns the app to the login page.
 */
using Newtonsoft.Json;
using LANNETRA.Common.Extensions;
using LANNETRA.Common.Helpers;
using LANNETRA.Common.Models;
using LANNETRA.Common.Models.Local;
using LANNETRA.Helpers;
using LANNETRA.Interfaces;
using LANNETRA.ViewModels;
using LANNETRA.Views;
using Plugin.DeviceInfo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LANNETRA.Services
{
    /// <summary>
    /// Has only static methods and no fields; all shared state (user, device, data service, home
    /// and login view models) lives on MainViewModel.GetInstance().
    /// </summary>
    public class UpdateOffLineDB
    {
        /// <summary>
        /// GetDataAll
        /// </summary>
        /// <returns></returns>
        public static async Task<string> GetDataAll(bool MostrarNotificacionNew = false)
        {
            // Full sync whose result is the date string also stored under FechaSincLANNETRA. With
            // MostrarNotificacionNew true the home page gets SetStyleNoNews. With false, the
            // default, each section whose news flag is not visible is stamped as read and
            // restyled. One ApiServices instance serves both the connection check and the data
            // request.
            ApiServices apiService = new ApiServices();
            try
            {
                // CheckConnection returns synchronously; when it fails, its Message becomes the
                // exception text, so nothing is sent and no local table is touched.
                Response response = apiService.CheckConnection();
                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }

                //Update Device
                await UpdateDevice();

                // UpdateDevice has already run and throws for a device the server rejects, so
                // these steps only run for an enabled device. The status call needs all three
                // conditions: a user, a non-empty token, and an expiry at or before the current
                // UTC time.
                if (MainViewModel.GetInstance().Usuario != null)
                {
                    if (!string.IsNullOrEmpty(MainViewModel.GetInstance().Usuario.Token))
                    {
                        // Example: expiry 09:59 UTC with UtcNow at 10:00 gives true and the status
                        // call runs; expiry 10:01 skips it. DateTime comparison looks only at the
                        // ticks, so the stored expiry is treated as a UTC time.
                        if (Convert.ToDateTime(MainViewModel.GetInstance().Usuario.FechaExpiracionToken) <= DateTime.UtcNow)
                        {
                            // The call is awaited, so the token type and token read for the
                            // request below are taken after it finishes.
                            await MainViewModel.GetInstance().LoginPage.ChekStatusDeviceAsync();
                        }
                    }
                }

                // UpdateUser reads Usuario.IdUsuario without a null check, so a null Usuario ends
                // the sync here with a NullReferenceException. The request below also dereferences
                // Usuario.
                await UpdateUser();

                string UrlAPIService = MainViewModel.GetInstance().UrlAPIService;
                // The base URL comes from the view model and the path prefix from application
                // resources. Every method in this class builds its call from these two values plus
                // a controller and a method path.
                string UrlPrefix = Application.Current.Resources["UrlPrefix"].ToString();
                string controller = "/lannetra";
                string methodo = "/GetLANNETRAAllData";

                // This overload is given no request model, only the token type and token; on
                // success its Result is cast to LANNETRAAllData below.
                response = await apiService.PostResponseTO<LANNETRAAllData>(   UrlAPIService,
                                                                                            UrlPrefix,
                                                                                            controller,
                                                                                            methodo,
                                                                                            MainViewModel.GetInstance().Usuario.TokenType,
                                                                                            MainViewModel.GetInstance().Usuario.Token);

                // A failed request throws before any table is cleared, so the previous local data
                // stays in place.
                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }
                

                // All eight tables are cleared before anything is inserted. If an insert below
                // throws, the tables not yet refilled stay empty and their sync keys keep their
                // earlier dates.
                await MainViewModel.GetInstance().DataService.DeleteAllFromTable("CompAnnoPrecLocalModel");
                await MainViewModel.GetInstance().DataService.DeleteAllFromTable("DayFattLocalModel");
                await MainViewModel.GetInstance().DataService.DeleteAllFromTable("DayTecnicoLocalModel");
                await MainViewModel.GetInstance().DataService.DeleteAllFromTable("PercOccLocalModel");
                await MainViewModel.GetInstance().DataService.DeleteAllFromTable("DisponibilitaLocalModel");
                await MainViewModel.GetInstance().DataService.DeleteAllFromTable("OnlineHotelLocalModel");
                await MainViewModel.GetInstance().DataService.DeleteAllFromTable("OnlineHotelTotalLocalModel");
                await MainViewModel.GetInstance().DataService.DeleteAllFromTable("PercOccPlusLocalModel");


                // The cast throws InvalidCastException if Result holds another type. A null Result
                // would instead fail at the first property read below.
                var data = (LANNETRAAllData)response.Result;

                // Each section is inserted and then its own sync key is written with the current
                // time, so each key records when that section was stored. The key names match the
                // ones the single-section methods below write.
                await MainViewModel.GetInstance().DataService.Insert(data.CompAnnoPrecLocalModel);
                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaSincCompAnnoPrec", ConvertTo.GetDateString(DateTime.Now));

                await MainViewModel.GetInstance().DataService.Insert(data.DayFattLocalModel);
                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaSincDayFatt", ConvertTo.GetDateString(DateTime.Now));

                await MainViewModel.GetInstance().DataService.Insert(data.DayTecnicoLocalModel);
                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaSincDayTecnico", ConvertTo.GetDateString(DateTime.Now));

                await MainViewModel.GetInstance().DataService.Insert(data.PercOccLocalModel);
                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaSincPercOcc", ConvertTo.GetDateString(DateTime.Now));

                await MainViewModel.GetInstance().DataService.Insert(data.DisponibilitaLocalModel);
                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaSincDisponibilita", ConvertTo.GetDateString(DateTime.Now));

                // Online hotel rows and their totals go to two tables but share one key,
                // FechaSincOnlineHotel, written only after both inserts.
                await MainViewModel.GetInstance().DataService.Insert(data.OnlineHotelLocalModel);
                await MainViewModel.GetInstance().DataService.Insert(data.OnlineHotelTotalLocalModel);

                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaSincOnlineHotel", ConvertTo.GetDateString(DateTime.Now));

                await MainViewModel.GetInstance().DataService.Insert(data.PercOccPlusLocalModel);
                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaSincPercOccPlus", ConvertTo.GetDateString(DateTime.Now));

                // One timestamp is taken and reused, so the stored "FechaSincLANNETRA" and the
                // returned value are identical.
                var now = DateTime.Now;
                string fecha = ConvertTo.GetDateString(now);
                
                // The overall key is written after every section, so it changes only when all the
                // inserts above have succeeded.
                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaSincLANNETRA", fecha);

                // Both branches skip the home page when HomePage is null, so a sync run before the
                // home page exists still returns the date.
                if (MostrarNotificacionNew)
                {
                    if (MainViewModel.GetInstance().HomePage != null)
                    {
                        // This branch writes no FechaLectura key; it only calls SetStyleNoNews.
                        await MainViewModel.GetInstance().HomePage.SetStyleNoNews();
                    }
                }
                else if (MainViewModel.GetInstance().HomePage != null)
                {
                    // The HomePage reference is read once into home for the six flag checks, while
                    // the style calls go back through the singleton.
                    HomePageViewModel home = MainViewModel.GetInstance().HomePage;
                    // The six sections follow one rule. When a section's IsVisibleNews flag is
                    // false, its FechaLectura key is stamped with the current time and its
                    // SetStyleNews method is called. A section whose flag is already true is left
                    // as it is.
                    if (!home.IsVisibleNewsFacturado)
                    {
                        await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaLecturaFacturado", ConvertTo.GetDateString(DateTime.Now));
                        await MainViewModel.GetInstance().HomePage.SetStyleNewsFacturado();
                    }
                    if (!home.IsVisibleNewsDatoTecnico)
                    {
                        await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaLecturaDatoTecnico", ConvertTo.GetDateString(DateTime.Now));
                        await MainViewModel.GetInstance().HomePage.SetStyleNewsDatoTecnico();
                    }
                    if (!home.IsVisibleNewsDisponibilidad)
                    {
                        await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaLecturaDisponibilidad", ConvertTo.GetDateString(DateTime.Now));
                        await MainViewModel.GetInstance().HomePage.SetStyleNewsDisponibilidad();
                    }
                    if (!home.IsVisibleNewsOnline)
                    {
                        await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaLecturaOnline", ConvertTo.GetDateString(DateTime.Now));
                        await MainViewModel.GetInstance().HomePage.SetStyleNewsOnline();
                    }
                    if (!home.IsVisibleNewsOcupacion)
                    {
                        await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaLecturaOcupacion", ConvertTo.GetDateString(DateTime.Now));
                        await MainViewModel.GetInstance().HomePage.SetStyleNewsOcupacion();
                    }
                    if (!home.IsVisibleNewsComparacion)
                    {
                        await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaLecturaComparacion", ConvertTo.GetDateString(DateTime.Now));
                        await MainViewModel.GetInstance().HomePage.SetStyleNewsComparacion();
                    }
                }

                // Matches the value stored under FechaSincLANNETRA; the per-section keys can be
                // slightly earlier, since each was stamped as its insert finished.
                return fecha;

            }
            catch (Exception ex)
            {
                // Every exception, including those built from Response messages, goes to the
                // caller; no method in this class shows errors to the user.
                throw ex;                
            }
        }

        /// <summary>
        /// UpdateUser
        /// </summary>
        /// <returns></returns>
        public static async Task UpdateUser()
        {
            // Fetches the user's permission levels and hotel permissions, copies them onto the
            // shared Usuario, and saves both locally. MainViewModel.Usuario must already be set,
            // since its id and token are read without checks.
            try
            {
                ApiServices apiService = new ApiServices();
                string UrlAPIService = MainViewModel.GetInstance().UrlAPIService;
                string UrlPrefix = Application.Current.Resources["UrlPrefix"].ToString();
                string controller = "/lannetra";
                string methodo = "/GetUserPermisos";

                // The request body carries only the user id, wrapped in IdUserModel.
                var idUserModel = new IdUserModel()
                {
                    IdUsuario = MainViewModel.GetInstance().Usuario.IdUsuario
                };

                Response response = await apiService.PostResponseTO<IdUserModel, UserResponse>( UrlAPIService,
                                                                                                                                UrlPrefix,
                                                                                                                                controller,
                                                                                                                                methodo,
                                                                                                                                idUserModel,
                                                                                                                                MainViewModel.GetInstance().Usuario.TokenType,
                                                                                                                                MainViewModel.GetInstance().Usuario.Token);

                // On failure the exception is thrown before Usuario is changed, so the in-memory
                // user keeps its previous levels.
                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }
                var usuarioResponse = (UserResponse)response.Result;
                // AspNetUsersLANNETRA supplies the seven level fields copied below; no other field
                // of the returned user record is read here.
                var usuariolocal = usuarioResponse.AspNetUsersLANNETRA;

                //Set Nivel Usuario
                MainViewModel.GetInstance().Usuario.Cons = usuariolocal.Cons;
                MainViewModel.GetInstance().Usuario.Nord = usuariolocal.Nord;
                MainViewModel.GetInstance().Usuario.Ovest = usuariolocal.Ovest;
                MainViewModel.GetInstance().Usuario.Stadio = usuariolocal.Stadio;
                MainViewModel.GetInstance().Usuario.Nivel1 = usuariolocal.Nivel1;
                MainViewModel.GetInstance().Usuario.Nivel2 = usuariolocal.Nivel2;
                MainViewModel.GetInstance().Usuario.Nivel3 = usuariolocal.Nivel3;

                // The save runs after all seven assignments, so the stored user row carries the
                // levels just received.
                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdateUsuario(MainViewModel.GetInstance().Usuario);

                //Hoteles permisos
                await MainViewModel.GetInstance().DataService.DeleteSeguridadOpcionHotelLocalModel();
                // The hotel permission table is cleared by the call just before this one and then
                // refilled from the response.
                await MainViewModel.GetInstance().DataService.Insert(usuarioResponse.SeguridadOpcionHotel);
                // The same list then seeds a new ObservableCollection on MainViewModel; the
                // constructor copies the items, so adding or removing items in one does not change
                // the other.
                MainViewModel.GetInstance().SeguridadOpcionHotel = new ObservableCollection<SeguridadOpcionHotelLocalModel>(usuarioResponse.SeguridadOpcionHotel);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// UpdateDevice
        /// </summary>
        /// <returns></returns>
        public static async Task UpdateDevice()
        {
            try
            {
                // Identifies this device to the server and throws an activation message if it is
                // not enabled. Otherwise it keeps the returned record in memory and in the local
                // device table. GetDataAll calls it before any user or data request.
                ApiServices apiService = new ApiServices();

                // The default id is the one CrossDeviceInfo reports; it is replaced only on
                // Android.
                string idDevice = CrossDeviceInfo.Current.Id;
                if (Device.RuntimePlatform == Device.Android)
                {
                    // With phone access granted, the platform IImeiService supplies the id.
                    // Without it the id is empty, so the request carries an empty IdDispositivo
                    // and any activation message shows an empty code.
                    if (await Permisos.AccesoTelefono())
                    {
                        idDevice = DependencyService.Get<IImeiService>().GetIMEI();
                    }
                    else
                    {
                        idDevice = string.Empty;
                    }
                }

                // The push notification token travels with the id and the manufacturer, model,
                // name and version read from CrossDeviceInfo.
                string tokenFCM = DependencyService.Get<INotificationService>().GetTokenNotification();

                string UrlAPIService = MainViewModel.GetInstance().UrlAPIService;
                string UrlPrefix = Application.Current.Resources["UrlPrefix"].ToString();
                string controller = "/lannetra";
                string methodo = "/GetStatusDevice";

                var deviceModel = new IdDispositivoModel()
                {
                    IdDispositivo = idDevice,
                    Marca = CrossDeviceInfo.Current.Manufacturer,
                    Modelo = CrossDeviceInfo.Current.Model,
                    Nombre = CrossDeviceInfo.Current.DeviceName,
                    Version = CrossDeviceInfo.Current.Version,
                    TokenFCM = tokenFCM
                };

                // Unlike the other requests in this class, this overload is given no token type or
                // token, only the device model.
                Response response = await apiService.PostResponse<IdDispositivoModel, DispositivoLocalModel>(   UrlAPIService,
                                                                                        UrlPrefix,
                                                                                        controller,
                                                                                        methodo,
                                                                                        deviceModel);

                // The message embeds idDevice as the activation code the user is asked to send on;
                // the same text is used for both rejection cases.
                if (!response.IsSuccess)
                {
                    throw new Exception("Il dispositivo non è abilitato!" +
                                                "\nCodice Attivazione: " + idDevice +
                                                "\nPer abilitarlo INVIA il codice all'amministratore");
                }
                // The cast result is checked for null and Activo before anything is stored.
                var data = (DispositivoLocalModel)response.Result;
                // A success response with no record counts as a device that is not enabled.
                if (data == null || !data.Activo)
                {
                    // Same message as above, for a device the server knows but has marked
                    // inactive, or does not return.
                    throw new Exception("Il dispositivo non è abilitato!" +
                                            "\nCodice Attivazione: " + idDevice +
                                            "\nPer abilitarlo INVIA il codice all'amministratore");
                }

                // Only an active record gets here. It becomes MainViewModel.Dispositivo, and its
                // IdUsuario and Usuario are then decrypted in place with KeyEncripter.Key before
                // the local device table is rewritten.
                MainViewModel.GetInstance().Dispositivo = data;
                MainViewModel.GetInstance().Dispositivo.IdUsuario = MainViewModel.GetInstance().Dispositivo.IdUsuario.DesencriptarCadenaDeCaracteres(KeyEncripter.Key);
                MainViewModel.GetInstance().Dispositivo.Usuario = MainViewModel.GetInstance().Dispositivo.Usuario.DesencriptarCadenaDeCaracteres(KeyEncripter.Key);                

                // The device table is cleared first and then given this record, so a rejected
                // device never reaches the table.
                await MainViewModel.GetInstance().DataService.DeleteAllDispositivoLocalModel<DispositivoLocalModel>();
                await MainViewModel.GetInstance().DataService.Insert(data);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        #region Subtablas

        /// <summary>
        /// GetDataFacturado
        /// </summary>
        /// <returns></returns>
        public static async Task GetDataFacturado()
        {
            // Refreshes only the DayFatt table. It repeats the connection and token steps of
            // GetDataAll but skips UpdateDevice and UpdateUser, so it relies on a device and user
            // set up earlier; Usuario is dereferenced for the request.
            ApiServices apiService = new ApiServices();
            try
            {
                Response response = apiService.CheckConnection();
                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }

                if (MainViewModel.GetInstance().Usuario != null)
                {
                    if (!string.IsNullOrEmpty(MainViewModel.GetInstance().Usuario.Token))
                    {
                        // Same expiry rule as in GetDataAll: the status call runs when the expiry
                        // is at or before UtcNow.
                        if (Convert.ToDateTime(MainViewModel.GetInstance().Usuario.FechaExpiracionToken) <= DateTime.UtcNow)
                        {
                            await MainViewModel.GetInstance().LoginPage.ChekStatusDeviceAsync();
                        }
                    }
                }

                string UrlAPIService = MainViewModel.GetInstance().UrlAPIService;
                string UrlPrefix = Application.Current.Resources["UrlPrefix"].ToString();
                string controller = "/lannetra";
                string methodo = "/GetDayFatt";

                // The result is cast below to List<DayFattLocalModel>, so any other type in Result
                // throws InvalidCastException.
                response = await apiService.PostResponseTO<List<DayFattLocalModel>>(   UrlAPIService,
                                                                                                                UrlPrefix,
                                                                                                                controller,
                                                                                                                methodo,
                                                                                                                MainViewModel.GetInstance().Usuario.TokenType,
                                                                                                                MainViewModel.GetInstance().Usuario.Token);

                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }

                var lista = (List<DayFattLocalModel>)response.Result;
                // Clearing comes after the success check, so a failed request leaves the old rows.
                // The sync key written after the insert is the same one GetDataAll writes.
                await MainViewModel.GetInstance().DataService.DeleteAllDayFattLocal<DayFattLocalModel>();
                await MainViewModel.GetInstance().DataService.Insert(lista);
                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaSincDayFatt", ConvertTo.GetDateString(DateTime.Now));

                // HomePage is used here without the null check GetDataAll makes; if it is null
                // this throws after the new rows and sync date have been saved.
                await MainViewModel.GetInstance().HomePage.SetStyleNewsFacturado();

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// GetDataDatoTecnico
        /// </summary>
        /// <returns></returns>
        public static async Task GetDataDatoTecnico()
        {
            // Same sequence as GetDataFacturado, for DayTecnico rows from /GetDayTecnico, stored
            // under FechaSincDayTecnico and ending with SetStyleNewsDatoTecnico.
            ApiServices apiService = new ApiServices();
            try
            {
                Response response = apiService.CheckConnection();
                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }

                if (MainViewModel.GetInstance().Usuario != null)
                {
                    if (!string.IsNullOrEmpty(MainViewModel.GetInstance().Usuario.Token))
                    {
                        if (Convert.ToDateTime(MainViewModel.GetInstance().Usuario.FechaExpiracionToken) <= DateTime.UtcNow)
                        {
                            await MainViewModel.GetInstance().LoginPage.ChekStatusDeviceAsync();
                        }
                    }
                }

                string UrlAPIService = MainViewModel.GetInstance().UrlAPIService;
                string UrlPrefix = Application.Current.Resources["UrlPrefix"].ToString();
                string controller = "/lannetra";
                string methodo = "/GetDayTecnico";

                response = await apiService.PostResponseTO<List<DayTecnicoLocalModel>>(   UrlAPIService,
                                                                                                                    UrlPrefix,
                                                                                                                    controller,
                                                                                                                    methodo,
                                                                                                                    MainViewModel.GetInstance().Usuario.TokenType,
                                                                                                                    MainViewModel.GetInstance().Usuario.Token);

                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }

                var lista = (List<DayTecnicoLocalModel>)response.Result;
                // Old rows are removed only once the new list has arrived.
                await MainViewModel.GetInstance().DataService.DeleteAllDayTecnicoLocal<DayTecnicoLocalModel>();
                await MainViewModel.GetInstance().DataService.Insert(lista);
                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaSincDayTecnico", ConvertTo.GetDateString(DateTime.Now));

                // Needs HomePage set; otherwise it throws after the data is already stored.
                await MainViewModel.GetInstance().HomePage.SetStyleNewsDatoTecnico();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// GetDataDisponibilidad
        /// </summary>
        /// <returns></returns>
        public static async Task GetDataDisponibilidad()
        {
            // Same sequence for Disponibilita rows from /GetDisponibilita, stored under
            // FechaSincDisponibilita and ending with SetStyleNewsDisponibilidad.
            ApiServices apiService = new ApiServices();
            try
            {
                Response response = apiService.CheckConnection();
                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }

                if (MainViewModel.GetInstance().Usuario != null)
                {
                    if (!string.IsNullOrEmpty(MainViewModel.GetInstance().Usuario.Token))
                    {
                        if (Convert.ToDateTime(MainViewModel.GetInstance().Usuario.FechaExpiracionToken) <= DateTime.UtcNow)
                        {
                            await MainViewModel.GetInstance().LoginPage.ChekStatusDeviceAsync();
                        }
                    }
                }

                string UrlAPIService = MainViewModel.GetInstance().UrlAPIService;
                string UrlPrefix = Application.Current.Resources["UrlPrefix"].ToString();
                string controller = "/lannetra";
                string methodo = "/GetDisponibilita";

                response = await apiService.PostResponseTO<List<DisponibilitaLocalModel>>(   UrlAPIService,
                                                                                                                    UrlPrefix,
                                                                                                                    controller,
                                                                                                                    methodo,
                                                                                                                    MainViewModel.GetInstance().Usuario.TokenType,
                                                                                                                    MainViewModel.GetInstance().Usuario.Token);

                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }

                var lista = (List<DisponibilitaLocalModel>)response.Result;
                // Clearing follows the success check, so the old rows survive a failed request.
                await MainViewModel.GetInstance().DataService.DeleteAllDisponibilitaLocal<DisponibilitaLocalModel>();
                await MainViewModel.GetInstance().DataService.Insert(lista);
                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaSincDisponibilita", ConvertTo.GetDateString(DateTime.Now));

                // Needs HomePage set; otherwise it throws after the rows and date have been saved.
                await MainViewModel.GetInstance().HomePage.SetStyleNewsDisponibilidad();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// GetDataOnline
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> GetDataOnline()
        {
            // Refreshes both online hotel tables from one /GetOnlineHotelPage response. The only
            // return is true, and every failure is thrown, so it never returns false.
            ApiServices apiService = new ApiServices();
            try
            {
                Response response = apiService.CheckConnection();
                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }

                if (MainViewModel.GetInstance().Usuario != null)
                {
                    if (!string.IsNullOrEmpty(MainViewModel.GetInstance().Usuario.Token))
                    {
                        if (Convert.ToDateTime(MainViewModel.GetInstance().Usuario.FechaExpiracionToken) <= DateTime.UtcNow)
                        {
                            await MainViewModel.GetInstance().LoginPage.ChekStatusDeviceAsync();
                        }
                    }
                }

                string UrlAPIService = MainViewModel.GetInstance().UrlAPIService;
                string UrlPrefix = Application.Current.Resources["UrlPrefix"].ToString();
                string controller = "/lannetra";
                string methodo = "/GetOnlineHotelPage";
                
                response = await apiService.PostResponseTO<OnlineHotelPageModel>(   UrlAPIService,
                                                                                                            UrlPrefix,
                                                                                                            controller,
                                                                                                            methodo,
                                                                                                            MainViewModel.GetInstance().Usuario.TokenType,
                                                                                                            MainViewModel.GetInstance().Usuario.Token);

                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }

                // OnlineHotelPageModel carries two lists, OnlineHotelModel and
                // OnlineHotelTotaleModel. Both tables are cleared before either is filled, and the
                // shared sync key is written only after both inserts.
                var data = (OnlineHotelPageModel)response.Result;
                await MainViewModel.GetInstance().DataService.DeleteAllOnlineHotelLocal<OnlineHotelLocalModel>();
                await MainViewModel.GetInstance().DataService.DeleteAllOnlineHotelTotalLocal<OnlineHotelTotalLocalModel>();

                await MainViewModel.GetInstance().DataService.Insert(data.OnlineHotelModel);
                await MainViewModel.GetInstance().DataService.Insert(data.OnlineHotelTotaleModel);
                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaSincOnlineHotel", ConvertTo.GetDateString(DateTime.Now));

                // Needs HomePage set; otherwise it throws after both tables have been refilled.
                await MainViewModel.GetInstance().HomePage.SetStyleNewsOnline();

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// GetDataOcupacion
        /// </summary>
        /// <returns></returns>
        public static async Task GetDataOcupacion()
        {
            // Same sequence for PercOcc rows from /GetPercOcc, stored under FechaSincPercOcc and
            // ending with SetStyleNewsOcupacion. Within this class only GetDataAll refreshes
            // PercOccPlus.
            ApiServices apiService = new ApiServices();
            try
            {
                Response response = apiService.CheckConnection();
                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }

                if (MainViewModel.GetInstance().Usuario != null)
                {
                    if (!string.IsNullOrEmpty(MainViewModel.GetInstance().Usuario.Token))
                    {
                        if (Convert.ToDateTime(MainViewModel.GetInstance().Usuario.FechaExpiracionToken) <= DateTime.UtcNow)
                        {
                            await MainViewModel.GetInstance().LoginPage.ChekStatusDeviceAsync();
                        }
                    }
                }

                string UrlAPIService = MainViewModel.GetInstance().UrlAPIService;
                string UrlPrefix = Application.Current.Resources["UrlPrefix"].ToString();
                string controller = "/lannetra";
                string methodo = "/GetPercOcc";

                response = await apiService.PostResponseTO<List<PercOccLocalModel>>(   UrlAPIService,
                                                                                                                UrlPrefix,
                                                                                                                controller,
                                                                                                                methodo,
                                                                                                                MainViewModel.GetInstance().Usuario.TokenType,
                                                                                                                MainViewModel.GetInstance().Usuario.Token);

                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }

                var lista = (List<PercOccLocalModel>)response.Result;
                // The old rows go only after a successful response.
                await MainViewModel.GetInstance().DataService.DeleteAllPercOcLocal<PercOccLocalModel>();
                await MainViewModel.GetInstance().DataService.Insert(lista);
                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaSincPercOcc", ConvertTo.GetDateString(DateTime.Now));

                await MainViewModel.GetInstance().HomePage.SetStyleNewsOcupacion();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// GetDataComparacion
        /// </summary>
        /// <returns></returns>
        public static async Task GetDataComparacion()
        {
            // Same sequence for CompAnnoPrec rows from /GetCompAnnoPrec, stored under
            // FechaSincCompAnnoPrec and ending with SetStyleNewsComparacion.
            ApiServices apiService = new ApiServices();
            try
            {
                Response response = apiService.CheckConnection();
                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }

                if (MainViewModel.GetInstance().Usuario != null)
                {
                    if (!string.IsNullOrEmpty(MainViewModel.GetInstance().Usuario.Token))
                    {
                        if (Convert.ToDateTime(MainViewModel.GetInstance().Usuario.FechaExpiracionToken) <= DateTime.UtcNow)
                        {
                            await MainViewModel.GetInstance().LoginPage.ChekStatusDeviceAsync();
                        }
                    }
                }

                string UrlAPIService = MainViewModel.GetInstance().UrlAPIService;
                string UrlPrefix = Application.Current.Resources["UrlPrefix"].ToString();
                string controller = "/lannetra";
                string methodo = "/GetCompAnnoPrec";

                response = await apiService.PostResponseTO<List<CompAnnoPrecLocalModel>>(   UrlAPIService,
                                                                                                                    UrlPrefix,
                                                                                                                    controller,
                                                                                                                    methodo, 
                                                                                                                    MainViewModel.GetInstance().Usuario.TokenType,
                                                                                                                    MainViewModel.GetInstance().Usuario.Token);

                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }

                var lista = (List<CompAnnoPrecLocalModel>)response.Result;
                // The old rows go only after a successful response; a null HomePage makes the
                // final style call throw once the data is saved.
                await MainViewModel.GetInstance().DataService.DeleteAllCompAnnoPrecLocal<CompAnnoPrecLocalModel>();
                await MainViewModel.GetInstance().DataService.Insert(lista);
                await MainViewModel.GetInstance().DataService.TransaccionInsertUpdate("FechaSincCompAnnoPrec", ConvertTo.GetDateString(DateTime.Now));

                await MainViewModel.GetInstance().HomePage.SetStyleNewsComparacion();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        /// <summary>
        /// DeleteAllTables
        /// </summary>
        /// <returns></returns>
        public static async Task DeleteAllTables()
        {
            // Clears the local store, installs a new LoginViewModel, and makes LoginPage the main
            // page, in that order. If DeleteAllTablas throws, neither the view model nor the page
            // is replaced, and the exception goes to the caller.
            try
            {
                await MainViewModel.GetInstance().DataService.DeleteAllTablas();
                // The view model is replaced before the page is created; the old LoginViewModel is
                // no longer reachable through MainViewModel.
                MainViewModel.GetInstance().LoginPage = new LoginViewModel();
                Application.Current.MainPage = new LoginPage();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
