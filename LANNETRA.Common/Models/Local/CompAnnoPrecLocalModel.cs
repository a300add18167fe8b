/*
 * Stores CompAnnoPrecModel rows in SQLite with an auto-incremented ID primary key.
 */
using SQLite;

namespace LANNETRA.Common.Models.Local
{
    public class CompAnnoPrecLocalModel : CompAnnoPrecModel
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
    }
}
