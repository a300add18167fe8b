/*
 * Keeps the app's local SQLite database: it opens or creates it, then reads, writes and clears its
 * tables. The constructor blocks until every table exists, so all other methods can use the shared
 * connection without checks. The methods fall into four groups: page and hotel access checks read
 * SeguridadOpcionHotelLocalModel; per-table readers and clearers serve the cached data tables;
 * generic Insert, Update and Delete overloads take any mapped model; and upsert helpers choose
 * between insert and update for parameters, users and notification settings.
 */
using LANNETRA.Common.Models;
using LANNETRA.Common.Models.Local;
using LANNETRA.Interfaces;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LANNETRA.Services
{
    /// <summary>
    /// One instance owns one connection, and every method of that instance runs through it.
    /// Creating a second instance opens another connection to the same file path.
    /// </summary>
    public class DataService
    {
        /// <summary>
        /// Guard used only by the settings upsert. A call that arrives while another is still
        /// running returns without doing anything; it is not queued.
        /// </summary>
        private bool procesando;
        /// <summary>
        /// Set once by OpenOrCreateDB and read by every other method. It stays null if the
        /// constructor throws.
        /// </summary>
        private SQLiteAsyncConnection connectionDB;
        public DataService()
        {
            // Blocks until the database file is open and all tables exist, so no caller can query
            // a table before it has been created.
            OpenOrCreateDB().Wait();
        }

        public async Task OpenOrCreateDB()
        {
            try
            {
                var dbPath = DependencyService.Get<IPathService>().GetDatabasePath();
                // The second argument makes sqlite-net store DateTime values as ticks. Changing it
                // later would misread dates already stored in the other format.
                connectionDB = new SQLiteAsyncConnection(dbPath, true);

                // CreateTableAsync creates each table if it is missing and adds new columns to an
                // existing one, so it is safe to run on every start.
                await connectionDB.CreateTableAsync<ParametrosLocalModel>().ConfigureAwait(false);
                await connectionDB.CreateTableAsync<CompAnnoPrecLocalModel>().ConfigureAwait(false);
                await connectionDB.CreateTableAsync<DayFattLocalModel>().ConfigureAwait(false);
                await connectionDB.CreateTableAsync<DayTecnicoLocalModel>().ConfigureAwait(false);
                await connectionDB.CreateTableAsync<PercOccLocalModel>().ConfigureAwait(false);
                await connectionDB.CreateTableAsync<DisponibilitaLocalModel>().ConfigureAwait(false);
                await connectionDB.CreateTableAsync<OnlineHotelLocalModel>().ConfigureAwait(false);
                await connectionDB.CreateTableAsync<OnlineHotelTotalLocalModel>().ConfigureAwait(false);
                await connectionDB.CreateTableAsync<PercOccPlusLocalModel>().ConfigureAwait(false);
                await connectionDB.CreateTableAsync<DispositivoLocalModel>().ConfigureAwait(false);
                await connectionDB.CreateTableAsync<UsuarioLocalModel>().ConfigureAwait(false);
                await connectionDB.CreateTableAsync<SettingNotificationLocalModel>().ConfigureAwait(false);
                await connectionDB.CreateTableAsync<SeguridadOpcionHotelLocalModel>().ConfigureAwait(false);
            }
            catch (Exception)
            {
                // Rethrows unchanged, so a failure to create a table surfaces from the
                // constructor.
                throw;
            }
        }

        /// <summary>
        /// This table is cleared on its own, because DeleteAllTablas leaves it untouched.
        /// </summary>
        public async Task DeleteSeguridadOpcionHotelLocalModel()
        {
            try
            {
                await connectionDB.ExecuteAsync("DELETE FROM SeguridadOpcionHotelLocalModel").ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<SeguridadOpcionHotelLocalModel>> GetAllSeguridadOpcionHotel()
        {
            try
            {
                return await connectionDB.Table<SeguridadOpcionHotelLocalModel>().ToListAsync();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Grants access if any row for the page has SOH_ACCESO set, whatever its hotel. For
        /// example, rows (page 5, false) and (page 5, true) give true. A page with no rows gives
        /// false.
        /// </summary>
        public async Task<bool> AccesoPage(int Page)
        {
            try
            {
                var list = await connectionDB.Table<SeguridadOpcionHotelLocalModel>().Where(w=> w.SOH_OPCION == Page).ToListAsync();
                foreach (SeguridadOpcionHotelLocalModel i in list)
                {
                    if (i.SOH_ACCESO)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The strict counterpart of AccesoPage: every row for the page must grant access. For
        /// example, rows (5, true) and (5, false) give false. A page with no rows gives true,
        /// because the loop finds nothing to reject.
        /// </summary>
        public async Task<bool> AccesoPageAll(int Page)
        {
            try
            {
                var list = await connectionDB.Table<SeguridadOpcionHotelLocalModel>().Where(w => w.SOH_OPCION == Page).ToListAsync();
                foreach (SeguridadOpcionHotelLocalModel i in list)
                {
                    if (!i.SOH_ACCESO)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Looks up the single row for this page and hotel pair and returns its flag. The first
        /// match wins if the pair appears more than once; a pair with no row has no access.
        /// </summary>
        public async Task<bool> AccesoHotelPage(int Page, int Hotel)
        {
            try
            {
                var item = await connectionDB.Table<SeguridadOpcionHotelLocalModel>().Where(w => w.SOH_OPCION == Page && w.SOH_HOTEL == Hotel).FirstOrDefaultAsync();
                return item != null && item.SOH_ACCESO;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //DeleteAll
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

        public async Task<List<CompAnnoPrecLocalModel>> GetAllCompAnnoPrecLocal()
        {
            var parametros = await connectionDB.QueryAsync<CompAnnoPrecLocalModel>("select * from [CompAnnoPrecLocalModel]");
            return parametros.ToList();
        }

        /// <summary>
        /// Each of these clearers runs a fixed DELETE on its own table. The type argument does not
        /// choose the table.
        /// </summary>
        public async Task DeleteAllCompAnnoPrecLocal<T>()
        {
            await connectionDB.ExecuteAsync("DELETE FROM CompAnnoPrecLocalModel");
        }

        public async Task<List<DayFattLocalModel>> GetAllDayFattLocal()
        {
            var parametros = await connectionDB.QueryAsync<DayFattLocalModel>("select * from [DayFattLocalModel]");
            return parametros.ToList();
        }

        public async Task DeleteAllDayFattLocal<T>()
        {
            await connectionDB.ExecuteAsync("DELETE FROM DayFattLocalModel");
        }

        public async Task<List<DayTecnicoLocalModel>> GetAllDayTecnicoLocal()
        {
            var parametros = await connectionDB.QueryAsync<DayTecnicoLocalModel>("select * from [DayTecnicoLocalModel]");
            return parametros.ToList();
        }

        public async Task DeleteAllDayTecnicoLocal<T>()
        {
            await connectionDB.ExecuteAsync("DELETE FROM DayTecnicoLocalModel");
        }

        public async Task<List<PercOccLocalModel>> GetAllPercOccLocal()
        {
            var parametros = await connectionDB.QueryAsync<PercOccLocalModel>("select * from [PercOccLocalModel]");
            return parametros.ToList();
        }
        public async Task DeleteAllPercOcLocal<T>()
        {
            await connectionDB.ExecuteAsync("DELETE FROM PercOccLocalModel");
        }

        public async Task<List<DisponibilitaLocalModel>> GetAllDisponibilitaLocal()
        {
            return await connectionDB.Table<DisponibilitaLocalModel>().ToListAsync();
        }

        public async Task DeleteAllDisponibilitaLocal<T>()
        {
            await connectionDB.ExecuteAsync("DELETE FROM DisponibilitaLocalModel");
        }

        public async Task<List<OnlineHotelLocalModel>> GetAllOnlineHotelLocal()
        {
            var parametros = await connectionDB.QueryAsync<OnlineHotelLocalModel>("select * from [OnlineHotelLocalModel]");
            return parametros.ToList();
        }
        public async Task DeleteAllOnlineHotelLocal<T>()
        {
            await connectionDB.ExecuteAsync("DELETE FROM OnlineHotelLocalModel");
        }

        public async Task<List<OnlineHotelTotalLocalModel>> GetAllOnlineHotelTotalLocal()
        {
            var parametros = await connectionDB.QueryAsync<OnlineHotelTotalLocalModel>("select * from [OnlineHotelTotalLocalModel]");
            return parametros.ToList();
        }

        public async Task DeleteAllOnlineHotelTotalLocal<T>()
        {
            await connectionDB.ExecuteAsync("DELETE FROM OnlineHotelTotalLocalModel");
        }

        public async Task<List<PercOccPlusLocalModel>> GetAllPercOccPlusLocal()
        {
            var parametros = await connectionDB.QueryAsync<PercOccPlusLocalModel>("select * from [PercOccPlusLocalModel]");
            return parametros.ToList();
        }
        public async Task DeleteAllPercOccPlusLocal<T>()
        {
            await connectionDB.ExecuteAsync("DELETE FROM PercOccPlusLocalModel");
        }
       
        public async Task<List<ParametrosLocalModel>> GetAllParametrosLocal()
        {
            var parametros = await connectionDB.QueryAsync<ParametrosLocalModel>("select * from [ParametrosLocalModel]");
            return parametros.ToList();
        }
        /// <summary>
        /// Returns the first row whose nombre matches, or null if none does.
        /// </summary>
        public async Task<ParametrosLocalModel> GetParametrosLocal(string nombre)
        {
            var parametros = await connectionDB.QueryAsync<ParametrosLocalModel>("select * from [ParametrosLocalModel] where nombre = ?", nombre);
            return parametros.FirstOrDefault();
        }
        public async Task DeleteAllParametrosLocalModel<T>()
        {
            await connectionDB.ExecuteAsync("DELETE FROM ParametrosLocalModel");
        }

        /// <summary>
        /// Returns null when no device row has this id.
        /// </summary>
        public async Task<DispositivoLocalModel> GetDispositivoLocalModel(string id)
        {
            var parametros = await connectionDB.QueryAsync<DispositivoLocalModel>("select * from [DispositivoLocalModel] where IdDispositivo = ?", id);
            return parametros.FirstOrDefault();
        }
        public async Task DeleteAllDispositivoLocalModel<T>()
        {
            await connectionDB.ExecuteAsync("DELETE FROM DispositivoLocalModel");
        }

        public async Task<UsuarioLocalModel> GetUsuarioLocalModel(string id)
        {
            var usuarios = await connectionDB.QueryAsync<UsuarioLocalModel>("select * from [UsuarioLocalModel] where IdNetUser = ?", id);
            return usuarios.FirstOrDefault();
        }

        /// <summary>
        /// Upsert keyed on IdNetUser. If a row exists, its ID is copied onto the incoming object
        /// before Update, so the object refers to the stored row. If IdNetUser appears more than
        /// once, the first row returned supplies the ID.
        /// </summary>
        public async Task TransaccionInsertUpdateUsuario(UsuarioLocalModel usuario)
        {           
            try
            {
                var dat = await connectionDB.QueryAsync<UsuarioLocalModel>("select * from [UsuarioLocalModel] where IdNetUser = ?", usuario.IdNetUser);
                if (dat != null && dat.Count > 0)
                {
                    usuario.ID = dat[0].ID;
                    await Update(usuario);
                }
                else
                {
                    await Insert(usuario);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task DeleteAllUsuarioLocalModel()
        {
            await connectionDB.ExecuteAsync("DELETE FROM UsuarioLocalModel");
        }

        //NOTIFICACIONES
        public async Task<bool> GetSettingNotification()
        {
            // The filter drops rows whose ID_USUARIO is empty, and also rows where it is NULL,
            // because NULL <> '' is not true in SQL. When no user-owned row remains, notifications
            // default to on.
            var itms = await connectionDB.QueryAsync<SettingNotificationLocalModel>("select * from [SettingNotificationLocalModel] where ID_USUARIO <> ''");
            if (itms.Count == 0)
            {
                return true;
            }
            else
            {
                // Reads only the first matching row. Any further settings rows are ignored.
                return (from p in itms select p.NOTIFICACION).FirstOrDefault();
            }
        }

        /// <summary>
        /// Same rule as GetSettingNotification, applied to the ALERTAS flag: no user-owned row
        /// means true.
        /// </summary>
        public async Task<bool> GetSettingAlertasNotification()
        {
            var itms = await connectionDB.QueryAsync<SettingNotificationLocalModel>("select * from [SettingNotificationLocalModel] where ID_USUARIO <> ''");
            if (itms.Count == 0)
            {
                return true;
            }
            else
            {
                return (from p in itms select p.ALERTAS).FirstOrDefault();
            }
        }

        /// <summary>
        /// Unlike the two getters above, this one applies no ID_USUARIO filter. It returns the
        /// first row of any kind, or null when the table is empty.
        /// </summary>
        public async Task<SettingNotificationLocalModel> GetSettingNotificationLocalModel()
        {
            var itms = await connectionDB.QueryAsync<SettingNotificationLocalModel>("select * from [SettingNotificationLocalModel]");
            return itms.FirstOrDefault();
        }
        
        public async Task DeleteAllSettingNotificationLocalModel()
        {
            await connectionDB.ExecuteAsync("DELETE FROM SettingNotificationLocalModel");
        }

        public async Task Insert<T>(T model)
        {
            await connectionDB.InsertAsync(model);
        }

        public async Task<int> InsertReturn<T>(T model)
        {
           return await connectionDB.InsertAsync(model);           
        }

        /// <summary>
        /// Inserts the whole list through one InsertAllAsync call, in contrast to Delete on a list,
        /// which removes items one by one.
        /// </summary>
        public async Task Insert<T>(List<T> models)
        {
            await connectionDB.InsertAllAsync(models);
        }

        public async Task Update<T>(T model)
        {
            await connectionDB.UpdateAsync(model);
        }

        public async Task Update<T>(List<T> models)
        {
            await connectionDB.UpdateAllAsync(models);
        }

        public async Task Delete<T>(T model)
        {
            await connectionDB.DeleteAsync(model);
        }

        /// <summary>
        /// Each item is deleted in its own statement. A failure partway leaves the earlier items
        /// already gone.
        /// </summary>
        public async Task Delete<T>(List<T> models)
        {            
            foreach (var model in models)
            {
                await connectionDB.DeleteAsync(model);
            }
        }

        public async Task<int> MaxFromTable(string tabla)
        {
            // The table name is placed directly into the statement, so it must be an exact table
            // name that has an ID column.
            return await connectionDB.ExecuteScalarAsync<int>("select max(ID) from " + tabla);
        }

        public async Task TransaccionUpdate<T>(List<T> list)
        {
            // Replaces the entire contents of T's table with the list. The delete and the insert
            // share one transaction, so a failure in either should leave the old rows in place.
            // The exception is not passed on, so the returned task completes either way.
            await connectionDB.RunInTransactionAsync((tran) =>
            {
                try
                {
                    tran.DeleteAll<T>();
                    tran.InsertAll(list);
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                }
            });
        }

        public async Task DeleteAllFromTable(string tableName)
        {
            await connectionDB.RunInTransactionAsync((tran) =>
            {
                try
                {
                    // The name is concatenated into the statement, so it must match an existing
                    // table exactly. As in TransaccionUpdate, a failure is rolled back and not
                    // rethrown.
                    tran.Execute("DELETE FROM " + tableName);
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                }
            });
        }
        
        /// <summary>
        /// Upsert keyed on nombre. If rows exist, the UPDATE changes Valor on every row with that
        /// nombre, not only the first. Otherwise a single new row is inserted. Either way the
        /// method waits a further 100 ms before completing.
        /// </summary>
        public async Task TransaccionInsertUpdate(string nombre, string valor)
        {
            try
            {
                var dat = await connectionDB.QueryAsync<ParametrosLocalModel>("select * from [ParametrosLocalModel] where nombre = ?", nombre);
                if (dat != null && dat.Count > 0)
                {
                    await connectionDB.ExecuteAsync("update [ParametrosLocalModel] set Valor = ? where nombre = ?", valor, nombre);
                }
                else
                {
                    await Insert(new ParametrosLocalModel() { Nombre = nombre, Valor = valor });
                }
                await Task.Delay(100);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task TransaccionInsertUpdate(SettingNotificationLocalModel model)
        {
            try
            {
                // The flag is set before the first await, so a second call that starts during the
                // lookup sees it and returns at once. Its model is not saved.
                if (!procesando)
                {
                    procesando = true;
                    var setting = await GetSettingNotificationLocalModel();
                    // Only checks whether any settings row exists. With one row present,
                    // Update(model) rewrites the stored row that matches the model's own key, so
                    // the model must carry that row's key.
                    if (setting == null)
                    {
                        await Insert(model);
                    }
                    else
                    {
                        await Update(model);
                    }
                    // Reached only when the insert or update succeeds. The flag is cleared here so
                    // that later calls can save again.
                    procesando = false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
