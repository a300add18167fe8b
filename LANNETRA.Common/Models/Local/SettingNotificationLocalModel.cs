/*
 * Holds a user's notification and alert switches as a SQLite row keyed by an auto-incremented ID.
 */
using SQLite;

namespace LANNETRA.Common.Models.Local
{
    public class SettingNotificationLocalModel
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string ID_USUARIO { get; set; }
        public bool NOTIFICACION { get; set; }
        public bool ALERTAS { get; set; }
    }
}
