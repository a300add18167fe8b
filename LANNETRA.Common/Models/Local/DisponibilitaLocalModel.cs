/*
 * Stores DisponibilitaModel rows in SQLite with an auto-incremented ID primary key.
 */
using SQLite;

namespace LANNETRA.Common.Models.Local
{
    public class DisponibilitaLocalModel : DisponibilitaModel
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
    }
}
