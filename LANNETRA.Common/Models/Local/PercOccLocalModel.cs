using SQLite;

namespace LANNETRA.Common.Models.Local
{
    /// <summary>
    /// Stores PercOccModel rows in SQLite with an auto-incremented ID primary key.
    /// </summary>
    public class PercOccLocalModel : PercOccModel
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
    }
}
