/*
 * Stores SeguridadOpcionHotelModel rows in SQLite with an auto-incremented ID primary key.
 */
using SQLite;

namespace LANNETRA.Common.Models.Local
{
    public class SeguridadOpcionHotelLocalModel : SeguridadOpcionHotelModel
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
    }
}
