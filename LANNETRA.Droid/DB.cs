/*
 * Keeps a local SQLite cache on Android in step with a remote hotel-data API. The constructor
 * opens the database and blocks while it loads the device row matching the IMEI and then that
 * device's user, whose token every authenticated call sends. Each GetData method posts to one
 * endpoint, throws on failure, empties the matching table, inserts the returned rows and stamps
 * the sync time in ParametrosLocalModel. UpdateUser refreshes the cached user and the permission
 * rows that AccesoPage reads. Usuario is shared by all calls, and enProceso stops overlapping
 * online refreshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LANNETRA.Common.Helpers;
using LANNETRA.Common.Models;
using LANNETRA.Common.Models.Local;
using LANNETRA.Services;
using LANNETRA.Droid.Implementations;
using LANNETRA.Droid.Services;
using SQLite;

namespace LANNETRA.Droid
{
    public class DB
    {
        /// <summary>
        /// Single async connection opened in the constructor and shared by every query, insert,
        /// update and delete in this class.
        /// </summary>
        SQLiteAsyncConnection connectionDB;
        /// <summary>
        /// Set and cleared only by GetDataOnline; the check and the set both run before its first
        /// await, so a second call that starts while one is still awaiting returns at once instead
        /// of clearing the tables twice.
        /// </summary>
        private bool enProceso = false;
        /// <summary>
        /// Loaded once in SetData; its TokenType and Token go with every authenticated request, and
        /// UpdateUser changes this same object in place before saving it.
        /// </summary>
        private UsuarioLocalModel Usuario;
        /// <summary>
        /// Device row found by IMEI in SetData; its IdUsuario picks which user row is loaded.
        /// </summary>
        private DispositivoLocalModel Dispositivo;
        private ImeiService imeiService;

        /// <summary>
        /// Base address, API prefix and controller path are passed to every ApiServices call along
        /// with an endpoint name such as "/GetDayFatt".
        /// </summary>
        private string url = "http://localhost:5080";
        private string prefix = "/lannetra/api";
        private string controler = "/lannetra";

        /// <summary>
        /// Construction does database I/O and blocks the calling thread until SetData finishes.
        /// </summary>
        public DB()
        {
            imeiService = new ImeiService();
            PathService pathService = new PathService();
            string databasePath = pathService.GetDatabasePath();
            connectionDB = new SQLiteAsyncConnection(databasePath, true);
            // Wait makes construction synchronous; any exception thrown in SetData reaches the
            // caller wrapped in an AggregateException.
            SetData().Wait();
        }

        /// <summary>
        /// Order matters because the user lookup needs the device's IdUsuario. If no device row
        /// matches the IMEI, Dispositivo is null and reading IdUsuario throws. If no user row
        /// matches, Usuario stays null and later calls that read its token fail.
        /// </summary>
        private async Task SetData()
        {
            Dispositivo = await GetDispositivoLocalModel(imeiService.GetIMEI());
            Usuario = await GetUsuarioLocalModel(Dispositivo.IdUsuario);
        }

        /// <summary>
        /// Reads the first settings row of any user; an empty table counts as notifications
        /// enabled, so a fresh install returns true.
        /// </summary>
        public async Task<bool> GetSettingNotification()
        {
            SettingNotificationLocalModel setting = await connectionDB.Table<SettingNotificationLocalModel>().FirstOrDefaultAsync();
            if (setting == null)
            {
                return true;
            }
            else
            {
                return setting.NOTIFICACION;
            }
        }


        /// <summary>
        /// Grants access when at least one permission row for the option number has SOH_ACCESO set;
        /// with no rows for that option the result is false. The rows come from UpdateUser.
        /// </summary>
        public async Task<bool> AccesoPage(int Page)
        {
            try
            {
                List<SeguridadOpcionHotelLocalModel> results = await connectionDB.Table<SeguridadOpcionHotelLocalModel>().Where(w => w.SOH_OPCION == Page).ToListAsync();
                return results.Any(x => x.SOH_ACCESO);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Clears the cached data tables, the stored sync times, the device and user rows and the
        /// settings. The permission rows are cleared separately by
        /// DeleteSeguridadOpcionHotelLocalModel. The in-memory Usuario and Dispositivo objects keep
        /// their values.
        /// </summary>
        public async Task DeleteAllTablas()
        {
            await connectionDB.DeleteAllAsync<ParametrosLocalModel>();
            await connectionDB.DeleteAllAsync<CompAnnoPrecLocalModel>();
            await connectionDB.DeleteAllAsync<DayFattLocalModel>();
            await connectionDB.DeleteAllAsync<DayTecnicoLocalModel>();
            await connectionDB.DeleteAllAsync<PercOccLocalModel>();
            await connectionDB.DeleteAllAsync<DisponibilitaLocalModel>();
            await connectionDB.DeleteAllAsync<OnlineHotelLocalModel>();
            await connectionDB.DeleteAllAsync<OnlineHotelTotalLocalModel>();
            await connectionDB.DeleteAllAsync<PercOccPlusLocalModel>();
            await connectionDB.DeleteAllAsync<DispositivoLocalModel>();
            await connectionDB.DeleteAllAsync<UsuarioLocalModel>();
            await connectionDB.DeleteAllAsync<SettingNotificationLocalModel>();
        }

        /// <summary>
        /// Unlike GetSettingNotification, only counts settings rows whose ID_USUARIO is not empty;
        /// with none it returns true, otherwise the ALERTAS flag of the first such row.
        /// </summary>
        public async Task<bool> GetSettingAlertasNotification()
        {
            List<SettingNotificationLocalModel> setting = await connectionDB.QueryAsync<SettingNotificationLocalModel>("select * from [SettingNotificationLocalModel] where ID_USUARIO <> ''");
            if (setting.Count == 0)
            {
                return true;
            }
            else
            {
                return setting.Select(p => p.ALERTAS).FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns null when no row has this IdDispositivo; if several match, the first returned by
        /// SQLite is used.
        /// </summary>
        public async Task<DispositivoLocalModel> GetDispositivoLocalModel(string id)
        {
            List<DispositivoLocalModel> disposivito = await connectionDB.QueryAsync<DispositivoLocalModel>("select * from [DispositivoLocalModel] where IdDispositivo = ?", id);
            return disposivito.FirstOrDefault();
        }

        /// <summary>
        /// Matches on IdNetUser, although SetData passes the device's IdUsuario as the key.
        /// </summary>
        public async Task<UsuarioLocalModel> GetUsuarioLocalModel(string id)
        {
            List<UsuarioLocalModel> usuario = await connectionDB.QueryAsync<UsuarioLocalModel>("select * from [UsuarioLocalModel] where IdNetUser = ?", id);
            return usuario.FirstOrDefault();
        }


        /// <summary>
        /// Same sequence as the other GetData methods: the old rows are deleted only after a
        /// successful response, so a failed request keeps the previous data. The delete and the
        /// insert are separate statements, so a failure during the insert leaves the table empty.
        /// </summary>
        public async Task GetDataFacturado()
        {
            ApiServices apiServices = new ApiServices();
            try
            {
                string controlerG = "/GetDayFatt";
                Response response = await apiServices.PostResponseTO<List<DayFattLocalModel>>(url, prefix, controler,
                    controlerG,
                    Usuario.TokenType,
                    Usuario.Token);
                // The server's message becomes the exception text, so callers can show it
                // directly.
                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }
                List<DayFattLocalModel> lista = (List<DayFattLocalModel>)response.Result;
                await DeleteAllDayFattLocal<DayFattLocalModel>();
                await Insert(lista);
                // The sync time is saved under its own parameter name, which is inserted on the
                // first sync and overwritten on each later one.
                await TransaccionInsertUpdate("FechaSincDayFatt", ConvertTo.GetDateString(DateTime.Now));

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Refreshes the comparison rows and stamps "FechaSincCompAnnoPrec" in the same way as
        /// GetDataFacturado.
        /// </summary>
        public async Task GetDataComparacion()
        {
            ApiServices apiServices = new ApiServices();
            try
            {
                string controlerG = "/GetCompAnnoPrec";
                Response response = await apiServices.PostResponseTO<List<CompAnnoPrecLocalModel>>(url, prefix, controler,
                    controlerG,
                    Usuario.TokenType,
                    Usuario.Token);
                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }
                List<CompAnnoPrecLocalModel> lista = (List<CompAnnoPrecLocalModel>)response.Result;
                await DeleteAllCompAnnoPrecLocal<CompAnnoPrecLocalModel>();
                await Insert(lista);
                await TransaccionInsertUpdate("FechaSincCompAnnoPrec", ConvertTo.GetDateString(DateTime.Now));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Refreshes the technical-day rows and stamps "FechaSincDayTecnico".
        /// </summary>
        public async Task GetDataDatoTecnico()
        {
            ApiServices apiServices = new ApiServices();
            try
            {
                string controlerG = "/GetDayTecnico";
                Response response = await apiServices.PostResponseTO<List<DayTecnicoLocalModel>>(url, prefix, controler,
                    controlerG,
                    Usuario.TokenType,
                    Usuario.Token);
                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }
                List<DayTecnicoLocalModel> lista = (List<DayTecnicoLocalModel>)response.Result;
                await DeleteAllDayTecnicoLocal<DayTecnicoLocalModel>();
                await Insert(lista);
                await TransaccionInsertUpdate("FechaSincDayTecnico", ConvertTo.GetDateString(DateTime.Now));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Refreshes the availability rows and stamps "FechaSincDisponibilita".
        /// </summary>
        public async Task GetDataDisponibilidad()
        {
            ApiServices apiServices = new ApiServices();
            try
            {
                string controlerG = "/GetDisponibilita";
                Response response = await apiServices.PostResponseTO<List<DisponibilitaLocalModel>>(url, prefix, controler,
                    controlerG,
                    Usuario.TokenType,
                    Usuario.Token);
                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }
                List<DisponibilitaLocalModel> lista = (List<DisponibilitaLocalModel>)response.Result;
                await DeleteAllDisponibilitaLocal<DisponibilitaLocalModel>();
                await Insert(lista);
                await TransaccionInsertUpdate("FechaSincDisponibilita", ConvertTo.GetDateString(DateTime.Now));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// One response holds two lists, and both tables are emptied before either is filled, so
        /// readers can briefly see both empty. A call made while another is in progress returns
        /// without error and without data.
        /// </summary>
        public async Task GetDataOnline()
        {
            ApiServices apiServices = new ApiServices();
            try
            {
                // This early return happens before the flag is set, so it leaves the running
                // call's flag untouched.
                if (enProceso)
                {
                    return;
                }

                enProceso = true;
                string controlerG = "/GetOnlineHotelPage";
                Response response = await apiServices.PostResponseTO<OnlineHotelPageModel>(url, prefix, controler,
                    controlerG,
                    Usuario.TokenType,
                    Usuario.Token);
                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }
                OnlineHotelPageModel data = (OnlineHotelPageModel)response.Result;
                await DeleteAllOnlineHotelLocal<OnlineHotelLocalModel>();
                await DeleteAllOnlineHotelTotalLocal<OnlineHotelTotalLocalModel>();
                await Insert(data.OnlineHotelModel);
                await Insert(data.OnlineHotelTotaleModel);
                await TransaccionInsertUpdate("FechaSincOnlineHotel", ConvertTo.GetDateString(DateTime.Now));
                enProceso = false;
            }
            catch (Exception ex)
            {
                // Cleared before rethrowing so that one failed refresh does not block every later
                // one.
                enProceso = false;
                throw ex;
            }
        }


        /// <summary>
        /// Refreshes the occupancy rows and stamps "FechaSincPercOcc".
        /// </summary>
        public async Task GetDataOcupacion()
        {
            ApiServices apiServices = new ApiServices();
            try
            {
                string controlerG = "/GetPercOcc";
                Response response = await apiServices.PostResponseTO <List<PercOccLocalModel>>(url, prefix, controler,
                    controlerG,
                    Usuario.TokenType,
                    Usuario.Token);
                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }
                List<PercOccLocalModel> lista = (List<PercOccLocalModel>)response.Result;
                await DeleteAllPercOcLocal<PercOccLocalModel>();
                await Insert(lista);
                await TransaccionInsertUpdate("FechaSincPercOcc", ConvertTo.GetDateString(DateTime.Now));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends the IMEI, device details and push token without a bearer token, so it can run
        /// before a user is known. The local Dispositivo declared here is a separate object from
        /// the field, and nothing is stored locally.
        /// </summary>
        public async Task UpdateDevice(string tokenFCM)
        {
            try
            {
                ApiServices apiServices = new ApiServices();
                string controlerG = "/GetStatusDevice";
                var idDevice = imeiService.GetIMEI();
                var Dispositivo = new IdDispositivoModel
                {
                    IdDispositivo = idDevice,
                    Marca = Plugin.DeviceInfo.CrossDeviceInfo.Current.Manufacturer,
                    Modelo = Plugin.DeviceInfo.CrossDeviceInfo.Current.Model,
                    Nombre = Plugin.DeviceInfo.CrossDeviceInfo.Current.DeviceName,
                    Version = Plugin.DeviceInfo.CrossDeviceInfo.Current.Version,
                    TokenFCM = tokenFCM
                };
                Response response = await apiServices.PostResponse<IdDispositivoModel, DispositivoLocalModel>(url,
                    prefix,
                    controler,
                    controlerG,
                    Dispositivo);
                // A failed request and an inactive device give the same Italian message carrying
                // the IMEI as the activation code.
                if (!response.IsSuccess)
                {
                    throw new Exception("Il dispositivo non è abilitato!\nCodice Attivazione: " + idDevice +
                                        "\nPer abilitarlo INVIA il codice all'amministratore");
                }
                DispositivoLocalModel disposivito = (DispositivoLocalModel)response.Result;
                // A null result is not treated as an error, so the method returns normally.
                if (disposivito != null)
                {
                    if (!disposivito.Activo)
                    {
                        throw new Exception("Il dispositivo non è abilitato!\nCodice Attivazione: " + idDevice +
                                            "\nPer abilitarlo INVIA il codice all'amministratore");
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Sends the cached user id with its token and copies only the zone and level fields from
        /// the reply onto the cached Usuario, so its id, IdNetUser and token are kept.
        /// </summary>
        public async Task UpdateUser()
        {
            try
            {
                ApiServices apiServices = new ApiServices();
                string controlerGU = "/GetUserPermisos";
                var IdUser = new IdUserModel
                {
                    IdUsuario = Usuario.IdUsuario
                };
                Response response = await apiServices.PostResponseTO<IdUserModel, UserResponse>(url,
                    prefix,
                    controler,
                    controlerGU,
                    IdUser,
                    Usuario.TokenType,
                    Usuario.Token);
                if (!response.IsSuccess)
                {
                    throw new Exception(response.Message);
                }
                UserResponse userResponse = (UserResponse)response.Result;
                // Assumes the reply always carries the user object; reading Cons from a null
                // object would throw.
                UsuarioLocalModel user = userResponse.AspNetUsersLANNETRA;
                Usuario.Cons = user.Cons;
                Usuario.Nord = user.Nord;
                Usuario.Ovest = user.Ovest;
                Usuario.Stadio = user.Stadio;
                Usuario.Nivel1 = user.Nivel1;
                Usuario.Nivel2 = user.Nivel2;
                Usuario.Nivel3 = user.Nivel3;
                // Saving the user comes first, so a failure while saving the user keeps the old
                // permission rows.
                await TransaccionInsertUpdateUsuario(Usuario);
                // Old permissions are removed before the new ones are inserted, and AccesoPage
                // returns false for every option between the two steps.
                await DeleteSeguridadOpcionHotelLocalModel();
                await Insert(userResponse.SeguridadOpcionHotel);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task DeleteSeguridadOpcionHotelLocalModel()
        {
            try
            {
                // Raw SQL removes every row without loading them.
                await connectionDB.ExecuteAsync("DELETE FROM SeguridadOpcionHotelLocalModel");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Upsert keyed by IdNetUser. Copying the existing row's primary key into the model makes
        /// UpdateAsync overwrite that row instead of adding a duplicate. The query and the write
        /// are separate statements.
        /// </summary>
        public async Task TransaccionInsertUpdateUsuario(UsuarioLocalModel usuario)
        {
            try
            {
                List<UsuarioLocalModel> listaUser =
                    await connectionDB.QueryAsync<UsuarioLocalModel>("select * from [UsuarioLocalModel] where IdNetUser = ?",
                                                              usuario.IdNetUser);
                if (listaUser != null)
                {
                    if (listaUser.Count > 0)
                    {
                        // With several matching rows, only the first one's ID is reused, so just
                        // that row is updated.
                        usuario.ID = listaUser.Select(p => p.ID).FirstOrDefault();
                        await Update(usuario);
                    }
                    else
                    {
                        await Insert(usuario);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Removes all cached billing rows with a fixed DELETE, whatever type argument is given.
        /// </summary>
        public async Task DeleteAllDayFattLocal<T>()
        {
            await connectionDB.ExecuteAsync("DELETE FROM DayFattLocalModel");
        }

        /// <summary>
        /// A List argument binds to the List overload below rather than to this one, so lists are
        /// inserted row by row instead of as a single object.
        /// </summary>
        public async Task Insert<T>(T model)
        {
            await connectionDB.InsertAsync(model);
        }

        /// <summary>
        /// Inserts every element; an empty list inserts nothing and leaves the table empty after
        /// the delete.
        /// </summary>
        public async Task Insert<T>(List<T> models)
        {
            await connectionDB.InsertAllAsync(models);
        }

        /// <summary>
        /// sqlite-net finds the row to update through the model's primary key, so the key must
        /// already be set.
        /// </summary>
        public async Task Update<T>(T model)
        {
            await connectionDB.UpdateAsync(model);
        }
        
        /// <summary>
        /// Stores a name/value pair in ParametrosLocalModel. For example, the first
        /// GetDataFacturado inserts a "FechaSincDayFatt" row, and each later call only overwrites
        /// its Valor, so each name keeps a single row.
        /// </summary>
        public async Task TransaccionInsertUpdate(string nombre, string valor)
        {
            try
            {
                List<ParametrosLocalModel> listaParam = await connectionDB.QueryAsync<ParametrosLocalModel>("select * from [ParametrosLocalModel] where nombre = ?", nombre);
                if (listaParam != null)
                {
                    if (listaParam.Count > 0)
                    {
                        // The update statement goes through QueryAsync; it writes Valor on every
                        // row with this name.
                        listaParam = await connectionDB.QueryAsync<ParametrosLocalModel>("update [ParametrosLocalModel] set Valor = ? where nombre = ?", valor, nombre);                        
                    }
                    else
                    {
                        // Only reached when no row has this name yet, so a new parameter is
                        // created once.
                        await Insert(new ParametrosLocalModel { Nombre = nombre, Valor = valor });
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task DeleteAllCompAnnoPrecLocal<T>()
        {
            await connectionDB.ExecuteAsync("DELETE FROM CompAnnoPrecLocalModel");
        }

        public async Task DeleteAllDayTecnicoLocal<T>()
        {
            await connectionDB.ExecuteAsync("DELETE FROM DayTecnicoLocalModel");
        }

        public async Task DeleteAllDisponibilitaLocal<T>()
        {
            await connectionDB.ExecuteAsync("DELETE FROM DisponibilitaLocalModel");
        }

        public async Task DeleteAllOnlineHotelLocal<T>()
        {
            await connectionDB.ExecuteAsync("DELETE FROM OnlineHotelLocalModel");
        }

        public async Task DeleteAllOnlineHotelTotalLocal<T>()
        {
            await connectionDB.ExecuteAsync("DELETE FROM OnlineHotelTotalLocalModel");
        }

        public async Task DeleteAllPercOcLocal<T>()
        {
            await connectionDB.ExecuteAsync("DELETE FROM PercOccLocalModel");
        }

    }
}
